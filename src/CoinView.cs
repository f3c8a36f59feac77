using UnityEngine;

public class CoinView : View<CoinView>
{
    public static CoinView Instance;

    void Awake()
    {
        base.Awake();
        Instance = this;
    }

    public void InitCoin(int count, System.Action done)
    {
    }
}
