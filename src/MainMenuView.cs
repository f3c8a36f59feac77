/*
 * Drives the home screen: Start shows coins and best score, sets up the free-coin offer and plays
 * the entry scale-in. The offer is either the video button or a countdown. InitAdView picks one
 * from the seconds since GameData.StartTime against a wait set by the coin total, and the
 * Countdown coroutine ticks the shared time field once a second before calling InitAdView again. A
 * watched video resets StartTime, pays the coins and re-runs Refresh and InitAdView, so the wait
 * starts over. The other buttons log a statistic and open another screen, some behind a fade.
 */
using System.Collections;
using DG.Tweening;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The home screen: coins and best score, and the buttons that start the other screens.
/// </summary>
public class MainMenuView : View<MainMenuView>
{
    public static MainMenuView Instance;
    public Text coinText;
    public Text bestScoreText;
    /// <summary>Holds "Ok1" (the free-coin button, with "Ok1/watchCoinsText") and "Ok2" (its countdown).</summary>
    public Transform adViewTransform;
    public Text timeText;
    /// <summary>The part of the page that the entry animation brings in.</summary>
    public Transform content;

    /// <summary>
    /// Seconds left on the countdown; ShowCountdown sets it and the running Countdown decrements
    /// it.
    /// </summary>
    private long time;
    private Coroutine coroutine;

    void Awake()
    {
        base.Awake();
        Instance = this;
    }

    void Start()
    {
        base.Start();
        Refresh();
        InitAdView();
        loadHomePageAnimation();
        ScoreGuideUtils.ShowScoreDialog(transform);
        Analysis.LogGoldNumEvent();
    }

    public override void Refresh()
    {
        base.Refresh();
        coinText.text = GameData.Coin.ToString();
        bestScoreText.text = GameData.MaxScore.ToString();
    }

    public void loadHomePageAnimation()
    {
        // Kills a scale tween still running, so a repeated call starts again from 0.8 instead of
        // fighting it.
        content.DOKill();
        content.localScale = Vector3.one * 0.8f;
        content.DOScale(1, 0.3f);
    }

    /// <summary>
    /// The free-coin video or its countdown, by the same coin tiers as the shop: after 7200 s above
    /// 2000 coins (and only while CurrentCount is at most 5), 600 s above 1000, else 120 s.
    /// </summary>
    public void InitAdView()
    {
        long t = TimeUtils.GetCurrentSecond() - GameData.StartTime;
        // With 1500 coins the wait is 600 s; if 400 s have passed since StartTime, the countdown
        // shows 200 s.
        long wait = GameData.Coin > 2000 ? 60 * 120 : GameData.Coin > 1000 ? 60 * 10 : 60 * 2;
        if (t >= wait)
        {
            // Above 2000 coins the button still shows but is disabled once CurrentCount passes 5.
            ShowWatchVideo(GameData.Coin > 2000 ? GameData.CurrentCount <= 5 : true);
        }
        else
        {
            ShowCountdown(wait - t);
        }
    }

    void ShowWatchVideo(bool state)
    {
        adViewTransform.Find("Ok1").gameObject.SetActive(true);
        adViewTransform.Find("Ok1").GetComponent<Button>().enabled = state;
        adViewTransform.Find("Ok2").gameObject.SetActive(false);
        adViewTransform.Find("Ok1/watchCoinsText").GetComponent<Text>().text = "+ " + GameConstants.WATCH_VIDEO_OBTAIN_COIN;
    }

    void ShowCountdown(long interval)
    {
        time = interval;
        adViewTransform.Find("Ok1").gameObject.SetActive(false);
        adViewTransform.Find("Ok2").gameObject.SetActive(true);
        // Only one countdown may run, or two coroutines would decrement the same time field.
        if (coroutine != null)
        {
            StopCoroutine(coroutine);
        }
        coroutine = StartCoroutine(Countdown());
    }

    IEnumerator Countdown()
    {
        while (time > 0)
        {
            // 3725 s reads 01 : 02 : 05.
            timeText.text = string.Format("{0:D2}", time / 60 / 60) + " : " + string.Format("{0:D2}", time / 60 % 60) + " : " + string.Format("{0:D2}", time % 60);
            yield return new WaitForSeconds(1);
            time--;
        }
        // At zero the offer is chosen afresh from the current coins and StartTime.
        InitAdView();
    }

    public void Play()
    {
        AppUtils.Instance.Log(StatisticConstants.HOME_PLAY_CLICK);
        ViewTransition.Fade(() =>
        {
            MyCanvas.Main.IntoView(View<GameView2>.Info);
        });
    }

    public void Shop()
    {
        AppUtils.Instance.Log(StatisticConstants.HOME_SHOP_CLICK);
        Analysis.LogShopClickEvent();
        MyCanvas.Main.IntoView(View<ShopView>.Info);
    }

    public void Medals()
    {
        AppUtils.Instance.Log(StatisticConstants.HOME_MEDALS_CLICK);
        Analysis.LogTaskClickEvent();
        ViewTransition.Fade(() =>
        {
            MyCanvas.Main.IntoView(View<RankView>.Info);
        });
    }

    public void FreeCoins()
    {
        AppUtils.Instance.Log(StatisticConstants.HOME_REWARD_CLICK);
        AppUtils.Instance.ShowVideoAD(AppUtils.DEATH_VIDEO_ID, (state) =>
        {
            if (state)
            {
                // StartTime is reset before the coins are paid, and InitAdView runs after both, so
                // the new wait uses the raised coin total.
                GameData.StartTime = TimeUtils.GetCurrentSecond();
                GameData.ChangeCoin(GameConstants.WATCH_VIDEO_OBTAIN_COIN);
                AppUtils.Instance.Log(StatisticConstants.HOME_REWARD_CLICK_SUCCESS);
                Analysis.LogMainADSuccessEvent();
                Refresh();
                InitAdView();
            }
            else
            {
                View<ToastView>.GetInstance();
                ToastView.Instance.ShowToast(LocalizationManager.GetTermTranslation("LoadADFail"), () => { });
            }
        });
    }

    public void Share()
    {
        AppUtils.Instance.Log(StatisticConstants.HOME_SHARE_CLICK);
        Analysis.LogShareClickEvent();
        AppUtils.Instance.Share();
    }
}
