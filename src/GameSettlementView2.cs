/*
 * Game-over screen for a round. Refresh fills in the score, best score and coins, works out the
 * rows to the next milestone, whether this row count carries a gift, and the revive price. When
 * coins fall short, it shows either a free-coin video offer or a countdown until that offer
 * unlocks, timed against GameData.StartTime. Continue spends the reviveCoin computed by Refresh,
 * while Home, Replay and the static NewGame and BackToMainView end the round, log analytics and
 * show an interstitial chosen by the revive count. Share captures part of the rendered screen to a
 * PNG and hands it to AppUtils.
 */
using System;
using System.Collections;
using System.IO;
using DG.Tweening;
using I2.Loc;
using PlayFab.ClientModels;
using UnityEngine;
using UnityEngine.UI;

public class GameSettlementView2 : View<GameSettlementView2>
{
    private static GameSettlementView2 instance;
    public Sprite shareBgSprite;
    public Text scoreText; //分数
    public Text highestScoreText; //最高分
    public Text coinText; //现有金币
    public Text moveText; //挪动的左右球的行数
    public GameObject giftGo;
    public Text removeText; //即将消除的球数量
    public Text reviveCoinText; //复活花费金币数
    public GameObject continueGameObject; //继续游戏
    public Transform notEnoughTransform; //金币不足
    public Text freeText;
    public Text timeText; //倒计时文本
    public GameObject inviteButton;

    /// <summary>
    /// Seconds left on the free-coin countdown, decremented once per second by Countdown.
    /// </summary>
    private long time;
    private int move;
    /// <summary>
    /// Revive price set by Refresh and charged by Continue.
    /// </summary>
    private int reviveCoin;

    /// <summary>
    /// True when Refresh finds the row count is a gift milestone, in which case Continue skips
    /// GameControl2.Revived.
    /// </summary>
    public bool haveGift = false;
    Coroutine coroutine;

    public static GameSettlementView2 Instance
    {
        get { return instance; }
    }

    void Awake()
    {
        instance = this;
        base.Awake();
    }

    void Start()
    {
        base.Start();
        // Passes the revive count to the interstitial check and hides the banner while this screen
        // is up.
        AppUtils.Instance.CheckInterstritial(GameData.ReviveCount);
        AppUtils.Instance.HideView("BANNER_AD_ID");
        AppUtils.Instance.showBanner = false;
        Refresh();
    }

    private void OnDestroy()
    {
        if (coroutine != null)
        {
            StopCoroutine(coroutine);
        }
    }

    void OnApplicationPause(bool pause)
    {
        // On resume, Refresh recomputes the remaining wait from the current clock and
        // GameData.StartTime instead of relying on the running coroutine.
        if (!pause)
        {
            Refresh();
        }
    }

    void InitTestData()
    {
        // Zero revives and 10 coins leave even the first 100-coin revive unaffordable, which
        // drives the not-enough branch.
        GameData.ReviveCount = 0;
        GameData.Coin = 10;
    }

