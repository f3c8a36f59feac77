/*
 * Runs the in-game HUD for a round-based ball game. It shows coins, score and round count, a
 * countdown for the line aid, gift hints, and the down, accelerate and line buttons, while play
 * itself is handed to GameControl2.Instance. Awake subscribes a "PASS_CHANGE" handler that
 * refreshes the round label, the rounds-to-gift text, the line state and the gift animation. Start
 * adds the coin and score listeners and an escape handler, and OnDestroy removes all three
 * listeners and the escape handler and stops the countdown. InitLine and Countdown share the time
 * and coroutine fields, each able to restart the other.
 */
using DG.Tweening;
using DragonBones;
using I2.Loc;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameView2 : View<GameView2>
{
    /// <summary>
    /// Set in Awake, so Instance returns the most recently awakened view and is null before any has
    /// woken.
    /// </summary>
    private static GameView2 instance;
    public Text coinText;
    public Text passCountText;
    public Text bestScoreText;
    public Text scoreText;
    public Image coinImage;
    public Image Line;
    public Image lineImage;
    public Text timeText;
    public Image downImage;
    public Image AccelerateImage;
    public Text moveText;

    public GameObject giftGo;
    public GameObject roundGo;

    /// <summary>
    /// Kept in a field so OnDestroy can remove this exact delegate; a new lambda there would not
    /// match the registered one.
    /// </summary>
    private System.Action<object> action;

    public static GameView2 Instance
    {
        get
        {
            return instance;
        }
    }

    private void Awake()
    {
        base.Awake();
        instance = this;
        this.action = (obj) =>
        {
            passCountText.text = string.Format(LocalizationManager.GetTermTranslation("Round"), GameControl2.Instance.passRow);
            UpdateMove();

            InitLine();
            ShowGift();
        };
        EventCenter.AddListener("PASS_CHANGE", action);
    }

    private void OnApplicationPause(bool pause)
    {
        base.OnApplicationPause(pause);
        // On resume InitLine recomputes the remaining time from the clock, so the timer catches up
        // on time spent in the background.
        if (!pause)
        {
            InitLine();
        }
    }

    private void OnDestroy()
    {
        base.OnDestroy();
        EventCenter.RemoveListener("PASS_CHANGE", this.action);
        EventCenter.RemoveListener("COIN_CHANGE", CoinChange);
        EventCenter.RemoveListener("SCORE_CHANGE", ScoreChange);
        AppUtils.Instance.HideView("BANNER_PLACEMENT_ID");
        AppUtils.Instance.showBanner = false;

        // Null when InitLine never reached the countdown branch.
        if (coroutine != null)
        {
            StopCoroutine(coroutine);
        }
        Analysis.IsPalying = false;
        EscapeManager.RemoveEscape();
    }

    private void InitTestData()
    {
        GameData.PurchaseTime = 0;
    }

    /// <summary>
    /// Without the "Line" pref set to 1, the broken line is hidden only at exactly round 8 and the
    /// line button is left as it is. With it set, the line hides from round 8 on, but the later
    /// branch can show it again. Example: purchase 1000 s ago gives a dimmed button, a visible
    /// timer, a shown broken line and this.time = 6200.
    /// </summary>
    public void InitLine()
    {
        if (PlayerPrefs.GetInt("Line") != 1)
        {
            if (GameControl2.Instance.passRow == 8)
            {
                GameControl2.Instance.HideBrokenLine();
            }
            return;
        }
        else
        {
            if(GameControl2.Instance.passRow >= 8)
            {
                GameControl2.Instance.HideBrokenLine();
            }
        }
        lineImage.gameObject.SetActive(true);
        long time = TimeUtils.GetCurrentSecond() - GameData.PurchaseTime;
        LineAvailable(time >= 7200L);
        timeText.gameObject.SetActive(time < 7200L);
        if (time >= 7200L)
        {
            GameControl2.Instance.HideBrokenLine();
        }
        else
        {
            GameControl2.Instance.ShowBrokenLine();
            this.time = 7200L - time;
            // Stopping the old run first keeps a single coroutine decrementing this.time.
            if (coroutine != null)
            {
                StopCoroutine(coroutine);
            }
            coroutine = StartCoroutine(Countdown());
        }
    }

    /// <summary>
    /// Seconds left until the line aid becomes available, shared by InitLine and Countdown.
    /// </summary>
    long time;

    Coroutine coroutine;

    /// <summary>
    /// Ticks once per second and formats HH:MM:SS. Example: 6199 gives 6199/3600 = 1, 6199/60%60 =
    /// 43 and 6199%60 = 19, so "01:43:19". The label first changes after one second.
    /// </summary>
    IEnumerator<WaitForSeconds> Countdown()
    {
        while (this.time > 0)
        {
            yield return new WaitForSeconds(1);
            this.time -= 1;
            timeText.text = string.Format("{0:D2}", (int)this.time / 60 / 60) + ":" + string.Format("{0:D2}", (int)this.time / 60 % 60) + ":" + string.Format("{0:D2}", (int)this.time % 60);
        }
        // On reaching zero, InitLine runs again so the button is enabled and the timer hidden.
        if (this.time == 0)
        {
            InitLine();
        }
    }

    long giftStep;
    /// <summary>
    /// Gift rows are 10, 30, 50, 70–100 in tens, 150 and 200. These rows mark coins unclaimed, open
    /// GiftView and play "leap" once from frame 1. Rows 7, 27, 47, 67, 77, 87, 97, 147 and 197 sit
    /// three rows before a gift row and start "leap" with play count 0, which loops it.
    /// </summary>
    private void ShowGift()
    {
        if (GameControl2.Instance.passRow > 200)
        {
            return;
        }
        if (GameControl2.Instance.passRow % 10 == 0)
        {
            if (GameControl2.Instance.passRow >= 70 && GameControl2.Instance.passRow <= 100 || GameControl2.Instance.passRow == 10 || GameControl2.Instance.passRow == 30 ||
                GameControl2.Instance.passRow == 50 || GameControl2.Instance.passRow == 150 || GameControl2.Instance.passRow == 200)
            {
                GameData.UnclaimedCoin = true;
                View<GiftView>.GetInstance();
                giftGo.GetComponent<UnityArmatureComponent>().armature.animation.GotoAndPlayByFrame("leap", 1, 1);
            }
        }
        else
        {
            if (GameControl2.Instance.passRow == 7 || GameControl2.Instance.passRow == 27 || GameControl2.Instance.passRow == 47 ||
                GameControl2.Instance.passRow == 67 || GameControl2.Instance.passRow == 77 || GameControl2.Instance.passRow == 87
                || GameControl2.Instance.passRow == 97 || GameControl2.Instance.passRow == 147 || GameControl2.Instance.passRow == 197)
            {
                giftGo.GetComponent<UnityArmatureComponent>().armature.animation.Play("leap", 0);
            }
        }
    }

    /// <summary>
    /// Counts rounds to the next gift row in ShowGift's set. Example: row 83 falls in the 70–99
    /// band, giving 10 - 3 = 7 (row 90). Row 40 gives 50 - 40 = 10. From 200 on, the text and gift
    /// icon are hidden.
    /// </summary>
    public void UpdateMove()
    {
        long nextRow = 0;
        moveText.gameObject.SetActive(true);
        giftGo.SetActive(true);
        if (GameControl2.Instance.passRow >= 200)
        {
            moveText.gameObject.SetActive(false);
            giftGo.SetActive(false);
        }
        else if (GameControl2.Instance.passRow >= 150)
        {
            nextRow = 200 - GameControl2.Instance.passRow;
        }
        else if (GameControl2.Instance.passRow >= 100)
        {
            nextRow = 150 - GameControl2.Instance.passRow;
        }
        else if (GameControl2.Instance.passRow >= 70)
        {
            nextRow = 10 - GameControl2.Instance.passRow % 10;
        }
        else if (GameControl2.Instance.passRow >= 50)
        {
            nextRow = 70 - GameControl2.Instance.passRow;
        }
        else if (GameControl2.Instance.passRow >= 30)
        {
            nextRow = 50 - GameControl2.Instance.passRow;
        }
        else if (GameControl2.Instance.passRow >= 10)
        {
            nextRow = 30 - GameControl2.Instance.passRow;
        }
        else
        {
            nextRow = 10 - GameControl2.Instance.passRow;
        }
        // The localized term is used as a format string with the count as {0}.
        moveText.text = string.Format(LocalizationManager.GetTermTranslation(GameConstants.move), nextRow);
    }

    private void Start()
    {
        base.Start();
        AppUtils.Instance.Log("游戏开始(包括每次重新开始)");
        Analysis.LogStartGame();
        Analysis.IsPalying = true;

        EventCenter.AddListener("COIN_CHANGE", CoinChange);
        EventCenter.AddListener("SCORE_CHANGE", ScoreChange);
        InitLine();

        // Pauses only when this view is the current one, so back presses over another view do not
        // open the pause screen.
        EscapeManager.AddEscape(() =>
        {
            if (MyCanvas.Main.CurrentView is GameView2)
            {
                Pause();
            }
        });
    }

    private void CoinChange(object obj)
    {
        coinText.text = GameData.Coin.ToString();
    }

    private void MaxScoreChange(object obj)
    {
        bestScoreText.text = GameData.BBTMaxRound.ToString();
    }

    private void ScoreChange(object obj)
    {
        scoreText.text = GameControl2.Instance.Score.ToString();
    }

    private void Update()
    {
    }

    public void Pause()
    {
        // The banner is hidden and flagged off before the pause view opens.
        AppUtils.Instance.HideView("BANNER_PLACEMENT_ID");
        AppUtils.Instance.showBanner = false;
        View<GamePauseView2>.GetInstance();
    }

    public void Purchase()
    {
        AppUtils.Instance.HideView("BANNER_PLACEMENT_ID");
        AppUtils.Instance.Log("game_laser_click");
        AppUtils.Instance.showBanner = false;
        View<PurchaseView>.GetInstance();
    }

    /// <summary>
    /// Doubles speed through FlashSpeed(2), logs the round rounded down to a multiple of ten (37
    /// becomes 30), then disables the button; nothing here enables it again.
    /// </summary>
    public void Accelerate()
    {
        GameControl2.Instance.FlashSpeed(2);

        AppUtils.Instance.Log("game_faster", string.Empty + (GameControl2.Instance.passRow - GameControl2.Instance.passRow % 10));
        AccelerateAvailable(false);
    }

    public void Down()
    {
        // Without the "Dowm" pref set to 1, the game is frozen by a zero timeScale and DownView
        // opens instead of the balls dropping.
        if (PlayerPrefs.GetInt("Dowm") != 1)
        {
            Time.timeScale = 0;
            View<DownView>.GetInstance();
        }
        else
        {
            GameControl2.Instance.DropAllBalls();
        }
        AppUtils.Instance.Log("game_alldown", string.Empty + (GameControl2.Instance.passRow - GameControl2.Instance.passRow % 10));
        // The button is disabled on both paths.
        DownAvailable(false);
    }

    /// <summary>
    /// The three *Available methods toggle the Button component and dim the image to 20% alpha when
    /// disabled.
    /// </summary>
    public void DownAvailable(bool state)
    {
        downImage.GetComponent<Button>().enabled = state;
        downImage.color = state ? new Color(1, 1, 1, 1) : new Color(1, 1, 1, 0.2f);
    }

    public void LineAvailable(bool state)
    {
        lineImage.GetComponent<Button>().enabled = state;
        lineImage.color = state ? new Color(1, 1, 1, 1) : new Color(1, 1, 1, 0.2f);
    }

    public void AccelerateAvailable(bool state)
    {
        AccelerateImage.GetComponent<Button>().enabled = state;
        AccelerateImage.color = state ? new Color(1, 1, 1, 1) : new Color(1, 1, 1, 0.2f);
    }

    public void SetRoundActive(bool show)
    {
        // SetActive is called only when the state actually changes.
        if (roundGo.activeSelf != show)
        {
            roundGo.SetActive(show);
        }
    }

    /// <summary>
    /// Sets the coin and round labels directly; the score label is left to SCORE_CHANGE.
    /// </summary>
    public void InitText()
    {
        coinText.text = GameData.Coin.ToString();
        passCountText.text = string.Format(LocalizationManager.GetTermTranslation("Round"), GameControl2.Instance.passRow);
    }

    public GameObject light;
    public void Light()
    {
        // Fades alpha toward 1 over 0.2 s with six yoyo loops, about 1.2 s in all. An even loop
        // count ends back at the starting alpha.
        light.GetComponent<Image>().DOFade(1, 0.2f).SetLoops(6, LoopType.Yoyo).SetEase(Ease.Linear);

    }
}
