/*
 * Offers a one-time promotion of the guided item. IsShowRefil copies GameData.GuidePropId into the
 * static id and reports whether this game number is that item's guide game with nothing bought
 * yet. Refill reads that same id, so it has to follow IsShowRefil. Refill sets BuyProp to 1 so the
 * offer isn't shown again. Its dialog's accept action opens the shop at the item; its decline
 * action marks the item guided and then returns home or starts a new game.
 */
using I2.Loc;
using UnityEngine;


public class PropGuideCtrl
{
    private static int id = 0;

    public static bool IsShowRefil()
    {
        id = GameData.GuidePropId;
        if (SkillBallCtrl.Instance.propInfoList[id].GuideNumbe == GameData.GameNumber && GameData.BuyProp == 0)
        {
            return true;
        }
        return false;
    }

    public static void Refill(bool isBackHome = false)
    {
        Analysis.LogBombPromoteTotalEvent();
        GameData.BuyProp = 1;
        View<SkillGuideView>.GetInstance();
        View<SkillGuideView>.Current.InitPropGuide(PropConfig.Instance.propList[id], LocalizationManager.GetTermTranslation("Like") + PropConfig.Instance.propList[id].LocalPropName + " ?", LocalizationManager.GetTermTranslation("GoGetItForFree"), delegate
        {
            ViewTransition.Fade(delegate
            {
                PlayerPrefs.SetString("GameInfo", null);
                Analysis.LogGetPromoteTheBombEvent();
                GameData.GoToShop = 1;
                MyCanvas.Main.ReturnRoot();
                View<ShopView>.GetInstance().ChangeCenter(ShopType.ShopItems, id, true);
            });
        }, delegate
        {
            SkillBallCtrl.Instance.ballInfoList[id].Guide = true;
            if (isBackHome)
            {
                GameSettlementView2.BackToMainView();
                ViewTransition.Fade(delegate
                {
                    MyCanvas.Main.ReturnRoot();
                    MainMenuView.Instance.InitAdView();
                    MainMenuView.Instance.loadHomePageAnimation();
                    MainMenuView.Instance.Refresh();
                });
            }
            else
            {
                GameSettlementView2.NewGame(false);
            }
        });
    }
}
