using UnityEngine;

public class BallView : View<BallView>
{
    public void Setting(int id)
    {
    }
}
