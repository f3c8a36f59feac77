using System.Linq;
using Facebook.Unity;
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
    public void AGameOverSendsItsRoundAndTime()
    {
        GameOver();
        TestGame.Click("Canvas/GameSettlementView2(Clone)/Home");
        var over = FB.LoggedEvents.Single(e => e.Name == "GameOver");
        Assert.Equal(8, over.Value);
        Assert.True(Logged("GameTime"));
    }
}
