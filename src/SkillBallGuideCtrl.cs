/*
 * Drives a one-time skin promotion guide whose stage is stored in PlayerPrefs, and logs shop
 * analytics according to that stage. The stage moves from BeforGuide to InGuide when SkillTipt
 * opens BallView, then to InGuideToShop when the player accepts Refill's offer. It moves to
 * EndGuide when the shop closes, when the offer is declined, or when a skin is tried or bought
 * before the guide. Other helpers check whether a skin's time ran out during play and fall back to
 * skin 0 through SkillBallCtrl.
 */
using UnityEngine;
using I2.Loc;

public class SkillBallGuideCtrl
{
    enum SkillGuideType
    {
        BeforGuide = 0,
        InGuide,
        InGuideToShop,
        EndGuide
    }
    /// <summary>
    /// Set when the class is first used, then refreshed from GameData.GuideId by SkillTipt and
    /// IsShowRefil.
    /// </summary>
    public static int id = GameData.GuideId;

    static SkillGuideType Status
    {
        get
        {
            // Reads the stored stage on every access, so it persists across runs; a missing key
            // means BeforGuide.
            return (SkillGuideType)PlayerPrefs.GetInt("SkillGuideType", (int)SkillGuideType.BeforGuide);
        }
        set
        {
            PlayerPrefs.SetInt("SkillGuideType", (int)value);
        }
    }
    public static bool UseSkillBeforGuide
    {
        get
        {
            return PlayerPrefs.GetInt("UseSkillBeforGuide", 0) == 1;
        }
        // Can only be set to true; assigning false leaves the stored value unchanged.
        set
        {
            //只能操作一次
            if (value == true)
            {
                PlayerPrefs.SetInt("UseSkillBeforGuide", 1);
            }
        }
    }

    public static void InitEventListener()
    {
        // Once the guide has ended, nothing is registered.
        if (Status != SkillGuideType.EndGuide)
        {
            EventCenter.AddListener(EventEnum.TRIAL_SKIN_SUCCESS.ToString(), TryBallSuccess);
            EventCenter.AddListener(EventEnum.BUY_SKIN_SUCCESS.ToString(), BuyBallSuccess);
            EventCenter.AddListener(EventEnum.TRIAL_SKIN.ToString(), TryBall);
            EventCenter.AddListener(EventEnum.BUY_SKIN.ToString(), BuyBall);
            EventCenter.AddListener(EventEnum.CHOOSE_SKIN_.ToString(), ChooseBall);
            EventCenter.AddListener(EventEnum.CLOSE_SHOP.ToString(), CloseShop);
        }
    }
    private static void ChooseBall(object obj)
    {
        // ChooseBall, TryBall and BuyBall log only in the shop stage, and BallId 2 is logged under
        // its own event.
        if (Status == SkillGuideType.InGuideToShop)
        {
            BallData data = (BallData)obj;
            if (data.BallId == 2)
            {
                Analysis.LogChooseLaserBallPromoteEvent();
            }
            else
            {
                Analysis.LogChooseOtherSkinPromoteEvent();
            }
        }
    }
    private static void CloseShop(object obj)
    {
        // Closing the shop ends the guide only when it is in the shop stage.
        if (Status == SkillGuideType.InGuideToShop)
        {
            Status = SkillGuideType.EndGuide;
        }
    }
    private static void TryBall(object obj)
    {
        if (Status == SkillGuideType.InGuideToShop)
        {
            BallData data = (BallData)obj;
            if (data.BallId == 2)
            {
                Analysis.LogTrialLaserBallPromoteEvent();
            }
            else
            {
                Analysis.LogTrialOtherSkinPromoteEvent();
            }
        }
    }
    private static void BuyBall(object obj)
    {
        if (Status == SkillGuideType.InGuideToShop)
        {
            BallData data = (BallData)obj;
            if (data.BallId == 2)
            {
                Analysis.LogBuyLaserBallPromoteEvent();
            }
            else
            {
                Analysis.LogBuyOtherSkinPromoteEvent();
            }
        }
    }
    private static void TryBallSuccess(object obj)
    {
        // Trying a skin before the guide starts ends the guide at once and sets
        // UseSkillBeforGuide, which keeps SkillTipt from ever showing its tip.
        if (Status == SkillGuideType.BeforGuide)
        {
            Analysis.LogTrySkinBeforePromoteEvent();
            UseSkillBeforGuide = true;
            Status = SkillGuideType.EndGuide;
        }
        else if (Status == SkillGuideType.InGuide)
        {
            Analysis.LogTrySkinWhilePromoteEvent();
        }
        else if (Status == SkillGuideType.InGuideToShop)
        {
            BallData data = (BallData)obj;
            if (data.BallId == 2)
            {
                Analysis.LogTrialLaserBallPromoteSucesssEvent();
            }
            else
            {
                Analysis.LogTrialOtherSkinPromoteSucesssEvent();
            }
        }
    }
    private static void BuyBallSuccess(object obj)
    {
        // Follows the same stages as TryBallSuccess, with the buy events.
        if (Status == SkillGuideType.BeforGuide)
        {
            Analysis.LogBuySkinBeforePromoteEvent();
            UseSkillBeforGuide = true;
            Status = SkillGuideType.EndGuide;
        }
        else if (Status == SkillGuideType.InGuide)
        {
            Analysis.LogBuySkinWhilePromoteEvent();
        }
        else if (Status == SkillGuideType.InGuideToShop)
        {
            BallData data = (BallData)obj;
            if (data.BallId == 2)
            {
                Analysis.LogBuyLaserBallPromoteSucesssEvent();
            }
            else
            {
                Analysis.LogBuyOtherSkinPromoteSucesssEvent();
            }
        }
    }

