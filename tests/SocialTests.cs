/*
 * Checks social features: invite and share need a signed-in user, a game over logs its round and
 * time, and SocialUtil calls answer false when login fails. GameOver plays seven rounds from a
 * fresh start, ending the game on the settlement screen.
 */
using System.Linq;
using Facebook.Unity;
using UnityEngine;
using Xunit;

public class SocialTests
{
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
        Assert.False(TestGame.Logged("GameEndInviteSuccess"));

        // Signs a test user in, so the same invite click now logs success.
        FB.SignInForTest("Ann", "file:///ann.png", "Bob");
        TestGame.Click("Canvas/GameSettlementView2(Clone)/Invite");
        Assert.True(TestGame.Logged("GameEndInviteSuccess"));

        TestGame.Click("Canvas/GameSettlementView2(Clone)/Home");
        Host.Wait(1);
        TestGame.Click("Canvas/MainMenuView(Clone)/Content/Share");
        Assert.True(TestGame.Logged("ShareClick"));
        Assert.True(TestGame.Logged("home_share_click"));
    }

    [Fact]
    public void AGameOverSendsItsRoundAndTime()
    {
        GameOver();
        TestGame.Click("Canvas/GameSettlementView2(Clone)/Home");
        // Seven rounds from round 1 end on round 8, the value logged.
        Assert.True(TestGame.Logged("GameOver value=8"));
        Assert.True(TestGame.Logged("GameTime"));
    }

    [Fact]
    public void AFailedLoginAnswersEveryCallThatWaitsOnIt()
    {
        TestGame.Launch(Play.Returning);
        var answers = new System.Collections.Generic.List<string>();
        SocialUtil.UpdateScore("Best", 5, ok => answers.Add("update " + ok));
        SocialUtil.UpdateScore(5, ok => answers.Add("update " + ok));
        SocialUtil.GetSelfScore("Best", (ok, score) => answers.Add("score " + ok));
        SocialUtil.GetSelfScore((ok, score) => answers.Add("score " + ok));
        SocialUtil.Invite(ok => answers.Add("invite " + ok));
        // Each callback runs in call order, and each answers false.
        Assert.Equal(new[] { "update False", "update False", "score False", "score False", "invite False" }, answers);
    }
}
