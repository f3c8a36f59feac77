/*
 * Follows the skill-ball promotion guide across play counts, reading its progress from the
 * SkillGuideType pref: a tip on the second play, an offer on the settlement screen after that, and
 * the ways the guide ends. The values seen are 0 when no promotion is due, 1 once the tip shows, 2
 * after the offer is taken to the shop and 3 once the guide is over.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GuideTests
{
    const string Guide = "Canvas/SkillGuideView(Clone)/";

    static int Status => PlayerPrefs.GetInt("SkillGuideType");

    /// <summary>A game over on play count gameNumber, loaded from the saved board.</summary>
    static void EndOfGame(int gameNumber)
    {
        Play.Start(new { NewPlayer = 1, IsTestUser = 0, GameNumber = gameNumber, isUpdate = 1, GameInfo = Play.SavedBoard(8), PropIsShow = 1 });
        Assert.True(TestGame.Active("Canvas/GameSettlementView2(Clone)"));
    }

    [Fact]
    public void ThePromotionComesOnItsPlayCountOnly()
    {
        Play.Start(new { NewPlayer = 1, IsTestUser = 0, GameNumber = 1, isUpdate = 1 });
        // The start counts a play, so a saved count of 1 becomes 2, the count on which the tip
        // appears.
        Assert.Equal(2, GameData.GameNumber);
        Assert.Equal("Laser Ball", TestGame.Text("Canvas/BallView(Clone)/Name"));
        Assert.Equal(1, Status);
        TestGame.Click("Canvas/BallView(Clone)/Close");
        Assert.IsType<GameView2>(MyCanvas.Main.CurrentView);

        Play.Start(new { NewPlayer = 1, IsTestUser = 0, GameNumber = 2, isUpdate = 1 });
        Assert.Null(Host.Find("Canvas/BallView(Clone)"));
        Assert.Equal(0, Status);
    }

    [Fact]
    public void TheRefillOfferLeadsToTheShopOrEndsTheGuide()
    {
        EndOfGame(2);
        TestGame.Click("Canvas/GameSettlementView2(Clone)/Home");
        Assert.Equal("Like Laser Ball ?", TestGame.Text(Guide + "Title"));
        Assert.Equal("Go get it for free!", TestGame.Text(Guide + "SubTitle"));
        TestGame.Click(Guide + "Confirm");
        Host.Wait(2.5f);
        Assert.Equal(2, Status);
        // The shop opens centred on ball Id 2 with a pointing hand and the trial offer; leaving by
        // the back button ends the guide.
        Assert.Equal(2, View<ShopView>.Current._BallsBar.curCenterItem.GetComponent<ShopBall>().Id);
        Assert.True(TestGame.Active("Canvas/ShopView(Clone)/Hand"));
        Assert.Contains("Watch a video to try Laser Ball for 24 hrs", Host.Dump());
        TestGame.Click("Canvas/ShopView(Clone)/High/BackButton");
        Assert.Equal(3, Status);

        EndOfGame(2);
        TestGame.Click("Canvas/GameSettlementView2(Clone)/Replay");
        TestGame.Click(Guide + "Cancel");
        Host.Wait(1.5f);
        Assert.Equal(3, Status);
        // Declining still ends the guide and marks ball 2 as guided; the replay then starts at row
        // 1 and the play count goes from 2 to 3.
        Assert.True(SkillBallCtrl.Instance.ballInfoList[2].Guide);
        TestGame.Click("Canvas/ChoicePropView(Clone)/Start");
        Assert.Equal(1, Play.Game.passRow);
        Assert.Equal(3, GameData.GameNumber);
    }

    [Fact]
    public void AnEndedGuideShowsNoTipOnALaterPlayCount()
    {
        Play.Start(new { NewPlayer = 1, IsTestUser = 0, GameNumber = 1, isUpdate = 1, SkillGuideType = 3 });
        Assert.Null(Host.Find("Canvas/BallView(Clone)"));
        Assert.Equal(3, Status);
    }

    [Fact]
    public void ASkinBoughtBeforeThePromotionEndsTheGuide()
    {
        TestGame.Launch(new { NewPlayer = 1, IsTestUser = 0, GameNumber = 1, isUpdate = 1, Diamond = 1000 });
        TestGame.Click("Canvas/MainMenuView(Clone)/Content/Shop");
        Host.Click(View<ShopView>.Current.shopBalls[1].transform.Find("Image").gameObject);
        TestGame.Click("Canvas/ShopView(Clone)/Low/Buy");
        Assert.Equal(3, Status);
        // Buying a skin first sets the guide to 3 and raises UseSkillBeforGuide, so the later play
        // shows no tip.
        Assert.True(SkillBallGuideCtrl.UseSkillBeforGuide);
        TestGame.Click("Canvas/ShopView(Clone)/High/BackButton");
        TestGame.Click("Canvas/MainMenuView(Clone)/Content/Play");
        Host.Wait(1);
        Assert.Null(Host.Find("Canvas/BallView(Clone)"));
    }

    [Fact]
    public void TheItemOfferLeadsToTheItemsWindow()
    {
        EndOfGame(3);
        TestGame.Click("Canvas/GameSettlementView2(Clone)/Home");
        Assert.Equal("Like Bomb ?", TestGame.Text(Guide + "Title"));
        // On play count 3 the offer is for the Bomb item; showing it sets BuyProp to 1, and
        // accepting sets GoToShop to 1 and opens the items window on prop Id 0.
        Assert.Equal(1, GameData.BuyProp);
        TestGame.Click(Guide + "Confirm");
        Host.Wait(1);
        var shop = View<ShopView>.Current;
        Assert.Equal(ShopType.ShopItems, shop._ShopType);
        Assert.True(shop._ItemsWindow.activeSelf);
        Assert.Equal(0, shop._ItemsBar.curCenterItem.GetComponent<ShopProp>().Id);
        Assert.Equal(1, GameData.GoToShop);
    }
}
