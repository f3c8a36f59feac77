/*
 * Drives the in-game controls by clicking objects at their hierarchy paths: pause with its sound,
 * resume, replay and back-to-title buttons, the Escape key, speed-up, drop-all and the coin-bought
 * aim line. After each action the tests read Time.timeScale, saved PlayerPrefs, the round number
 * and which views exist, and every test begins with Play.Start.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ControlTests
{
    const string View = "Canvas/GameView2(Clone)/";

    [Fact]
    public void PauseFreezesTimeAndResumeRestartsIt()
    {
        Play.Start();
        TestGame.Click(View + "Pause");
        Assert.Equal(0, Time.timeScale);
        Assert.Equal("sound_yes", TestGame.Find("Canvas/GamePauseView2(Clone)/Sound").GetComponent<Image>().sprite.name);
        TestGame.Click("Canvas/GamePauseView2(Clone)/Sound");
        Assert.False(SoundManager.SoundState);
        Assert.Equal(0, PlayerPrefs.GetInt("SoundState"));
        Assert.Equal("sound_no", TestGame.Find("Canvas/GamePauseView2(Clone)/Sound").GetComponent<Image>().sprite.name);
        TestGame.Click("Canvas/GamePauseView2(Clone)/Resume");
        Assert.Null(Host.Find("Canvas/GamePauseView2(Clone)"));
        Assert.Equal(1, Time.timeScale);

        // Escape toggles the pause view: one press and a frame open it, a second press and frame
        // close it and bring time scale back to 1.
        Host.PressKey(KeyCode.Escape);
        Host.Step(1);
        Assert.True(TestGame.Active("Canvas/GamePauseView2(Clone)"));
        Host.PressKey(KeyCode.Escape);
        Host.Step(1);
        Assert.Null(Host.Find("Canvas/GamePauseView2(Clone)"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void ReplayFromPauseStartsAgainFromRoundOne()
    {
        Play.Start();
        Play.Round();
        Play.Round();
        // Start puts the board on row 1 and each Round adds one, so two rounds give 3.
        Assert.Equal(3, Play.Game.passRow);
        TestGame.Click(View + "Pause");
        TestGame.Click("Canvas/GamePauseView2(Clone)/Replay");
        Host.Wait(1.5f);
        Assert.Null(Host.Find("Canvas/GamePauseView2(Clone)"));
        Assert.Equal(1, Play.Game.passRow);
        Assert.All(Play.Game.boxes, b => Assert.Equal(1, b.Y));
        Assert.Contains("\"PassRow\":1", PlayerPrefs.GetString("GameInfo"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void BackToTitleReachesTheHomeScreen()
    {
        Play.Start();
        TestGame.Click(View + "Pause");
        TestGame.Click("Canvas/GamePauseView2(Clone)/BackToTitle");
        Host.Wait(1);
        Assert.Null(Host.Find("Canvas/GameView2(Clone)"));
        Assert.IsType<MainMenuView>(MyCanvas.Main.CurrentView);
        Assert.True(TestGame.Active("Canvas/MainMenuView(Clone)/Content/Play"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void SpeedUpWorksOnlyDuringAVolley()
    {
        Play.Start();
        Assert.False(TestGame.Find(View + "Accelerate").GetComponent<Button>().enabled);
        Play.Shoot();
        TestGame.Click(View + "Accelerate");
        // A click mid-volley doubles time scale to 2 and disables the button; ReturnAll then
        // brings it back to 1.
        Assert.Equal(2, Time.timeScale);
        Assert.False(TestGame.Find(View + "Accelerate").GetComponent<Button>().enabled);
        Play.ReturnAll();
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void DropAllGoesThroughDownViewTheFirstTimeOnly()
    {
        Play.Start();
        Play.Shoot();
        // The first Down click pauses at time scale 0 behind DownView; dismissing it resumes and
        // saves 1 under the key Dowm, after which the second volley skips the view.
        TestGame.Click(View + "Down");
        Assert.Equal(0, Time.timeScale);
        TestGame.Click("Canvas/DownView(Clone)");
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(1, PlayerPrefs.GetInt("Dowm"));
        Host.Wait(1);
        Assert.Equal(2, Play.Game.passRow);
        // Assert.Equal on Vector2 goes through its IEquatable Equals, which compares x and y
        // exactly, unlike the tolerant == operator; the cast drops z.
        Assert.Equal(Play.Game.shotPosition, (Vector2)Play.Game.balls[0].transform.localPosition);

        Play.Shoot();
        TestGame.Click(View + "Down");
        Assert.Null(Host.Find("Canvas/DownView(Clone)"));
        Host.Wait(1);
        Assert.Equal(3, Play.Game.passRow);
    }

    [Fact]
    public void TheAimLineIsBoughtWithCoins()
    {
        Play.Start(new { NewPlayer = 1, IsTestUser = 0, GameNumber = 5, isUpdate = 1, Line = 1, Coin = 60 });
        Assert.True(TestGame.Active(View + "LineButton"));
        TestGame.Click(View + "LineButton");
        Assert.Equal("100 coins to purchase \n a laser sight for 2 hrs.", TestGame.Text("Canvas/PurchaseView(Clone)/Desc"));
        TestGame.Click("Canvas/PurchaseView(Clone)/Confirm");
        // The line costs 100 and 60 coins are held, so 100 - 60 = 40 are asked for and the balance
        // stays 60.
        Assert.Equal("Need 40 more coins.", TestGame.Text("Canvas/PurchaseView(Clone)/Need/Text"));
        Assert.Equal(60, GameData.Coin);
        TestGame.Click("Canvas/PurchaseView(Clone)/Need/Ok");
        Assert.Null(Host.Find("Canvas/PurchaseView(Clone)"));

        GameData.ChangeCoin(100);
        TestGame.Click(View + "LineButton");
        TestGame.Click("Canvas/PurchaseView(Clone)/Confirm");
        // After the gift of 100 the balance is 160, and buying the line leaves 160 - 100 = 60.
        Assert.Equal(60, GameData.Coin);
        Assert.InRange(TimeUtils.GetCurrentSecond() - GameData.PurchaseTime, 0, 2);
        Assert.True(TestGame.Active(View + "LineButton/Time"));
        Assert.False(TestGame.Find(View + "LineButton").GetComponent<Button>().enabled);
        Host.Wait(1.1f);
        // Two hours reads 02:00:00; about 1.1 s later the countdown shows roughly 01:59:58, and
        // the prefix 01:59:5 accepts any second from 50 to 59.
        Assert.StartsWith("01:59:5", TestGame.Text(View + "LineButton/Time"));
    }
}
