/*
 * Offers an end-of-level coin reward that a rewarded video can multiply. Start derives the base
 * amount from the rows passed and picks a triple or double multiplier. AdClick applies the
 * multiplier after a successful video and pays out through GiftView and GameControl2, while Cancel
 * pays the base amount with no video.
 */
using UnityEngine;
using UnityEngine.UI;

public class DoubleView : View<DoubleView>
{
    private static DoubleView instance;

    public Text coinCountText; //金币数量文本
    public Text timesText; //金币倍数文本

    private int coinCount; //金币数量
    private int times = 2; //金币倍数

    public static DoubleView Instance
    {
        get { return instance; }
    }

    void Start()
    {
        base.Start();
        coinCount = GameControl2.Instance.passRow; //金币数量
        // The reward equals passRow, doubled at exactly 10 rows: 10 gives 20, 37 gives 37.
        if (GameControl2.Instance.passRow == 10) coinCount += GameControl2.Instance.passRow;
        coinCountText.text = "+" + coinCount;
        // Up to 50 rows the multiplier is 3, and above that it stays 2: passRow 10 pays 60 after a
        // video, and passRow 60 pays 120.
        if (GameControl2.Instance.passRow <= 50)
        {
            times = 3;
            timesText.text = I2.Loc.LocalizationManager.GetTermTranslation("TRIPLE");
        }
        else
        {
            timesText.text = I2.Loc.LocalizationManager.GetTermTranslation("DOUBLE");
        }
    }

    public void AdClick()
    {
        AppUtils.Instance.ShowVideoAD("REWARDED_VIDEO_AD_ID", (state) =>
        {
            if (state)
            {
                // coinCount is multiplied in place, so the coin change and the "doublecoins" log
                // both use the boosted value.
                coinCount *= times;
                if (gameObject != null)
                {
                    MyCanvas.Main.RemoveView(this);
                }

                GiftView.Instance.AddCoin2();
                SoundManager.Play(SoundManager.SoundType.gain_gold, 1f);
                GameControl2.Instance.ChangeCoin(0.85f, coinCount);
                AppUtils.Instance.Log("doublecoins", coinCount.ToString());
            }
            else
            {
                View<ToastView>.GetInstance();
                if (times == 3)
                {
                    ToastView.Instance.ShowToast(I2.Loc.LocalizationManager.GetTermTranslation("LoadADFail_Triple"), 1f);
                }

                else
                {
                    ToastView.Instance.ShowToast(I2.Loc.LocalizationManager.GetTermTranslation("LoadADFail_Double"), 1f);
                }
            }
        });
    }

    public void Cancel()
    {
        MyCanvas.Main.RemoveView(this);
        GiftView.Instance.AddCoin(coinCount);
        AppUtils.Instance.Log("doublecoins_forfeit", coinCount + "");
    }
}
