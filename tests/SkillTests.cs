/*
 * Checks each skill ball's effect in play. Start launches a returning player with a chosen theme
 * and lets the test change SkillChance numbers before Play is pressed, so the game reads the new
 * values. ShootAtFullBricks fires, then sets every brick to 20 hp and snapshots them. Lost then
 * compares each brick against an expected per-brick damage, plus the ball's own 1 on the struck
 * brick, floored at 0. Hits and bottom triggers are simulated, not left to physics, and several
 * tests watch BallManager.IsSkillComplete to see the round wait for an effect.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SkillTests
{
    const string Effects = Play.Control + "/EffectPanel/";

    /// <summary>A returning player's game with this ball in play; set changes the skill numbers before the game reads them.</summary>
    static GameControl2 Start(int theme, Action<SkillChance> set = null, int testUser = 0, int select = -1)
    {
        // SelectTheme defaults to the ball in play unless select names another one, as the trial
        // test does.
        TestGame.Launch(new { NewPlayer = 1, IsTestUser = testUser, GameNumber = 5, isUpdate = 1, lastThemeIndex = theme, SelectTheme = select < 0 ? theme : select });
        set?.Invoke(SkillChance.Instance);
        TestGame.Click("Canvas/MainMenuView(Clone)/Content/Play");
        Host.Wait(1);
        return Play.Game;
    }

    /// <summary>Shoots, gives every brick 20 hp, and returns them with their hp before the hit.</summary>
    static Dictionary<Box2, int> ShootAtFullBricks(GameControl2 game)
    {
        Play.Shoot();
        // hp is set after the shot, so every snapshot value is 20.
        foreach (var b in game.boxes) b.SetHP(20, game.passRow);
        return game.boxes.ToDictionary(b => b, b => b.hp);
    }

    /// <summary>Every brick lost what damage names for it (the struck one also the ball's 1).</summary>
    static bool Lost(Dictionary<Box2, int> before, Box2 struck, Func<Box2, int> damage) =>
        before.All(kv => kv.Key.hp == Math.Max(0, kv.Value - damage(kv.Key) - (kv.Key == struck ? 1 : 0)));

    /// <summary>
    /// Picks the first brick with another brick directly left or right of it in the same row.
    /// </summary>
    static Box2 WithNeighbour(GameControl2 game) =>
        game.boxes.First(b => game.boxes.Any(o => o.Y == b.Y && Math.Abs(o.X - b.X) == 1));

    [Fact]
    public void TheBounceBallComesBackUpOnce()
    {
        var game = Start(1);
        Play.Shoot();
        var ball = (BounceBall)game.balls[0];
        // A downward velocity (3, -10). The first bottom trigger mirrors it to (3, 10), shows the
        // skill sprite, and readies no ball.
        ball.rb2D.velocity = new Vector2(3, -10);
        Host.Step(1);
        var bottom = TestGame.Find(Play.Control + "/ballBottom");
        Host.Trigger(bottom, ball.gameObject);
        Assert.Equal(new Vector2(3, 10), ball.rb2D.velocity);
        Assert.Equal("ball02_skill", ball.ballImage.sprite.name);
        Assert.Empty(game.readyBalls);
        // The second trigger ends the flight: the round moves to 2 and the sprite reverts.
        Host.Trigger(bottom, ball.gameObject);
        Host.Wait(1);
        Assert.Equal(2, game.passRow);
        Assert.Equal("ball02", ball.ballImage.sprite.name);
    }

    [Fact]
    public void TheLaserClearsARowOrColumnWithChanceAndDamageGrowingByRounds()
    {
        // No chance before round 2, then certain; the damage is the round number.
        var game = Start(2, s => { s.laserCoefficient = 0; s.laserAddChance = 1; s.laserMaxChance = 1; s.laserChangeEachRound = 2; s.laserDamage = 1; s.laserDefaultDamageChance = 0; });
        for (int round = 1; round <= 3; round++)
        {
            var before = ShootAtFullBricks(game);
            var box = game.boxes[0];
            Play.Hit(game.balls[0], box);
            // Round 1 deals 0. Rounds 2 and 3 deal damage equal to the round number.
            int d = round == 1 ? 0 : round;
            // The laser may clear either the struck brick's row or its column, so either pattern
            // passes.
            Assert.True(Lost(before, box, b => b.Y == box.Y ? d : 0) || Lost(before, box, b => b.X == box.X ? d : 0), "round " + round);
            // A ClearRow or ClearColumn effect exists exactly when damage was dealt.
            Assert.Equal(round > 1, Host.Find(Play.Control + "/EffectsParent/ClearRow(Clone)") != null || Host.Find(Play.Control + "/EffectsParent/ClearColumn(Clone)") != null);
            Play.ReturnAll();
        }
    }

    [Fact]
    public void LightningRunsOnThroughTheBricksBehindTheStruckOne()
    {
        // Lightning deals 3.
        var game = Start(3, s => { s.lightingCoefficient = 0.01f; s.lightingDamage = 3; });
        var before = ShootAtFullBricks(game);
        // Needs a brick with another brick at a higher X in its row, for the bolt to reach.
        var box = game.boxes.First(b => game.boxes.Any(o => o.Y == b.Y && o.X > b.X));
        var ball = game.balls[0];
        // From the right: the bolt goes on leftwards, to higher X in the row.
        ball.transform.position = box.transform.position + Vector3.right;
        Play.Hit(ball, box);
        // Each brick past the struck one loses 3, and the struck brick only the ball's 1.
        Assert.True(Lost(before, box, b => b.Y == box.Y && b.X > box.X ? 3 : 0));
    }

    [Fact]
    public void ADragonBurnsTheBrickOfItsThirdHitOnce()
    {
        var game = Start(4, s => { s.dragonBallCount = 1; s.dragonMaxChance = 1; s.dragonDefaultDamageChance = 1; });
        var ball = (DragonBall)game.balls[0];
        Assert.True(ball.IsDragon);
        Assert.Equal("ball05_skill", ball.ballImage.sprite.name);
        var before = ShootAtFullBricks(game);
        var box = game.boxes[0];
        // Four hits: 4 from the ball plus one burn of 2 on the third, so 20 - 4 - 2 = 14. No other
        // brick is touched.
        for (int i = 0; i < 4; i++) Play.Hit(ball, box);
        Assert.Equal(20 - 4 - 2, box.hp);
        Assert.All(before.Keys.Where(b => b != box), b => Assert.Equal(20, b.hp));
    }

    [Fact]
    public void TheRainbowHitsBesideTheBrickAndTheRoundWaitsForIt()
    {
        var game = Start(5, s => s.rainbowCoefficient = 0.01f);
        var before = ShootAtFullBricks(game);
        var box = WithNeighbour(game);
        Play.Hit(game.balls[0], box);
        var effect = TestGame.Find(Effects + "RainbowEffect(Clone)");
        // From below: the rainbow goes down and to one side; a flipped effect goes right (lower X).
        int side = effect.transform.localScale.x < 0 ? -1 : 1;
        // Only the neighbour at X + side loses 1, besides the ball's 1 on the struck brick.
        Assert.True(Lost(before, box, b => b.Y == box.Y && b.X == box.X + side ? 1 : 0));
        // Half a second after all balls return, the round has not ended because the rainbow is
        // still running. It ends after another 0.6 s.
        Play.ReturnAll(0.5f);
        Assert.Equal(1, game.passRow);
        Host.Wait(0.6f);
        Assert.False(effect.activeSelf);
        Assert.Equal(2, game.passRow);
    }

    [Fact]
    public void NinjaDartsHitTheFourNeighbours()
    {
        var game = Start(6, s => { s.ninjaCoefficient = 0.01f; s.ninjaMinDamage = 2; s.ninjaDefaultMaxDamage = 2; });
        Play.Round();
        var before = ShootAtFullBricks(game);
        var box = WithNeighbour(game);
        Play.Hit(game.balls[0], box);
        // The four bricks at distance 1 across or up and down each lose 2.
        Assert.True(Lost(before, box, b => Math.Abs(b.X - box.X) + Math.Abs(b.Y - box.Y) == 1 ? 2 : 0));
    }

    [Fact]
    public void LuckTurnsTheWeakestBrickOfTheNewRow()
    {
        var game = Start(7, s => s.luckChance = 1);
        // The new row is the one whose Y equals passRow. Ties for lowest hp go to the first such
        // brick.
        var row = game.boxes.Where(b => b.Y == game.passRow);
        var weakest = row.First(b => b.hp == row.Min(o => o.hp));
        var effect = TestGame.Find(Play.Control + "/boxContent/LuckEffect(Clone)");
        Assert.Equal(weakest.transform.localPosition, effect.transform.localPosition);
        // The luck effect sits on that brick and holds the round until it finishes.
        Assert.False(BallManager.IsSkillComplete());
        Host.Wait(0.5f);
        Assert.False(weakest.gameObject.activeSelf);
        Host.Wait(0.5f);
        // After a second the brick is replaced by a non-ball prop at the same X in that row.
        Assert.Contains(game.props, p => p.X == weakest.X && p.Y == game.passRow && p.propType != Prop.PropType.Ball);
        Assert.True(BallManager.IsSkillComplete());
    }

    [Fact]
    public void TheMeteorFallsOnTheBrickAndHurtsItAndTheEightAround()
    {
        var game = Start(8, s => s.meteorCoefficient = 0.01f);
        Play.Round();
        var before = ShootAtFullBricks(game);
        var box = WithNeighbour(game);
        Play.Hit(game.balls[0], box);
        var meteor = TestGame.Find(Effects + "MeteorEffect(Clone)");
        // Right after the hit only the ball's 1 has landed, and the meteor is still pending.
        Assert.True(Lost(before, box, b => 0));
        Assert.False(BallManager.IsSkillComplete());
        // When the meteor lands, the struck brick loses 3 more (4 in all) and each of the eight
        // bricks around it loses 1.
        Host.Collide(meteor, box.gameObject);
        Host.Step(1);
        Assert.True(Lost(before, box, b => b == box ? 3 : Math.Abs(b.X - box.X) <= 1 && Math.Abs(b.Y - box.Y) <= 1 ? 1 : 0));
        Assert.True(TestGame.Active(Effects + "HolaEffect(Clone)"));
        // After a second the meteor and its Hola effect are gone and the skill is complete.
        Host.Wait(1);
        Assert.False(meteor.activeSelf);
        Assert.False(TestGame.Active(Effects + "HolaEffect(Clone)"));
        Assert.True(BallManager.IsSkillComplete());
    }

    [Fact]
    public void AnExpiredTrialBallIsSwappedBackAtTheRoundsEnd()
    {
        // A test user whose last theme is the laser but whose selected theme is 0. The game still
        // starts with a LaserBall.
        var game = Start(2, testUser: 1, select: 0);
        Assert.IsType<LaserBall>(game.balls[0]);
        // At the round's end the trial is treated as expired: one NormalBall, NormalSkill, theme
        // 0, a toast, and round 2.
        Play.Round();
        Assert.IsType<NormalBall>(Assert.Single(game.balls));
        Assert.IsType<NormalSkill>(BallManager.currentSkill);
        Assert.Equal(0, GameData.lastThemeIndex);
        Assert.False(SkillBallCtrl.Instance.ballInfoList[2].CanUse);
        Assert.Equal("Laser Ball has expired", TestGame.Text("Canvas/GameView2(Clone)/ExpredToast(Clone)/Text"));
        Assert.Equal(2, game.passRow);
    }
}