    public override void Refresh()
    {
        base.Refresh();
        scoreText.text = GameControl2.Instance.Score + "";
        highestScoreText.text = GameData.MaxScore + "";
        coinText.text = GameData.Coin + "";
        // After more than three revives, both the continue and not-enough panels are hidden and
        // Refresh returns early, leaving move, gift and price unchanged.
        if (GameData.ReviveCount > 3)
        {
            Debug.Log(GameData.ReviveCount);
            continueGameObject.SetActive(false);
            notEnoughTransform.gameObject.SetActive(false);
            return;
        }
        else
        {
            continueGameObject.SetActive(true);
        }

        // move is the number of rows left to the next milestone: 10, 30, 50, 70, then every 10
        // rows below 100, then 150 and 200. For example, passRow 37 gives 13, 73 gives 7 and 120
        // gives 30.
        if (GameControl2.Instance.passRow >= 150)
        {
            move = 200 - GameControl2.Instance.passRow;
        }
        else if (GameControl2.Instance.passRow >= 100)
        {
            move = 150 - GameControl2.Instance.passRow;
        }
        else if (GameControl2.Instance.passRow >= 70)
        {
            move = 10 - GameControl2.Instance.passRow % 10;
        }
        else if (GameControl2.Instance.passRow >= 50)
        {
            move = 70 - GameControl2.Instance.passRow;
        }
        else if (GameControl2.Instance.passRow >= 30)
        {
            move = 50 - GameControl2.Instance.passRow;
        }
        else if (GameControl2.Instance.passRow >= 10)
        {
            move = 30 - GameControl2.Instance.passRow;
        }
        else
        {
            move = 10 - GameControl2.Instance.passRow;
        }

        if (GameControl2.Instance.passRow > 200)
        {
            haveGift = false;
        }
        else
        {
            // Taken together, these checks give a gift at exactly 10, 30, 50, 70, 80, 90 and 100
            // rows. A gift shows the constant REVIVE_MOVE; otherwise the localized move count is
            // shown.
            if ((GameControl2.Instance.passRow % 10 == 0 && GameControl2.Instance.passRow <= 100) &&
                (GameControl2.Instance.passRow >= 70 || GameControl2.Instance.passRow == 10 ||
                 GameControl2.Instance.passRow == 30 || GameControl2.Instance.passRow == 50 ||
                 GameControl2.Instance.passRow == 150 || GameControl2.Instance.passRow == 200))
            {
                haveGift = true;
                moveText.text = GameConstants.REVIVE_MOVE;
            }
            else
            {
                haveGift = false;
                moveText.text = string.Format(LocalizationManager.GetTermTranslation(GameConstants.move), move);
            }
        }

        removeText.text =
            string.Format(LocalizationManager.GetTermTranslation(GameConstants.revive_remove_lines), GameConstants.REVIVE_REMOVE_LINES);
        // The price grows with revives: 0 gives 100, 1 gives 200, 2 gives 300 plus 100 = 400, and
        // 3 gives 400.
        reviveCoin = 100 * (GameData.ReviveCount + 1);
        if (GameData.ReviveCount == 2)
        {
            reviveCoin += 100;
        }

        reviveCoinText.text = reviveCoin + "";
        if (GameData.Coin < reviveCoin)
        {
            notEnoughTransform.gameObject.SetActive(true);
            long currentTime = TimeUtils.GetCurrentSecond();
            // Seconds since GameData.StartTime, which AdClick resets after each successful
            // free-coin video.
            long second = currentTime - GameData.StartTime;
            // The balance sets the wait before the video is offered. Over 2000 coins waits 7200 s
            // and also needs CurrentCount of at most 5, over 1000 waits 600 s, and anything else
            // waits 120 s. With 500 coins and 45 s elapsed, a 75 s countdown starts.
            if (GameData.Coin > 2000)
            {
                if (second >= 7200)
                {
                    ShowWatchVideo(GameData.CurrentCount <= 5);
                }
                else
                {
                    ShowCountdown(7200 - second);
                }
            }
            else if (GameData.Coin > 1000)
            {
                if (second >= 600)
                {
                    ShowWatchVideo(true);
                }
                else
                {
                    ShowCountdown(600 - second);
                }
            }
            else
            {
                if (second >= 120)
                {
                    ShowWatchVideo(true);
                }
                else
                {
                    ShowCountdown(120 - second);
                }
            }

            // freeText is set whether the video offer or the countdown is showing.
            freeText.text = string.Format(LocalizationManager.GetTermTranslation("FreeGetCoin"), GameConstants.WATCH_VIDEO_OBTAIN_COIN);
        }
        else
        {
            notEnoughTransform.gameObject.SetActive(false);
        }
    }

    private void ShowWatchVideo(bool state)
    {
        // false hides the whole not-enough panel, which is the high-balance case when CurrentCount
        // exceeds 5.
        if (state == false)
        {
            notEnoughTransform.gameObject.SetActive(false);
        }
        else
        {
            // Ok1 is shown with the reward text and Ok2 is hidden; ShowCountdown does the reverse.
            notEnoughTransform.Find("Ok1").gameObject.SetActive(true);
            notEnoughTransform.Find("Ok2").gameObject.SetActive(false);
            notEnoughTransform.Find("Ok1/Text").GetComponent<Text>().text =
                string.Format(LocalizationManager.GetTermTranslation("FreeGetCoin"), GameConstants.WATCH_VIDEO_OBTAIN_COIN);
        }
    }

    private void ShowCountdown(long interval)
    {
        time = interval;
        notEnoughTransform.Find("Ok1").gameObject.SetActive(false);
        notEnoughTransform.Find("Ok2").gameObject.SetActive(true);
        // Any running countdown is stopped first, so only one coroutine decrements time.
        if (coroutine != null)
        {
            StopCoroutine(coroutine);
        }

        coroutine = StartCoroutine(Countdown());
    }

