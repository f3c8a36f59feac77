using UnityEngine;

public class GiftView : View<GiftView>
{
    public static GiftView Instance;

    void Awake()
    {
        base.Awake();
        Instance = this;
    }

    public void AddCoin(int count)
    {
    }

    public void AddCoin2()
    {
    }
}
