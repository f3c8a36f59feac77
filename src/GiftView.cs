using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The gift of a gift round and the coins it holds (the rows passed, twice that at round 10).
/// Opening it offers DoubleView, which pays through AddCoin or AddCoin2; paying claims the gift.
/// </summary>
public class GiftView : View<GiftView>
{
    public static GiftView Instance;
    public Text coinText;

    void Awake()
    {
        base.Awake();
        Instance = this;
    }

    void Start()
    {
        base.Start();
        int coins = GameControl2.Instance.passRow;
        if (GameControl2.Instance.passRow == 10) coins += GameControl2.Instance.passRow;
        coinText.text = "+" + coins;
        SoundManager.Play(SoundManager.SoundType.gift);
    }

    public void Open()
    {
        SoundManager.Play(SoundManager.SoundType.giftOpen);
        View<DoubleView>.GetInstance();
    }

    /// <summary>
    /// Pays the base coins.
    /// </summary>
    public void AddCoin(int count)
    {
        GameData.ChangeCoin(count);
        SoundManager.Play(SoundManager.SoundType.getgold);
        Claim();
    }

    /// <summary>
    /// DoubleView has paid the multiplied coins itself.
    /// </summary>
    public void AddCoin2()
    {
        Claim();
    }

    /// <summary>
    /// On a gift round the settlement screen's revive leaves the game here, still stopped: the claim
    /// then clears the three lowest rows as a revive does, so play goes on.
    /// </summary>
    void Claim()
    {
        GameData.UnclaimedCoin = false;
        MyCanvas.Main.RemoveView(this);
        if (GameControl2.Instance.IsDeath(true))
        {
            GameControl2.Instance.Revived();
        }
    }
}
