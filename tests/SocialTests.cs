using System.IO;
using System.Linq;
using Facebook.Unity;
using PlayFab;
using UnityEngine;
using Xunit;

public class SocialTests
{
    static bool Logged(string name) => FB.LoggedEvents.Any(e => e.Name == name);

    static void GameOver()
    {
        Play.Start();
        for (int i = 0; i < 7; i++) Play.Round();
        Host.Wait(1);
        Assert.True(TestGame.Active("Canvas/GameSettlementView2(Clone)"));
    }

    [Fact]
    public void InviteAndShareNeedASignedInUser()
    {
        GameOver();
        TestGame.Click("Canvas/GameSettlementView2(Clone)/Invite");
        Assert.False(FB.IsLoggedIn);
        Assert.False(Logged("GameEndInviteSuccess"));

        FB.SignInForTest("Ann", "file:///ann.png", "Bob");
        TestGame.Click("Canvas/GameSettlementView2(Clone)/Invite");
        Assert.True(Logged("GameEndInviteSuccess"));

        TestGame.Click("Canvas/GameSettlementView2(Clone)/Home");
        Host.Wait(1);
        TestGame.Click("Canvas/MainMenuView(Clone)/Content/Share");
        Assert.Single(FB.SharedLinks);
        Assert.True(Logged("ShareClick"));
        Assert.True(Logged("home_share_click"));
    }

    [Fact]
    public void ScoresMakeTheRoundTripThroughTheServer()
    {
        TestGame.Launch();
        FB.SignInForTest("Ann", "file:///ann.png");
        bool loggedIn = false, updated = false;
        SocialUtil.LogIn(ok => loggedIn = ok);
        Assert.True(loggedIn);
        PlayFabClientAPI.AddPlayerForTest("Bob", "", SocialUtil.LEADERBOARD_NAME, 80);
        SocialUtil.UpdateScore(50, ok => updated = ok);
        Assert.True(updated);
        int self = -1;
        SocialUtil.GetSelfScore((ok, score) => self = score);
        Assert.Equal(50, self);
        SocialUtil.GetScores(board =>
        {
            Assert.Equal(new[] { 80, 50 }, board.Select(e => e.StatValue));
            Assert.Equal(new[] { 0, 1 }, board.Select(e => e.Position));
            Assert.Equal("Ann", board[1].DisplayName);
        });
    }

    [Fact]
    public void AGameOverSendsItsRoundAndTime()
    {
        GameOver();
        TestGame.Click("Canvas/GameSettlementView2(Clone)/Home");
        var over = FB.LoggedEvents.Single(e => e.Name == "GameOver");
        Assert.Equal(8, over.Value);
        Assert.True(Logged("GameTime"));
    }

    [Fact]
    public void WebImagesLoadOnceAndFailWithNull()
    {
        TestGame.Launch();
        string file = Path.Combine(Application.persistentDataPath, "avatar.png");
        File.WriteAllBytes(file, new Texture2D(8, 6).EncodeToPNG());
        Sprite first = null, second = null, missing = new Sprite();
        WebImageManager.Instance.LoadImage("file://" + file, s => first = s);
        Host.Step(2);
        Assert.Equal(8, first.rect.width);
        WebImageManager.Instance.LoadImage("file://" + file, s => second = s);
        Assert.Same(first, second);
        WebImageManager.Instance.LoadImage("file://" + file + ".missing", s => missing = s);
        Host.Step(2);
        Assert.Null(missing);
    }
}
