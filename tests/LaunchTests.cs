/*
 * Launches the game to the home screen and checks what it shows and stores: coin and best-score
 * labels from saved prefs, the skill-ball and prop tables, the test-user switch, Escape quitting
 * and the failure toast when no video ad loads.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LaunchTests
{
    const string Home = "Canvas/MainMenuView(Clone)/Content/";

    [Fact]
    public void LaunchReachesTheHomeScreen()
    {
        TestGame.Launch(new { Coin = 1234, MaxScore = 56 });
        Assert.Equal("1234", TestGame.Text(Home + "Coin"));
        Assert.Equal("56", TestGame.Text(Home + "Best"));
        Assert.Null(Host.Find("Canvas/ProtectImage(Clone)"));
        Assert.Equal(9, SkillBallCtrl.Instance.ballInfoList.Count);
        Assert.Equal(6, SkillBallCtrl.Instance.propInfoList.Count);
        // Nine balls and six props load, and the ball list is also written to the BallInfo pref as
        // JSON.
        Assert.Equal("Laser Ball", SkillBallCtrl.Instance.ballInfoList[2].BallName);
        Assert.Contains("\"BallName\":\"Laser Ball\"", PlayerPrefs.GetString("BallInfo"));
        Host.ClickGui("B用户");
        Host.Step(1);
        // The GUI button labelled B用户 sets IsTestUser false and A用户 sets it true, each after one
        // frame.
        Assert.False(GameData.IsTestUser);
        Host.ClickGui("A用户");
        Host.Step(1);
        Assert.True(GameData.IsTestUser);
    }

    [Fact]
    public void EscapeOnTheHomeScreenQuits()
    {
        TestGame.Launch();
        Host.PressKey(KeyCode.Escape);
        Host.Step(1);
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void FreeCoinsWithoutAnAdShowTheFailureToast()
    {
        TestGame.Launch(new { Coin = 10 });
        TestGame.Click(Home + "Ad/Ok1");
        Assert.Equal("Failed to load video!", TestGame.Text("Canvas/ToastView(Clone)/Msg"));
        Assert.Equal(10, GameData.Coin);
        Host.Wait(2.1f);
        Assert.Null(Host.Find("Canvas/ToastView(Clone)"));
    }
}
