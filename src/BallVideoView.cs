using UnityEngine;

public class BallVideoView : View<BallVideoView>
{
    public void SetText(int id)
    {
    }
}
