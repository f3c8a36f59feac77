/*
 * Drives the game through the TestGame and Host helpers to check the medal screen and the rating
 * prompt. Saved values passed to Launch fill the medal rows, whose target text and progress fill
 * are read once the rows have slid in. The rating prompt appears on a scheduled opening, and its
 * stars set the tips and the star sprites. Each answer, given in the prompt or in the feedback
 * dialog it opens, changes CanShowScoreGuide and NextOpenGameNum. OpenMedals must run before any
 * row path is read.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MedalAndRatingTests
{
    const string Rows = "Canvas/RankView(Clone)/Content/";
    const string Score = "Canvas/MainMenuView(Clone)/ScoreDialog(Clone)";
    const string Feedback = "Canvas/MainMenuView(Clone)/FeedbackDialog(Clone)";
    /// <summary>
    /// The first test indexes its expected texts and fills by the same positions, so this order
    /// matters.
    /// </summary>
    static readonly string[] RowNames = { "Score", "Combo", "Skins", "Rounds", "Revives", "CoinsSpent", "Triangles", "CoinsGained", "Shares", "Purchase" };

    static void OpenMedals()
    {
        // Steps one frame at a time until RankView exists, so the waits that follow count from the
        // moment the view is present.
        TestGame.Click("Canvas/MainMenuView(Clone)/Content/Medals");
        while (Host.Find("Canvas/RankView(Clone)") == null) Host.Step(1);
    }

    /// <summary>
    /// Gives null when no override sprite is set, through the ?. operator; the feedback test relies
    /// on this.
    /// </summary>
    static string SpriteAt(string path) => TestGame.Find(path).GetComponent<Image>().overrideSprite?.name;

    [Fact]
    public void MedalRowsShowTargetsAndProgressFromSavedValues()
    {
        TestGame.Launch(new { MaxScore = 500, BBTMaxCombo = 1000, ThemeList = 7, BBTMaxRound = 25, ReviveCount = 5, SpendCoins = 250,
            KillTriangles = 10, GainCoins = 1000, Coin = 40, ShareCount = 1, PurchaseAmount = 4.995f });
        OpenMedals();
        Host.Wait(1.5f);
        string[] nums = { "1000", "2000", "5", "100", "10", "1000", "100", "2000", "5", "$9.99" };
        // Each fill is saved value over target. For example, Score 500 of 1000 gives 0.5, Rounds
        // 25 of 100 gives 0.25, Triangles 10 of 100 gives 0.1 and Purchase 4.995 of 9.99 gives
        // 0.5.
        float[] fills = { 0.5f, 0.5f, 0.6f, 0.25f, 0.5f, 0.25f, 0.1f, 0.5f, 0.2f, 0.5f };
        for (int i = 0; i < RowNames.Length; i++)
        {
            Assert.Equal(nums[i], TestGame.Text(Rows + RowNames[i] + "/Num"));
            Assert.Equal(fills[i], TestGame.Find(Rows + RowNames[i] + "/Progress").GetComponent<Image>().fillAmount, 3);
        }
    }

    [Fact]
    public void RowsSlideInOneByOneAndBackReturnsHome()
    {
        TestGame.Launch();
        OpenMedals();
        Host.Wait(0.1f);
        // Rows are staggered, and at 0.1 s none is shown yet.
        Assert.All(RowNames, r => Assert.False(TestGame.Active(Rows + r)));
        Host.Wait(0.2f);
        // By 0.3 s the first row is shown and still sliding in from the right, while the fourth
        // has not started.
        Assert.True(TestGame.Active(Rows + "Score"));
        Assert.InRange(Host.Find(Rows + "Score").transform.position.x, -0.1f, 7.4f);
        Assert.False(TestGame.Active(Rows + "Rounds"));
        Host.Wait(1);
        // After 1.3 s every row has settled at x 0.
        Assert.All(RowNames, r => Assert.Equal(0, Host.Find(Rows + r).transform.position.x, 4));
        Assert.Equal(new Vector2(100, 1250), TestGame.Find("Canvas/RankView(Clone)/Left").GetComponent<RectTransform>().sizeDelta);
        TestGame.Click("Canvas/RankView(Clone)/Back");
        Host.Wait(1);
        Assert.Null(Host.Find("Canvas/RankView(Clone)"));
        Assert.IsType<MainMenuView>(MyCanvas.Main.CurrentView);
    }

    [Fact]
    public void RatingPromptComesOnTheThirdOpeningAndItsStarsSetTheTips()
    {
        TestGame.Launch();
        Assert.Null(Host.Find(Score));
        TestGame.Relaunch();
        Assert.Null(Host.Find(Score));
        TestGame.Relaunch();
        // Each Relaunch counts one opening, and only the third shows the prompt and logs the
        // count.
        Assert.Equal(3, ScoreGuideUtils.OpenGametimes);
        Assert.True(TestGame.Logged("ShowGuide value=3"));
        Assert.Equal("Do you like the game?", TestGame.Text(Score + "/Tips"));
        // Confirm stays disabled until a star is picked.
        Assert.False(TestGame.Find(Score + "/Confirm").GetComponent<Button>().interactable);
        TestGame.Click(Score + "/Star3");
        Assert.Equal("It's OK", TestGame.Text(Score + "/Tips"));
        Assert.True(TestGame.Find(Score + "/Confirm").GetComponent<Button>().interactable);
        // Picking the third star presses stars one to three and leaves four and five unpressed.
        Assert.Equal(new[] { "feedback_press", "feedback_press", "feedback_press", "feedback_unpress", "feedback_unpress" },
            Enumerable.Range(1, 5).Select(i => SpriteAt(Score + "/Star" + i)));
    }

    /// <summary>
    /// At the third opening a two-star Confirm stops the prompt, a four-star Confirm, Close or
    /// Later moves it five openings on to 8, and Rate leaves it showable at 3. At the eighth
    /// opening every answer but Later stops it, and Later moves it to 13.
    /// </summary>
    [Theory]
    [InlineData(3, "Star2 Confirm", false, 3)]
    [InlineData(3, "Star4 Confirm", true, 8)]
    [InlineData(3, "Close", true, 8)]
    [InlineData(3, "Star5 Later", true, 8)]
    [InlineData(3, "Star5 Rate", true, 3)]
    [InlineData(8, "Star3 Confirm", false, 8)]
    [InlineData(8, "Close", false, 8)]
    [InlineData(8, "Star5 Rate", false, 8)]
    [InlineData(8, "Star5 Later", true, 13)]
    public void EachAnswerMovesOrStopsTheSchedule(int opening, string clicks, bool canShow, int next)
    {
        // The saved count is one opening short of the scheduled one, so this launch itself reaches
        // NextOpenGameNum and shows the prompt.
        TestGame.Launch(new { OpenGametimes = opening - 1, NextOpenGameNum = opening });
        // Later and Rate exist only in the feedback dialog that a star or Confirm opens, so each
        // name is looked for in the score dialog first and otherwise in the feedback dialog.
        foreach (var c in clicks.Split(' ')) TestGame.Click((Host.Find(Score + "/" + c) != null ? Score : Feedback) + "/" + c);
        Assert.Null(Host.Find(Score));
        Assert.Equal(canShow, ScoreGuideUtils.CanShowScoreGuide);
        Assert.Equal(next, ScoreGuideUtils.NextOpenGameNum);
        // The GP5Star log appears only for answers that end with Rate.
        Assert.Equal(clicks.EndsWith("Rate"), TestGame.Logged("GP5Star"));
    }

    [Fact]
    public void FeedbackDialogTextsFollowTheScore()
    {
        // Two saved openings make this launch the third, which shows the prompt.
        TestGame.Launch(new { OpenGametimes = 2 });
        TestGame.Click(Score + "/Star1");
        TestGame.Click(Score + "/Confirm");
        Assert.Equal("Sorry to hear that", TestGame.Text(Feedback + "/Title"));
        Assert.Equal("Tell us what we can do better.", TestGame.Text(Feedback + "/Content"));
        Assert.Equal("Feedback", TestGame.Text(Feedback + "/Rate/Text"));
        Assert.Equal("less_rating_bg", SpriteAt(Feedback + "/TitleImage"));

        TestGame.Launch(new { OpenGametimes = 2 });
        // Five stars open the feedback dialog at once, without Confirm, with the high-score texts
        // and no title image override.
        TestGame.Click(Score + "/Star5");
        Assert.Equal("Thank you!", TestGame.Text(Feedback + "/Title"));
        Assert.Equal("Would you rate us on the store?", TestGame.Text(Feedback + "/Content"));
        Assert.Equal("Rate", TestGame.Text(Feedback + "/Rate/Text"));
        Assert.Null(SpriteAt(Feedback + "/TitleImage"));
    }
}
