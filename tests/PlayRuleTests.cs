/*
 * Checks the play rules of GameControl2, BoxCtrl and PropCtrl one at a time. These cover how many
 * bricks a row gets, how doubles and triples are spread, when the lowest row warns and kills, how
 * positions map back to grid cells, when combo tags show, and how saved boards load. Play.Start
 * gives a fresh game, and private members are reached by reflection and driven directly.
 */
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayRuleTests
{
    [Fact]
    public void BoxSinPicksTheBandOfTheRoll()
    {
        // The last five arguments are band widths over rolls 0 to 100. With widths 10, 20, 45, 23
        // and 2, the bands end at 9, 29, 74, 97 and 99, and roll 100 falls past them all into 6.
        int[] expected = { 1, 1, 2, 2, 3, 3, 4, 4, 5, 5, 6 };
        int[] rolls = { 0, 9, 10, 29, 30, 74, 75, 97, 98, 99, 100 };
        for (int i = 0; i < rolls.Length; i++) Assert.Equal(expected[i], BoxCtrl.BoxSin(rolls[i], 10, 20, 45, 23, 2));
        // A first width of 0 sends roll 0 straight to band 2.
        Assert.Equal(2, BoxCtrl.BoxSin(0, 0, 20, 45, 23, 2));
    }

    [Fact]
    public void DoublesAndTriplesNeverExceedTheRow()
    {
        Play.Start();
        // DouTri is private, and its second and third parameters come back through the args array,
        // which is how the counts are read.
        var douTri = typeof(GameControl2).GetMethod("DouTri", BindingFlags.Instance | BindingFlags.NonPublic);
        foreach (bool ufo in new[] { false, true })
        {
            PropCtrl.idList.Clear();
            // Item id 4 is the case the second pass checks. It lifts the expected share of doubles
            // from 0.15 to 0.25 up to 0.2 to 0.3.
            if (ufo) PropCtrl.idList.Add(4);
            int doubles = 0, rows = 0;
            for (int sin = 1; sin <= 6; sin++)
                for (int n = 0; n < 300; n++)
                {
                    var args = new object[] { sin, 0, 0 };
                    douTri.Invoke(Play.Game, args);
                    // Doubles plus triples never exceed the bricks in the row.
                    Assert.InRange((int)args[1] + (int)args[2], 0, sin);
                    doubles += (int)args[1];
                    rows += sin;
                }
            Assert.InRange(doubles / (float)rows, ufo ? 0.2f : 0.15f, ufo ? 0.3f : 0.25f);
        }
    }

    [Fact]
    public void TheLowestRowSixRowsDownWarnsAndKills()
    {
        Play.Start();
        var game = Play.Game;
        // The Y of the first brick is taken as the lowest row.
        int lowest = game.boxes[0].Y;
        game.passRow = lowest + 5;
        Assert.False(game.IsDeath());
        // Six rows past the lowest, the game both warns and counts as dead, and IsDeath(true)
        // needs one row more.
        game.passRow = lowest + 6;
        Assert.True((bool)typeof(GameControl2).GetMethod("IsDying", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(game, null));
        Assert.True(game.IsDeath());
        Assert.False(game.IsDeath(true));
        game.passRow = lowest + 7;
        Assert.True(game.IsDeath(true));
    }

    [Fact]
    public void PositionsMapBackToRowAndColumn()
    {
        Play.Start();
        var game = Play.Game;
        game.passRow = 9;
        // 0.9: the column spacing that Start picks on a screen at most half as wide as it is tall.
        foreach (float rate in new[] { 1f, 0.9f })
        {
            // Set by reflection so that both spacings are tried. For each, Pos2Col and Pos2Row
            // must invert AddBox for every column 0 to 6 at row 9.
            typeof(GameControl2).GetField("widthRate", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, rate);
            for (int col = 0; col < 7; col++)
            {
                var box = game.AddBox(col, 5);
                Assert.Equal(col, GameControl2.Pos2Col(box.transform.localPosition));
                Assert.Equal(9, GameControl2.Pos2Row(box.transform.localPosition));
            }
        }
    }

    [Fact]
    public void CombosShowTagsByHitsPerBall()
    {
        Play.Start();
        var game = Play.Game;
        game.AddBall(game.shotPosition);
        var box = game.AddBox(3, 100);
        string Tag() => TestGame.Active("Canvas/GameView2(Clone)/EvaluateTag(Clone)") ? TestGame.Text("Canvas/GameView2(Clone)/EvaluateTag(Clone)/Text") : null;
        string[] tags = { "GOOD!", "GREAT!", "EXCELLENT!", "AMAZING!", "UNBELIEVABLE!" };
        // A tag shows every 8 hits, from GOOD! at 8 to UNBELIEVABLE! at 40. The hit after each
        // still shows the last tag, for example hit 17 shows GREAT!, while hit 1 shows none.
        for (int hit = 1; hit <= 40; hit++)
        {
            Play.Hit(game.balls[0], box);
            if (hit % 8 == 0) Assert.Equal(tags[hit / 8 - 1], Tag());
            else if (hit % 8 == 1) Assert.True(hit == 1 ? Tag() == null : Tag() == tags[hit / 8 - 1]);
        }
        Assert.Equal("40", TestGame.Text("Canvas/GameView2(Clone)/ComboTag(Clone)/Text"));
        // The static Combo only takes the count when the round ends, and at that point the game's
        // own combo resets to 0.
        Assert.Equal(0, GameControl2.Combo);
        Play.Shoot();
        Play.ReturnAll();
        Assert.Equal(40, GameControl2.Combo);
        Assert.Equal(0, game.combo);
    }

    [Fact]
    public void TheLegacyTextSaveLoadsOnceAndTurnsIntoJson()
    {
        string dir = TestGame.NewData(new { NewPlayer = 1, IsTestUser = 0, GameNumber = 5 });
        File.WriteAllText(Path.Combine(dir, "GameProgress"), "4\n120|-423.9\n3\nFalse\n77\n");
        File.WriteAllText(Path.Combine(dir, "GameProgressBox"), "2|1|2|2|Box2|#FF8000\n4|5|4|3|Box3-1|#00FF00\n");
        File.WriteAllText(Path.Combine(dir, "GameProgressProp"), "4|3|0\n");
        TestGame.Relaunch();
        TestGame.Click("Canvas/MainMenuView(Clone)/Content/Play");
        Host.Wait(1);
        var game = Play.Game;
        Assert.Equal(4, game.passRow);
        Assert.Equal(77, game.Score);
        Assert.Equal(3, game.balls.Count);
        Assert.Equal(2, game.boxes.Count);
        Assert.Equal(new Color(1, 128 / 255f, 0), game.boxes[0].transform.GetChild(0).GetComponent<Image>().color);
        Assert.Equal(3, game.boxes[1].hp);
        Assert.Single(game.props);
        // isUpdate becomes 1 once the text save is imported.
        Assert.Equal(1, PlayerPrefs.GetInt("isUpdate"));

        game.passRow = 6;
        GameData.SaveGameProgress();
        // From then on, saves go to the GameInfo JSON while the text file keeps its old content,
        // so the next launch loads 6 from the JSON, not 4.
        Assert.Contains("\"PassRow\":6", PlayerPrefs.GetString("GameInfo"));
        Assert.StartsWith("4\n120|", File.ReadAllText(Path.Combine(dir, "GameProgress")));
        TestGame.Relaunch();
        TestGame.Click("Canvas/MainMenuView(Clone)/Content/Play");
        Host.Wait(1);
        Assert.Equal(6, Play.Game.passRow);
    }

    [Fact]
    public void ATestUserResumesTheSavedRoundAndScore()
    {
        string saved = Play.SavedBoard(8, true);
        // The same board is tried with and without the PropIdList key and with GameNumber 3 and 5,
        // and each must resume round 8 with score 25.
        foreach (string board in new[] { saved, saved.Replace(",\"PropIdList\":[]", "") })
            foreach (int gameNumber in new[] { 3, 5 })
            {
                Play.Start(new { NewPlayer = 1, IsTestUser = 1, GameNumber = gameNumber, isUpdate = 1, GameInfo = board });
                Assert.Equal(8, Play.Game.passRow);
                Assert.Equal(25, Play.Game.Score);
            }
    }
}