    /// <summary>
    /// When the play count matches a skill skin's GuideNumber, that skin's tip is shown once
    /// (Tipt), until the guide has ended. The loop does not break, so several matches each open
    /// BallView.
    /// </summary>
    public static void SkillTipt()
    {
        if (!UseSkillBeforGuide && Status != SkillGuideType.EndGuide)
        {
            for (int i = 0; i < SkillBallCtrl.Instance.ballInfoList.Count; i++)
            {
                if (
                    SkillBallCtrl.Instance.ballInfoList[i].Skill == true &&
                    SkillBallCtrl.Instance.ballInfoList[i].GuideNumber == GameData.GameNumber &&
                    SkillBallCtrl.Instance.ballInfoList[i].Tipt == false)
                {
                    SkillBallCtrl.Instance.ballInfoList[i].Tipt = true;
                    id = SkillBallCtrl.Instance.ballInfoList[i].BallId;
                    // GuideId persists the chosen skin. SkillBallCtrl.Start uses ids 1 and 2 when
                    // migrating, and IsShowRefil reads the value back.
                    GameData.GuideId = id;
                    View<BallView>.GetInstance();
                    View<BallView>.Current.Setting(id);
                    Analysis.LogLaserBallPromoteTotalEvent();
                    Status = SkillGuideType.InGuide;
                }
            }
        }

    }
    /// <summary>
    /// Offers the first matching skill skin once per skin, tracked by TiptEnd. Before the view
    /// opens, the selection goes to skin 0 and lastThemeIndex follows it. Accepting opens the shop
    /// on the balls tab at index 2 and moves to the shop stage. Declining marks the skin's Guide,
    /// saves, returns home or starts a new game, and ends the guide. Both paths select skin 0.
    /// </summary>
    public static void Refill(bool isBackHome = false)
    {
        if (Status != SkillGuideType.EndGuide)
        {
            //有额外属性且属于引导皮肤
            for (int i = 0; i < SkillBallCtrl.Instance.ballInfoList.Count; i++)
            {
                if (
                    SkillBallCtrl.Instance.ballInfoList[i].Skill == true &&
                    SkillBallCtrl.Instance.ballInfoList[i].GuideNumber == GameData.GameNumber &&
                    SkillBallCtrl.Instance.ballInfoList[i].TiptEnd == false
                )
                {
                    SkillBallCtrl.Instance.ballInfoList[i].TiptEnd = true;
                    // This local id, not the static one, is what both callbacks capture.
                    int id = SkillBallCtrl.Instance.ballInfoList[i].BallId;
                    View<SkillGuideView>.GetInstance();
                    GameData.SelectTheme = 0;
                    SkillBallCtrl.ChangeLastThemeIndex();
                    View<SkillGuideView>.Current.Init(BallConfig.Instance.ballInfoList[id], LocalizationManager.GetTermTranslation("Like") + BallConfig.Instance.ballInfoList[id].LocalBallName + " ?",
                    LocalizationManager.GetTermTranslation("GoGetItForFree"),
                    () =>
                    {
                        ViewTransition.Fade(() =>
                        {
                            MyCanvas.Main.ReturnRoot();
                            View<ShopView>.GetInstance().ChangeCenter(ShopType.ShopBalls, 2, false);

                        });
                        PlayerPrefs.SetString("GameInfo", null);
                        SkillBallCtrl.Instance.OneSelect(0);

                        Analysis.LogGetPromoteLaserBallEvent();
                        Status = SkillGuideType.InGuideToShop;
                    },
                    () =>
                    {
                        SkillBallCtrl.Instance.ballInfoList[id].Guide = true;
                        SkillBallCtrl.Instance.SetBallInfo();
                        if (isBackHome)
                        {
                            ViewTransition.Fade(() => { MyCanvas.Main.ReturnRoot(); 
                            MainMenuView.Instance.InitAdView();

                            MainMenuView.Instance.loadHomePageAnimation();
                            MainMenuView.Instance.Refresh();
                            });
                            GameSettlementView2.BackToMainView();
                        }
                        else { GameSettlementView2.NewGame(false); }
                        SkillBallCtrl.Instance.OneSelect(0);
                        Status = SkillGuideType.EndGuide;
                    });
                    // Only one offer opens per call.
                    break;
                }
            }
        }
    }

    /// <summary>
    /// True only on the second play while the guide is unfinished. It also refreshes the static id.
    /// </summary>
    public static bool IsShowRefil()
    {
        id = GameData.GuideId;

        if (GameData.GameNumber == 2 && Status != SkillGuideType.EndGuide)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    /// <summary>
    /// For non-test users, a mismatch means SelectTheme was reset during play, which expiry code
    /// does by setting it to 0. The skin the game is still showing then goes through BeOverdue, and
    /// lastThemeIndex catches up. The return value says whether this happened.
    /// </summary>
    public static bool CheckSkillExpired()
    {
        if (!GameData.IsTestUser && GameControl2.Instance.ballThemeIndex != GameData.SelectTheme)
        {
            Debug.Log("刷新");
            SkillBallCtrl.Instance.BeOverdue(SkillBallCtrl.Instance.ballInfoList[GameControl2.Instance.ballThemeIndex]);
            SkillBallCtrl.ChangeLastThemeIndex();
            return true;
        }
        else
        {
            return false;
        }
    }
    /// <summary>
    /// Applies the fallback to the selected skin, then syncs lastThemeIndex to the result.
    /// </summary>
    public static void ShowSkillExpiredView()
    {
        SkillBallCtrl.Instance.NewOrOldId(SkillBallCtrl.Instance.ballInfoList[GameData.SelectTheme]);
        SkillBallCtrl.ChangeLastThemeIndex();
    }

    void Start()
    {

    }

    void Update()
    {

    }
}
