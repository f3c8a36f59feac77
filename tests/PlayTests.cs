/*
 * Plays whole rounds through the Play helpers: start a game, shoot, hit bricks and return every
 * ball. It then checks the round, score, ball counter, board and views that follow. Each test
 * starts its own game, and some relaunch afterwards to check what the game kept. ReturnAll ends a
 * round, and the checks on the next row, saving and game over follow it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayTests
{
    [Fact]
    public void ARoundShootsHitsReturnsAndBringsTheNextRow()
    {
        Play.Start();
        var game = Play.Game;
        // A fresh game is round 1 with one ball, one item and a first row of one to six bricks.
        Assert.Equal(1, game.passRow);
        Assert.Equal("Round 1", TestGame.Text("Canvas/GameView2(Clone)/Top/RoundGroup/Round"));
        Assert.Equal("x1", TestGame.Text(Play.Control + "/BallNum"));
        Assert.Single(game.props);
        int firstRow = game.boxes.Count;
        Assert.InRange(firstRow, 1, 6);

        Play.Shoot();
        var ball = game.balls[0];
        // The ball is shot upward at speed 10, and the counter drops to x0 while it is out.
        Assert.Equal(10f, ball.rb2D.velocity.magnitude, 3);
        Assert.True(ball.rb2D.velocity.y > 0);
        Assert.Equal("x0", TestGame.Text(Play.Control + "/BallNum"));

        var box = game.boxes[0];
        int hp = box.hp;
        // A hit takes 1 HP and adds 1 to the score.
        Play.Hit(ball, box);
        Assert.Equal(hp - 1, box.hp);
        Assert.Equal(1, game.Score);
        Assert.Equal("1", TestGame.Text("Canvas/GameView2(Clone)/Top/Score"));

        Play.ReturnAll();
        Assert.Equal(2, game.passRow);
        Assert.Equal("Round 2", TestGame.Text("Canvas/GameView2(Clone)/Top/RoundGroup/Round"));
        // The board moves down 100 per round, so round 2 puts it at -200, and round 3 at -300 in
        // the save test.
        Assert.Equal(-200, game.boxContent.localPosition.y, 3);
        // If the hit brick had 1 HP it burst, so one fewer old brick remains. The new row sits at
        // Y 2 with at least 2 HP.
        Assert.True(game.boxes.Count > firstRow - (hp == 1 ? 1 : 0));
        Assert.Contains(game.boxes, b => b.Y == 2 && b.hp >= 2);
        Assert.Equal("x1", TestGame.Text(Play.Control + "/BallNum"));
    }

    [Fact]
    public void ABrickAtZeroBurstsAndTheLastOnePlaysTheBigBurst()
    {
        Play.Start();
        var game = Play.Game;
        Play.Shoot();
        var ball = game.balls[0];
        while (game.boxes.Count > 1)
        {
            var box = game.boxes[0];
            while (box.hp > 0) Play.Hit(ball, box);
            Assert.DoesNotContain(box, game.boxes);
            Assert.NotNull(Host.Find("Canvas/GameView2(Clone)/GameControl2/boxContent/Box2Boom(Clone)"));
        }
        var last = game.boxes[0];
        while (last.hp > 0) Play.Hit(ball, last);
        Assert.NotNull(Host.Find("Canvas/MaskView(Clone)"));
        Assert.NotNull(Host.Find("Canvas/UNBELIEVABLEUI(Clone)"));
        Assert.IsType<MaskView>(MyCanvas.Main.CurrentView);
        Host.Wait(1.5f);
        Assert.Null(Host.Find("Canvas/MaskView(Clone)"));
        Assert.IsType<GameView2>(MyCanvas.Main.CurrentView);
    }

    [Fact]
    public void TheBallItemAddsABallAfterTheRound()
    {
        Play.Start();
        var game = Play.Game;
        Play.Shoot();
        var item = game.props.Single(p => p.propType == Prop.PropType.Ball);
        // Taking the item spawns a temporary ball and a burst, and the extra ball joins only after
        // the round.
        Host.Trigger(game.balls[0].gameObject, item.gameObject);
        Host.Step(1);
        Assert.Empty(game.props);
        Assert.NotNull(Host.Find(Play.Control + "/ballContent/TempBall(Clone)"));
        Assert.NotNull(Host.Find(Play.Control + "/boxContent/PropBallBoom(Clone)"));
        Play.ReturnAll(0.5f);
        Assert.Equal(2, game.balls.Count);
        Assert.Equal("x2", TestGame.Text(Play.Control + "/BallNum"));
        Assert.Equal("+1", TestGame.Text(Play.Control + "/AddBallTag(Clone)/Text"));
        Assert.Null(Host.Find(Play.Control + "/ballContent/TempBall(Clone)"));
    }

    [Fact]
    public void ARowThatReachesTheBottomEndsTheGame()
    {
        Play.Start();
        var game = Play.Game;
        // After five rounds the board is at round 6 with no warning, and the sixth round brings
        // the warning.
        for (int i = 0; i < 5; i++) Play.Round();
        Assert.Equal(6, game.passRow);
        Assert.False(TestGame.Active(Play.Control + "/Warn"));
        Play.Round();
        Assert.True(TestGame.Active(Play.Control + "/Warn"));
        Play.Shoot();
        // This round ends the game. Play stops at once, but the results view comes between 0.2 s
        // and 1.2 s later, with round 8 reached.
        Play.ReturnAll(0.2f);
        Assert.False(game.enabled);
        Assert.Null(Host.Find("Canvas/GameSettlementView2(Clone)"));
        Host.Wait(1);
        Assert.Equal(game.Score.ToString(), TestGame.Text("Canvas/GameSettlementView2(Clone)/Score"));
        Assert.Equal(GameData.MaxScore.ToString(), TestGame.Text("Canvas/GameSettlementView2(Clone)/Best"));
        Assert.Equal(8, game.passRow);

        // A finished game is remembered, so Play on the next launch goes straight to the results
        // view.
        TestGame.Relaunch();
        TestGame.Click("Canvas/MainMenuView(Clone)/Content/Play");
        Host.Wait(1);
        Assert.True(TestGame.Active("Canvas/GameSettlementView2(Clone)"));
    }

    [Fact]
    public void TheBoardIsSavedAndContinued()
    {
        Play.Start();
        Play.Round();
        var game = Play.Game;
        Play.Shoot();
        Play.Hit(game.balls[0], game.boxes[0]);
        Play.ReturnAll();
        var boxes = game.boxes.Select(b => (b.X, b.Y, b.hp)).OrderBy(b => b).ToList();
        int score = game.Score;
        // After two rounds, round 3 is saved to GameInfo.
        Assert.Contains("\"PassRow\":3", PlayerPrefs.GetString("GameInfo"));

        TestGame.Relaunch();
        TestGame.Click("Canvas/MainMenuView(Clone)/Content/Play");
        Host.Wait(1);
        game = Play.Game;
        Assert.Equal(3, game.passRow);
        Assert.Equal(score, game.Score);
        // Bricks are compared after sorting by X, Y and HP, so their order after loading does not
        // matter.
        Assert.Equal(boxes, game.boxes.Select(b => (b.X, b.Y, b.hp)).OrderBy(b => b).ToList());
        Assert.Equal(-300, game.boxContent.localPosition.y, 3);
    }
}
