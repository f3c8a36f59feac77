/*
 * Follows a new player through the tutorial, the first game's coin welcome, and the round-8
 * aim-line tip. StartNewPlayer launches with no NewPlayer pref, so Play starts the tutorial, and
 * waits three seconds for it to settle.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TutorialTests
{
    const string Tips = "Canvas/GameView2(Clone)/NewPlayControl/Tips";

    static void StartNewPlayer()
    {
        TestGame.Launch(new { IsTestUser = 0 });
        TestGame.Click("Canvas/MainMenuView(Clone)/Content/Play");
        Host.Wait(3);
    }

    [Fact]
    public void TheThreeStepsLeadToNormalRows()
    {
        StartNewPlayer();
        var game = Play.Game;
        // Step one: a single 1-hp brick, the hand, and a two-point aim line.
        Assert.Equal("Drag to aim, release to shoot.", TestGame.Text(Tips));
        Assert.Single(game.boxes);
        Assert.Equal(1, game.boxes[0].hp);
        Assert.True(TestGame.Active("Canvas/GameView2(Clone)/NewPlayControl/Hand"));
        Assert.Equal(2, GameObject.Find("New Game Object").GetComponent<LineRenderer>().positionCount);

        // A miss keeps the same step and brick.
        Play.Round();
        Assert.Equal("Missed! Try again.", TestGame.Text(Tips));
        Assert.Single(game.boxes);

        Play.Shoot();
        // Hitting the brick moves on to a 2-hp brick and one item.
        Play.Hit(game.balls[0], game.boxes[0]);
        Play.ReturnAll(2);
        Assert.Equal("Hit the green ball to get one more ball!", TestGame.Text(Tips));
        Assert.Single(game.boxes);
        Assert.Equal(2, game.boxes[0].hp);
        var item = Assert.Single(game.props);

        Play.Shoot();
        Host.Trigger(game.balls[0].gameObject, item.gameObject);
        // Collecting the item gives two balls and three bricks, but the tutorial flag stays on for
        // one more round.
        Play.ReturnAll(2);
        Assert.Equal("Well done!", TestGame.Text(Tips));
        Assert.Equal(2, game.balls.Count);
        Assert.Equal(3, game.boxes.Count);
        Assert.True(NewPlayControl.NewPlayer);

        // That round ends the tutorial: NewPlayer is saved as 1, its control is removed, and play
        // goes on at row 4.
        Play.Round();
        Assert.False(NewPlayControl.NewPlayer);
        Assert.Equal(1, PlayerPrefs.GetInt("NewPlayer"));
        Assert.Null(Host.Find("Canvas/GameView2(Clone)/NewPlayControl"));
        Assert.Equal(4, game.passRow);
        Assert.Contains(game.boxes, b => b.Y == 4 && b.hp >= 4);
    }

    [Fact]
    public void TheFirstTutorialGameWelcomesWith200CoinsOnce()
    {
        StartNewPlayer();
        // The first tutorial game gives 200 coins directly, without FirstView or CoinView.
        Assert.Equal(200, GameData.Coin);
        Assert.Equal("200", TestGame.Text("Canvas/GameView2(Clone)/Top/Coin"));
        Assert.Null(Host.Find("Canvas/FirstView(Clone)"));
        Assert.Null(Host.Find("Canvas/CoinView(Clone)"));

        // A relaunch and a new game show no welcome and leave the coins at 200.
        TestGame.Relaunch();
        TestGame.Click("Canvas/MainMenuView(Clone)/Content/Play");
        Host.Wait(0.5f);
        Assert.Null(Host.Find("Canvas/FirstView(Clone)"));
        Host.Wait(3);
        Assert.Equal(200, GameData.Coin);
    }

    [Fact]
    public void TheRound8TipFliesToTheAimLine()
    {
        Play.Start();
        Assert.False(TestGame.Active("Canvas/GameView2(Clone)/Line"));
        for (int i = 0; i < 7; i++)
        {
            Play.Shoot();
            // Clears every brick each round so the game cannot end. The null check skips bricks
            // Unity has already destroyed.
            foreach (var b in Play.Game.boxes.ToArray()) while (b != null && b.hp > 0) Play.Hit(Play.Game.balls[0], b);
            Play.ReturnAll(2);
        }
        Assert.Equal(8, Play.Game.passRow);
        // Reaching round 8 shows TipsView. Clicking it reveals the aim line after its 1.2 s and
        // saves Line as 1.
        TestGame.Click("Canvas/TipsView(Clone)");
        Host.Wait(1.2f);
        Assert.Null(Host.Find("Canvas/TipsView(Clone)"));
        Assert.True(TestGame.Active("Canvas/GameView2(Clone)/Line"));
        Assert.Equal(1, PlayerPrefs.GetInt("Line"));
    }
}
