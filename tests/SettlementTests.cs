/*
 * Checks the game-over settlement screen: revive, the not-enough-coins panel, its video offer and
 * countdown, toasts, Home, Replay, Share and the round-10 gift. Each test calls Continue, which
 * launches from a fresh data folder and static state with a saved board, so the game opens
 * straight onto the settlement screen. Assertions read the screen through object paths under View,
 * and game state through GameData and Play.Game. The gift tests check how the gift view and the
 * settlement screen hand control to each other.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SettlementTests
{
    /// <summary>
    /// The trailing slash lets child names be appended directly.
    /// </summary>
    const string View = "Canvas/GameSettlementView2(Clone)/";

    /// <summary>
    /// Starts a returning player with these coins, revive count, start time and gift flag, and a
    /// saved board at passRow, then presses Play. Unless alive is set, the saved bricks start seven
    /// rows below passRow, so the game loads into settlement at once.
    /// </summary>
    static void Continue(int passRow, int coin, int reviveCount = 0, long startTime = 0, bool gift = false, bool alive = false)
    {
        // StartTime and UnclaimedCoin are stored as strings, and Today is taken from
        // TimeUtils.GetDay.
        Play.Start(new { NewPlayer = 1, IsTestUser = 0, GameNumber = 5, isUpdate = 1, Coin = coin, ReviveCount = reviveCount,
            StartTime = startTime.ToString(), Today = TimeUtils.GetDay().ToString(), GameInfo = Play.SavedBoard(passRow, alive), UnclaimedCoin = gift.ToString() });
    }

    [Fact]
    public void ReviveSpendsCoinsAndClearsTheThreeLowestRows()
    {
        // With no revives yet the revive costs 100, so 150 coins afford it.
        Continue(8, 150);
        Assert.Equal("25", TestGame.Text(View + "Score"));
        Assert.Equal("Remove 3 lines", TestGame.Text(View + "Continue/Remove"));
        TestGame.Click(View + "Continue/Button");
        // 150 - 100 = 50.
        Assert.Equal(50, GameData.Coin);
        Assert.Equal(1, GameData.ReviveCount);
        Assert.Null(Host.Find("Canvas/GameSettlementView2(Clone)"));
        // At passRow 8 the saved rows are 1 to 4. Removing the three lowest leaves row 4, which
        // holds two bricks.
        Assert.All(Play.Game.boxes, b => Assert.Equal(4, b.Y));
        // After the revive the game accepts a shot again.
        Play.Shoot();
        Assert.True(Play.Game.balls[0].rb2D.velocity.y > 0);

        // 50 coins is below the first cost of 100, so the click only shows a toast. All eight
        // bricks (four rows of two) stay.
        Continue(8, 50);
        TestGame.Click(View + "Continue/Button");
        Assert.Equal("Not enough coins to revive.", TestGame.Text("Canvas/ToastView(Clone)/Msg"));
        Assert.Equal(50, GameData.Coin);
        Assert.Equal(8, Play.Game.boxes.Count);
    }

    [Fact]
    public void TheReviveCostRisesWithEachRevive()
    {
        // Expected cost for revive counts 0 to 3: it doubles from 100 to 400, then holds at 400.
        int[] costs = { 100, 200, 400, 400 };
        for (int count = 0; count < 4; count++)
        {
            Continue(8, 1000, count);
            Assert.Equal(costs[count].ToString(), TestGame.Text(View + "Continue/Button/Cost"));
        }
        // At four revives neither the Continue panel nor the NotEnough panel is shown.
        Continue(8, 1000, 4);
        Assert.False(TestGame.Active(View + "Continue"));
        Assert.False(TestGame.Active(View + "NotEnough"));
    }

    [Fact]
    public void TheNotEnoughPanelOffersTheVideoOrItsCountdown()
    {
        Continue(8, 50);
        Assert.True(TestGame.Active(View + "NotEnough/Ok1"));
        Assert.Equal("Free 200 coins", TestGame.Text(View + "NotEnough/Ok1/Text"));
        TestGame.Click(View + "NotEnough/Ok1");
        // The video fails to load here, so the coins stay at 50.
        Assert.Equal("Failed to load video!", TestGame.Text("Canvas/ToastView(Clone)/Msg"));
        Assert.Equal(50, GameData.Coin);

        // A start time 110 seconds back hides Ok1 and shows the Ok2 countdown. After 1.1 s the
        // timer reads under ten seconds.
        Continue(8, 50, 0, TimeUtils.GetCurrentSecond() - 110);
        Assert.False(TestGame.Active(View + "NotEnough/Ok1"));
        Assert.True(TestGame.Active(View + "NotEnough/Ok2"));
        Host.Wait(1.1f);
        Assert.StartsWith("00 : 00 : 0", TestGame.Text(View + "NotEnough/Ok2/Time"));
        // Moving StartTime 20 seconds earlier runs the countdown out during the next wait, so Ok1
        // returns.
        GameData.StartTime -= 20;
        Host.Wait(10);
        Assert.True(TestGame.Active(View + "NotEnough/Ok1"));
    }

    [Fact]
    public void TheFailedVideoToastGoesAwayAfterItsSecond()
    {
        Continue(8, 50);
        TestGame.Click(View + "NotEnough/Ok1");
        // The toast is still shown at 0.5 s and is gone by 1.1 s.
        Host.Wait(0.5f);
        Assert.True(TestGame.Active("Canvas/ToastView(Clone)"));
        Host.Wait(0.6f);
        Assert.Null(Host.Find("Canvas/ToastView(Clone)"));
    }

    [Fact]
    public void HomeAndReplayClearTheSavedBoard()
    {
        Continue(8, 0);
        // Home empties the saved GameInfo and returns to the main menu once its second has passed.
        TestGame.Click(View + "Home");
        Host.Wait(1);
        Assert.Equal("", PlayerPrefs.GetString("GameInfo"));
        Assert.IsType<MainMenuView>(MyCanvas.Main.CurrentView);

        Continue(8, 0);
        // Replay starts a new game at passRow 1, saves it at once and closes the settlement.
        TestGame.Click(View + "Replay");
        Host.Wait(1.5f);
        Assert.Equal(1, Play.Game.passRow);
        Assert.Contains("\"PassRow\":1", PlayerPrefs.GetString("GameInfo"));
        Assert.Null(Host.Find("Canvas/GameSettlementView2(Clone)"));
    }

    [Fact]
    public void AGiftGivenUpWithHomeDoesNotComeBackWithALaterGame()
    {
        // At round 10 with an unclaimed gift, the gift view opens over the settlement. Home then
        // abandons it.
        Continue(10, 0, gift: true);
        Assert.True(TestGame.Active("Canvas/GiftView(Clone)"));
        TestGame.Click(View + "Home");
        Host.Wait(1);
        // A later game over is left on its settlement screen and loaded on the next launch.
        PlayerPrefs.SetString("GameInfo", Play.SavedBoard(8));
        // Relaunch keeps the data folder, so the round-8 board loads as a new game over without
        // the gift.
        TestGame.Relaunch();
        TestGame.Click("Canvas/MainMenuView(Clone)/Content/Play");
        Host.Wait(1);
        Assert.True(TestGame.Active(View + "Score"));
        Assert.Null(Host.Find("Canvas/GiftView(Clone)"));
    }

    [Fact]
    public void ShareWritesTheCaptureAndHandsItOn()
    {
        Continue(8, 0);
        // Share writes exactly one PNG into persistentDataPath and logs GameEndShare.
        TestGame.Click(View + "Share");
        Assert.Single(Directory.GetFiles(Application.persistentDataPath, "*.png"));
        Assert.True(TestGame.Logged("GameEndShare"));
    }

    [Fact]
    public void TheRound10GiftPaysItsCoinsOnce()
    {
        // A live board at round 9 with 7 coins. One round reaches passRow 10, which sets
        // UnclaimedCoin and offers +20.
        Continue(9, 7, alive: true);
        Play.Round();
        Assert.Equal(10, Play.Game.passRow);
        Assert.True(GameData.UnclaimedCoin);
        Assert.Equal("+20", TestGame.Text("Canvas/GiftView(Clone)/Coin"));
        TestGame.Click("Canvas/GiftView(Clone)/Gift");
        Assert.Equal("TRIPLE", TestGame.Text("Canvas/DoubleView(Clone)/Ad/Times"));
        TestGame.Click("Canvas/DoubleView(Clone)/Ad");
        // The triple-coins video fails, so Cancel pays the plain 20: 7 + 20 = 27.
        Assert.Equal("Failed to load video! No triple coins this time.", TestGame.Text("Canvas/ToastView(Clone)/Msg"));
        TestGame.Click("Canvas/DoubleView(Clone)/Cancel");
        Host.Wait(1);
        Assert.Equal(27, GameData.Coin);
        Assert.False(GameData.UnclaimedCoin);
        Assert.Null(Host.Find("Canvas/GiftView(Clone)"));
        Assert.Null(Host.Find("Canvas/DoubleView(Clone)"));
    }

    [Fact]
    public void AReviveOnAGiftRoundGoesOnThroughTheGift()
    {
        // At round 10, 100 coins pay the first revive exactly, and the Continue label points at
        // the gift.
        Continue(10, 100, gift: true);
        Assert.True(TestGame.Active("Canvas/GiftView(Clone)"));
        Assert.Equal("Revive to get gift", TestGame.Text(View + "Continue/Move"));
        TestGame.Click(View + "Continue/Button");
        Assert.Equal(0, GameData.Coin);
        // The revive is paid at once, but all eight bricks stay while the gift view is current.
        Assert.Equal(8, Play.Game.boxes.Count);
        Assert.IsType<GiftView>(MyCanvas.Main.CurrentView);
        TestGame.Click("Canvas/GiftView(Clone)/Gift");
        TestGame.Click("Canvas/DoubleView(Clone)/Cancel");
        Assert.Equal(20, GameData.Coin);
        // Once the gift is taken, rows 3 to 5 of the saved rows 3 to 6 are gone, and 0 + 20 = 20
        // coins remain.
        Assert.All(Play.Game.boxes, b => Assert.Equal(6, b.Y));
        Play.Shoot();
        Assert.True(Play.Game.balls[0].rb2D.velocity.y > 0);
    }
}
