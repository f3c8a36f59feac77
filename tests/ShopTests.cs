/*
 * Drives the shop: buying balls and items with diamonds, the diamond offer that opens when
 * diamonds fall short, choosing a ball for the next game, and trials that run out. Open launches a
 * returning player with a diamond count. It can rewrite the saved ball and item JSON, relaunching
 * so the game loads the edits, then records named events and opens the shop. Centre brings an
 * entry to the middle, which decides what the Low panel's Buy, Choose and timer controls act on.
 * Purchases change the live lists at once, but the saved JSON only when the shop closes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests
{
    const string Shop = "Canvas/ShopView(Clone)";
    const string Offer = "Canvas/DiamondSuppliesView(Clone)";

    /// <summary>
    /// Both are read anew on each access: the ShopView now shown, and SkillBallCtrl's live ball
    /// list.
    /// </summary>
    static ShopView View => View<ShopView>.Current;
    static List<BallData> Balls => SkillBallCtrl.Instance.ballInfoList;

    /// <summary>A returning player with these diamonds (and the saved balls and items edited) opens the shop; the named events are recorded.</summary>
    static List<string> Open(int diamonds, int testUser = 0, Action<JArray, JArray> edit = null, params string[] events)
    {
        TestGame.Launch(new { NewPlayer = 1, IsTestUser = testUser, GameNumber = 5, isUpdate = 1, Diamond = diamonds });
        // The edits go into the saved JSON, and Relaunch on the same folder makes the controllers
        // load the edited lists.
        if (edit != null)
        {
            JArray balls = JArray.Parse(GameData.BallInfo), props = JArray.Parse(GameData.PropInfo);
            edit(balls, props);
            GameData.BallInfo = balls.ToString();
            GameData.PropInfo = props.ToString();
            TestGame.Relaunch();
        }
        var seen = new List<string>();
        // Each listener appends its event name in the order raised. Listeners are added after any
        // relaunch, so only events from opening the shop on are seen.
        foreach (var e in events) EventCenter.AddListener(e, o => seen.Add(e));
        TestGame.Click("Canvas/MainMenuView(Clone)/Content/Shop");
        return seen;
    }

    static void Centre(Component item)
    {
        // Clicking the entry's Image and stepping one frame centres it.
        Host.Click(item.transform.Find("Image").gameObject);
        Host.Step(1);
    }

    /// <summary>
    /// Parses saved JSON into a list, to compare what is on disk with the live lists.
    /// </summary>
    static List<T> Saved<T>(string json) => JsonConvert.DeserializeObject<List<T>>(json);

    [Fact]
    public void BuyingABallSpendsDiamondsTooFewOpenTheOfferAndClosingSaves()
    {
        var seen = Open(500, events: new[] { "BUY_SKIN", "BUY_SKIN_SUCCESS", "GUIDER_SHOP_BALL", "CLOSE_SHOP" });
        Centre(View.shopBalls[1]); // Bounce Ball, 300
        TestGame.Click(Shop + "/Low/Buy");
        Assert.True(Balls[1].IsBuy && Balls[1].CanUse);
        // 500 - 300 = 200, and the header shows the new balance.
        Assert.Equal(200, GameData.Diamond);
        Assert.Equal("200", TestGame.Text(Shop + "/High/Diamond/Text"));
        Assert.Equal(1, GameData.BuySkill);
        // After three seconds an owned ball shows Choose in place of Buy.
        Host.Wait(3);
        Assert.True(TestGame.Active(Shop + "/Low/Choose"));
        Assert.False(TestGame.Active(Shop + "/Low/Buy"));

        // 800 is more than 200, so Buy opens the diamond offer and the ball stays unbought.
        Centre(View.shopBalls[8]); // Meteor Ball, 800
        TestGame.Click(Shop + "/Low/Buy");
        Assert.False(Balls[8].IsBuy);
        TestGame.Click(Offer + "/Image/Medium/TwoHundredButton");
        // The offer's button leaves the diamonds at 200 in this setup.
        Assert.Equal(200, GameData.Diamond);
        TestGame.Click(Offer + "/Image/Low/NoThankButton");
        Assert.False(TestGame.Active(Offer));

        // Until the shop closes, the saved JSON still has the ball unbought.
        Assert.False(Saved<BallData>(GameData.BallInfo)[1].IsBuy);
        TestGame.Click(Shop + "/High/BackButton");
        Assert.True(Saved<BallData>(GameData.BallInfo)[1].IsBuy);
        // The failed Meteor attempt raises BUY_SKIN again but not BUY_SKIN_SUCCESS.
        Assert.Equal(new[] { "BUY_SKIN", "BUY_SKIN_SUCCESS", "GUIDER_SHOP_BALL", "BUY_SKIN", "CLOSE_SHOP" }, seen);
        Assert.Equal(2, GameData.GoToShop);
    }

    [Fact]
    public void BuyingAnItemSpendsDiamondsAndClosingSavesIt()
    {
        var seen = Open(150, events: new[] { "BUY_ITEM", "BUY_ITEM_SUCCESS", "GUIDER_SHOP_ITEM" });
        TestGame.Click(Shop + "/High/Item");
        // 150 - 100 = 50. The bought item is also selected, as its Select child shows.
        TestGame.Click(Shop + "/Low/Buy"); // Bomb, 100
        var bomb = SkillBallCtrl.Instance.propInfoList[0];
        Assert.True(bomb.IsBuy && bomb.CanUse);
        Assert.Equal(50, GameData.Diamond);
        Assert.Equal(new[] { "BUY_ITEM", "BUY_ITEM_SUCCESS", "GUIDER_SHOP_ITEM" }, seen);
        Assert.Equal(1, GameData.BuyProp);
        Assert.True(View.shopProps[0].transform.Find("Select").gameObject.activeSelf);

        Centre(View.shopProps[1]); // Phantom, 150
        // Phantom's 150 exceeds the 50 left, so the offer opens. Escape closes it.
        TestGame.Click(Shop + "/Low/Buy");
        Assert.False(SkillBallCtrl.Instance.propInfoList[1].IsBuy);
        Host.PressKey(KeyCode.Escape);
        Host.Step(1);
        Assert.False(TestGame.Active(Offer));

        Assert.False(Saved<PropData>(GameData.PropInfo)[0].IsBuy);
        TestGame.Click(Shop + "/High/BackButton");
        Assert.True(Saved<PropData>(GameData.PropInfo)[0].IsBuy);
    }

    [Fact]
    public void AChosenBallIsTheOneTheNextGamePlays()
    {
        // Ball 2 is made owned and usable. Choosing it moves CurrentUse from ball 0 to ball 2, and
        // the next game uses theme 2 with a LaserBall.
        Open(0, edit: (b, p) => { b[2]["IsBuy"] = true; b[2]["CanUse"] = true; });
        Centre(View.shopBalls[2]); // Laser Ball
        TestGame.Click(Shop + "/Low/Choose");
        Assert.True(Balls[2].CurrentUse && !Balls[0].CurrentUse);
        TestGame.Click(Shop + "/High/BackButton");
        TestGame.Click("Canvas/MainMenuView(Clone)/Content/Play");
        Host.Wait(1);
        Assert.Equal(2, Play.Game.ballThemeIndex);
        Assert.IsType<LaserBall>(Play.Game.balls[0]);
    }

    [Fact]
    public void ATrialEndsWhenItsCountdownReachesZero()
    {
        // A test user's trials of Bounce Ball, in use, and of the Bomb, with 3 seconds (of the clock) left.
        Open(0, 1, (b, p) =>
        {
            // The Bounce Ball replaces ball 0 as the one in use.
            b[0]["CurrentUse"] = false;
            b[1]["CanUse"] = b[1]["CurrentUse"] = p[0]["CanUse"] = true;
            // Setting the start back by BALL_TIME minus 3 leaves both trials three seconds.
            b[1]["StartTime"] = p[0]["StartTime"] = TimeUtils.GetCurrentSecond() - GameConstants.BALL_TIME + 3;
            // Sets both theme indexes so the game also treats ball 1 as current.
            GameData.SelectTheme = GameData.lastThemeIndex = 1;
        });
        Centre(View.shopBalls[1]);
        Host.Wait(1);
        // After one second the in-use timer reads between one and three seconds.
        Assert.Matches("^00:0[1-3]$", TestGame.Text(Shop + "/Low/InUse/Time"));
        // Polls in half-second steps until both trial timer lists are empty, giving up after 6 s
        // on the stopwatch.
        var clock = Stopwatch.StartNew();
        while (SkillBallCtrl.Instance.skillBallList.Count + SkillBallCtrl.Instance.Proptimerlist.Count > 0 && clock.Elapsed.TotalSeconds < 6) Host.Wait(0.5f);
        // On expiry the ball's trial fields reset, ball 0 is back in use, and the Trial button
        // shows. The Bounce Ball object and the bomb's selection are gone too.
        Assert.False(Balls[1].CanUse || Balls[1].CurrentUse);
        Assert.Equal(0, Balls[1].StartTime);
        Assert.True(Balls[0].CurrentUse);
        Assert.Equal(0, GameData.SelectTheme);
        Assert.True(TestGame.Active(Shop + "/Low/Trial"));
        Assert.Null(GameObject.Find("Bounce Ball"));
        var bomb = SkillBallCtrl.Instance.propInfoList[0];
        Assert.False(bomb.CanUse || View.shopProps[0].transform.Find("Select").gameObject.activeSelf);
        Assert.Equal(0, bomb.StartTime);
    }

    [Fact]
    public void TheOnlyBallOnTrialKeepsItsTimeWhenCentred()
    {
        // A non-test user's trial of ball 1, started 60 seconds ago.
        Open(0, edit: (b, p) =>
        {
            b[1]["CanUse"] = true;
            b[1]["StartTime"] = TimeUtils.GetCurrentSecond() - 60;
        });
        Centre(View.shopBalls[1]);
        Host.Wait(1.1f);
        Assert.StartsWith("23:5", TestGame.Text(Shop + "/Low/SmallChoose/Time"));
        // Centring the same ball again must keep its remaining time, not restart it.
        Centre(View.shopBalls[1]);
        Assert.StartsWith("23:5", TestGame.Text(Shop + "/Low/SmallChoose/Time"));
    }

    [Fact]
    public void AnItemTrialThatEndsDuringAGameExpiresAtTheRoundsEnd()
    {
        // A test user's Bomb trial with 3 seconds (of the clock) left; the shop is opened and closed first.
        Open(0, 1, (b, p) =>
        {
            // A bomb trial with three seconds left.
            p[0]["CanUse"] = true;
            p[0]["StartTime"] = TimeUtils.GetCurrentSecond() - GameConstants.BALL_TIME + 3;
        });
        TestGame.Click(Shop + "/High/BackButton");
        Host.Wait(1);
        TestGame.Click("Canvas/MainMenuView(Clone)/Content/Play");
        Host.Wait(1);
        // Picking the bomb before the start puts id 0 into PropCtrl.idList for this game.
        TestGame.Click("Canvas/ChoicePropView(Clone)/Content/PropButton(Clone)");
        TestGame.Click("Canvas/ChoicePropView(Clone)/Start");
        Host.Wait(1);
        Assert.Equal(new[] { 0 }, PropCtrl.idList);
        var clock = Stopwatch.StartNew();
        while (SkillBallCtrl.Instance.Proptimerlist.Count > 0 && clock.Elapsed.TotalSeconds < 6) Host.Wait(0.5f);
        // The timer ends the trial mid-game, but the id stays in idList.
        Assert.False(SkillBallCtrl.Instance.propInfoList[0].CanUse);
        // Only when the round ends is the expiry reported and idList emptied.
        Play.Round();
        Assert.Contains("Bomb has expired", Host.Dump());
        Host.Wait(1);
        Assert.Empty(PropCtrl.idList);
    }
}
