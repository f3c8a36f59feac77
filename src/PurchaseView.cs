using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Offers the laser sight (the bounce preview of the aim line) for GameConstants.PURCHASE_COIN
/// coins, for the GameConstants.MAX_INTERVAL seconds that GameView2.InitLine counts down.
/// </summary>
public class PurchaseView : View<PurchaseView>
{
    public Text descText;
    /// <summary>The panel shown when the coins do not cover the price, with needText.</summary>
    public GameObject needPanel;
    public Text needText;

    void Start()
    {
        base.Start();
        descText.text = string.Format(GameConstants.desc, GameConstants.PURCHASE_COIN, GameConstants.MAX_INTERVAL / 3600);
        needPanel.SetActive(false);
    }

    public void Confirm()
    {
        AppUtils.Instance.Log(StatisticConstants.GAME_LASER_CONFIRM);
        if (GameData.Coin >= GameConstants.PURCHASE_COIN)
        {
            GameData.ChangeCoin(-GameConstants.PURCHASE_COIN);
            GameData.PurchaseTime = TimeUtils.GetCurrentSecond();
            GameView2.Instance.InitLine();
            AppUtils.Instance.Log(StatisticConstants.GAME_LASER_SUCCESS);
            MyCanvas.Main.RemoveView(this);
        }
        else
        {
            needText.text = string.Format(GameConstants.need, GameConstants.PURCHASE_COIN - GameData.Coin);
            needPanel.SetActive(true);
            AppUtils.Instance.Log(StatisticConstants.GAME_LASER_SHOWMORECOINS);
        }
    }

    public void NeedConfirm()
    {
        AppUtils.Instance.Log(StatisticConstants.GAME_LASER_SHOWMORECOINS_CONFIRM);
        MyCanvas.Main.RemoveView(this);
    }

    public void Close()
    {
        MyCanvas.Main.RemoveView(this);
    }
}