    private IEnumerator Countdown()
    {
        while (time > 0)
        {
            yield return new WaitForSeconds(1f);
            // The text is first written after one second and shows hours, minutes and seconds:
            // 3725 becomes 01 : 02 : 05.
            time--;
            timeText.text = string.Format("{0:D2}", time / 60 / 60) + " : " +
                            string.Format("{0:D2}", time / 60 % 60) + " : " +
                            string.Format("{0:D2}", time % 60);
        }

        // At zero, Refresh runs again, re-checks the elapsed time and can now switch to the video
        // offer.
        if (time == 0)
        {
            Refresh();
        }
    }

    //回到主界面（新游戏）
    public void Home()
    {
        GameData.IsGame = 0;
        // A pending skill-ball or prop refill runs with true in place of the return home. Only
        // without one do the fade to the main menu and the end-of-round logging happen. Props are
        // cleared in every branch.
        if (SkillBallGuideCtrl.IsShowRefil())
        {
            SkillBallGuideCtrl.Refill(true);
        }
        else if (PropGuideCtrl.IsShowRefil())
        {
            PropGuideCtrl.Refill(true);
        }
        else
        {
            //自动重置技能
            SkillBallGuideCtrl.CheckSkillExpired();
            ViewTransition.Fade(() =>
            {
                MyCanvas.Main.ReturnRoot();
                MainMenuView.Instance.InitAdView();
                MainMenuView.Instance.loadHomePageAnimation();
                MainMenuView.Instance.Refresh();
            });
            // BackToMainView is called directly here, while the menu setup sits inside the fade
            // callback.
            BackToMainView();
        }

        PropCtrl.ClearPropList();
    }

    //重新开始当前游戏
    public void Replay()
    {
        PropCtrl.ClearPropList();
        // Unlike the pause screen's Replay, a pending refill here returns without removing this
        // view.
        if (SkillBallGuideCtrl.IsShowRefil())
        {
            SkillBallGuideCtrl.Refill(false);
            return;
        }

        if (PropGuideCtrl.IsShowRefil())
        {
            PropGuideCtrl.Refill(false);
            return;
        }

        //自动重置技能
        SkillBallGuideCtrl.CheckSkillExpired();
        NewGame();
    }

    public static void NewGame(bool IsPause = false)
    {
        PropCtrl.PropNumMiss = 0;
        ViewTransition.Fade(() =>
        {
            MyCanvas.Main.ReturnRoot();
            MyCanvas.Main.IntoView(View<GameView2>.Info);
        });
        GameData.ClearGameProgress();
        Analysis.LogGameOverEvent(GameControl2.Instance.passRow);
        Analysis.LogTimeEvent();
        PropCtrl.ClearPropList();
        AppUtils.Instance.LoadAd("BANNER_AD_ID");
        AppUtils.Instance.showBanner = true;
        GameView2.Instance.InitLine();
        Analysis.LogReviveTimesEvent(false);
        // The interstitial, skipped for a restart from pause, is picked by this round's revives
        // before ReviveCount is reset.
        if (IsPause == false)
        {
            ShowInterstitial();
        }
        // ShowInterstitial also zeroes ReviveCount; this line covers the restart-from-pause path
        // that skips it.
        GameData.ReviveCount = 0;
    }

    public static void BackToMainView()
    {
        GameData.ClearGameProgress();
        // Same end-of-round logging as NewGame, but the interstitial is shown with no pause
        // exception.
        Analysis.LogGameOverEvent(GameControl2.Instance.passRow);
        Analysis.LogTimeEvent();
        Analysis.LogReviveTimesEvent(false);
        ShowInterstitial();
    }

    //复活
    public void Continue()
    {
        // The price is checked again here because coins may have changed since Refresh set
        // reviveCoin.
        if (GameData.Coin < reviveCoin)
        {
            View<ToastView>.GetInstance();
            ToastView.Instance.ShowToast("Not enough coins to revive.", () => { });
            return;
        }

        // The coins are charged and the revive counted before closing, so the next Refresh prices
        // the following revive one step higher.
        GameData.ChangeCoin(-reviveCoin);
        GameData.ReviveCount++;
        MyCanvas.Main.RemoveView(this);
        Analysis.LogReviveTimesEvent(true);
        // At a gift milestone, GameControl2.Revived is not called from here.
        if (!haveGift)
        {
            GameControl2.Instance.Revived();
        }
        AppUtils.Instance.LoadAd("BANNER_AD_ID");
        AppUtils.Instance.showBanner = true;
    }


