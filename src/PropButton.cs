using UnityEngine;

public class PropButton : MonoBehaviour
{
    public int Id;

    public void Close()
    {
    }
}
