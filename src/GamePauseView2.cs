/*
 * Pause overlay: Start freezes the game with Time.timeScale 0 and registers escape to close the
 * overlay, and OnDestroy restores the time scale and removes that handler. Its buttons return to
 * the menu, resume with the banner ad reloaded, restart through GameSettlementView2.NewGame, or
 * toggle sound.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GamePauseView2 : View<GamePauseView2>
{
    public Image soundImage;
    public Sprite yesSprite;
    public Sprite noSprite;

    void OnDestroy()
    {
        base.OnDestroy();
        Time.timeScale = 1;
        EscapeManager.RemoveEscape();
    }

    void Start()
    {
        base.Start();
        AppUtils.Instance.Log("游戏暂停");
        Analysis.LogPause();
        Time.timeScale = 0;
        Refresh();
        EscapeManager.AddEscape(() => { MyCanvas.Main.RemoveView(this); });
    }

    void Update()
    {
    }

    public void BackToTitle()
    {
        GameData.IsGame = 0;
        Sputtering.Instance.Clear(); //清除上一轮累计上传事件

        //现获取时间再上传时间事件
        Analysis.UPCacheGameTime();
        AppUtils.Instance.HideView("BANNER_AD_ID");
        AppUtils.Instance.showBanner = false;
        ViewTransition.Fade(() =>
        {
            // The newcomer guide object is destroyed only if the guide controller and its object
            // still exist.
            if (NewPlayControl.Instance != null && NewPlayControl.Instance.go != null)
            {
                GameObject.Destroy(NewPlayControl.Instance.go);
            }

            MyCanvas.Main.ReturnRoot();
            MainMenuView.Instance.InitAdView();
            MainMenuView.Instance.loadHomePageAnimation();
            MainMenuView.Instance.Refresh();
        });
    }

    public void Resume()
    {
        MyCanvas.Main.RemoveView(this);
        AppUtils.Instance.LoadAd("BANNER_AD_ID");
        AppUtils.Instance.showBanner = true;
        GameView2.Instance.InitLine();
    }

    public void Replay()
    {
        PropCtrl.ClearPropList();
        // A pending skill-ball or prop refill takes precedence over a restart: the refill runs and
        // the overlay closes without starting a new game.
        if (SkillBallGuideCtrl.IsShowRefil())
        {
            SkillBallGuideCtrl.Refill(false);
            MyCanvas.Main.RemoveView(this);
            return;
        }

        if (PropGuideCtrl.IsShowRefil())
        {
            PropGuideCtrl.Refill(false);
            MyCanvas.Main.RemoveView(this);
            return;
        }

        //自动重置技能
        SkillBallGuideCtrl.CheckSkillExpired();
        if (NewPlayControl.NewPlayer && NewPlayControl.Instance.go != null)
        {
            Destroy(NewPlayControl.Instance.go); //删除第一关新手引导
        }

        // Passing true marks a restart from pause, so NewGame shows no interstitial ad.
        GameSettlementView2.NewGame(true);
    }

    public override void Refresh()
    {
        base.Refresh();
        soundImage.sprite = SoundManager.SoundState ? yesSprite : noSprite;
    }

    public void Sound()
    {
        // Calling Refresh after the toggle keeps the icon in step with SoundManager.SoundState.
        SoundManager.SoundState = !SoundManager.SoundState;
        Refresh();
    }
}