    //观看广告免费领取金币
    public void AdClick()
    {
        AppUtils.Instance.Log("end_freecoins");
        AppUtils.Instance.ShowVideoAD("REWARDED_VIDEO_AD_ID", (state) =>
        {
            if (state)
            {
                // Restarting StartTime puts the next free-coin offer back behind the full wait for
                // the new balance.
                GameData.StartTime = TimeUtils.GetCurrentSecond();
                GameData.ChangeCoin(GameConstants.WATCH_VIDEO_OBTAIN_COIN);
                Refresh();
                AppUtils.Instance.Log("end_freecoins_success");
            }
            else
            {
                View<ToastView>.GetInstance();
                ToastView.Instance.ShowToast(LocalizationManager.GetTermTranslation("LoadADFail"), 1f);
            }
        });
    }


    //插屏广告
    public static void ShowInterstitial()
    {
        string adid = string.Empty;
        // Revive counts 0 to 4 each map to their own interstitial id, and any other count shows no
        // ad. ReviveCount is zeroed either way.
        switch (GameData.ReviveCount)
        {
            case 0:
                adid = "INTERSTITIAL_AD_ID_0";
                break;
            case 1:
                adid = "INTERSTITIAL_AD_ID_1";
                break;
            case 2:
                adid = "INTERSTITIAL_AD_ID_2";
                break;
            case 3:
                adid = "INTERSTITIAL_AD_ID_3";
                break;
            case 4:
                adid = "INTERSTITIAL_AD_ID_4";
                break;
            default:
                break;
        }

        if (!adid.Equals(string.Empty))
        {
            AppUtils.Instance.ShowView(adid, 1);
        }

        GameData.ReviveCount = 0;
    }

    private void UploadReviveEventWhenContinue()
    {
        switch (GameData.ReviveCount)
        {
            case 0:
                // Each case logs the matching revive_N name with GameData.GameTime cast to int and
                // divided by 60, and passRow divided by 10: 185 and 47 give 3 and 4.
                Analysis.LogReviveEvent("revive_0", (int) GameData.GameTime / 60, GameControl2.Instance.passRow / 10);
                break;
            case 1:
                Analysis.LogReviveEvent("revive_1", (int) GameData.GameTime / 60, GameControl2.Instance.passRow / 10);
                break;
            case 2:
                Analysis.LogReviveEvent("revive_2", (int) GameData.GameTime / 60, GameControl2.Instance.passRow / 10);
                break;
            case 3:
                Analysis.LogReviveEvent("revive_3", (int) GameData.GameTime / 60, GameControl2.Instance.passRow / 10);
                break;
            case 4:
                Analysis.LogReviveEvent("revive_4", (int) GameData.GameTime / 60, GameControl2.Instance.passRow / 10);
                break;
            default:
                break;
        }
    }


    /// <summary>
    /// 邀请好友点击
    /// </summary>
    public void InviteClick()
    {
        SocialUtil.Invite(obj =>
        {
            // Analytics record only successful invites.
            if (obj)
            {
                Analysis.LogGameEndInviteSuccessEvent();
            }
        });
    }
    
    public void Share()
    {
        StartCoroutine(GetScreenTexture());
    }

    IEnumerator GetScreenTexture()
    {
        // Waiting for the end of the frame lets ReadPixels read the fully rendered screen.
        yield return new WaitForEndOfFrame();

        int baseScreenWidth = 750;
        int baseScreenHeight = 1334;
        int realWidth = 0;
        int realHeight = 0;
        // The layout is scaled from a 750-pixel-wide base: on a 1080x1920 screen the scale is
        // 1.44, so a 750x600 sprite captures 1080x864 pixels.
        float scale = Screen.width / (float) baseScreenWidth;
        realHeight = (int) (shareBgSprite.rect.height * scale);
        realWidth = (int) (shareBgSprite.rect.width * scale);
        
        float originalX = 0;
        // The capture is centred 237 scaled pixels above the screen centre, measured from the
        // bottom as ReadPixels expects. On that screen y = 960 + 341.28 - 432 = 869.28.
        float originalY = Screen.height / 2f + 237 * scale - realHeight / 2;
        //创建纹理
        Texture2D texture = new Texture2D(realWidth, realHeight, TextureFormat.RGB24, true);
        
        Rect rect = new Rect(originalX, originalY, realWidth, realHeight);
        texture.ReadPixels(rect, 0, 0,false);
        texture.Apply();
        byte[] pngBytes = texture.EncodeToPNG();
        Destroy(texture);
        // The file is named after Time.time in the persistent data folder, and that path is passed
        // to SharePic.
        string path = Application.persistentDataPath+"/"+Time.time+".png";
        
        File.WriteAllBytes(path, pngBytes);
        AppUtils.Instance.SharePic(path);
    }
}
