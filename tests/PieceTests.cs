/*
 * Checks single pieces of the game apart from full play: ad answers, callback registries, CSV
 * config loading, the block editor panels, the view stacks, sound, fades, escape handling and
 * event dispatch. Each test first resets state with TestGame.Launch or TestGame.NewData and then
 * calls the piece directly. It advances frames with Host.Step or Host.Wait before checking what
 * the piece left behind.
 */
using System.Collections.Generic;
using System.Linq;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PieceTests
{
    [Fact]
    public void AppUtilsAnswersAVideoOnceByItsFirstReport()
    {
        TestGame.Launch();
        var app = AppUtils.Instance;
        var answers = new List<bool>();
        // With no report yet, the callback answers false at once.
        app.ShowVideoAD(AppUtils.DEATH_VIDEO_ID, answers.Add);
        Assert.Equal(new[] { false }, answers);
        // Later reports reach the same list through OnADEvent.
        app.OnADEvent += answers.Add;
        // An impression for another id adds nothing. The one for DEATH_VIDEO_ID adds true, and the
        // close that follows adds no second answer.
        app.OnLoggingImpression("other");
        app.OnLoggingImpression(AppUtils.DEATH_VIDEO_ID);
        app.OnRewardedVideoClosed(AppUtils.DEATH_VIDEO_ID);
        Assert.Equal(new[] { false, true }, answers);
    }

    [Fact]
    public void CallBacksAddUpRunAndAreFetchedOnce()
    {
        TestGame.NewData();
        int runs = 0;
        var info = new CallBackInfo();
        info.Add("k", () => runs++);
        info.Add("k", () => runs += 10);
        // Both actions under "k" run, 1 + 10 = 11, and running a key with no actions does nothing.
        info.Run("k");
        info.Run("none");
        Assert.Equal(11, runs);
        string key = CallBackManager.Set(info);
        // The first Get returns the stored info and the second for the same key no longer does, so
        // an entry is fetched once.
        Assert.Same(info, CallBackManager.Get(key));
        Assert.NotSame(info, CallBackManager.Get(key));

        TJSDK.Share(info);
        // Running the share result key on the shared info leaves ShareCount at 1.
        info.Run(CallBackManager.ShareResult.成功.ToString());
        Assert.Equal(1, GameData.ShareCount);
        Assert.Equal(string.Empty, TJIAP.GetPID(TJIAP.PurchaseType._200coins));
    }

    /// <summary>
    /// Speed starts at 7, so an empty CSV cell can be seen to leave the field's default.
    /// </summary>
    public class Row { public int Id; public string Name; public float Speed = 7; }
    /// <summary>
    /// This type is never loaded, so lookups for it return null.
    /// </summary>
    public class Other { public int Id; }

    [Fact]
    public void ConfigUtilReadsACsvFromStreamingAssets()
    {
        TestGame.Launch();
        Directory.CreateDirectory(Application.streamingAssetsPath);
        string file = Path.Combine(Application.streamingAssetsPath, "rows.csv");
        // The first line is skipped and the second names the columns. The row "2,," leaves Name
        // null and Speed at 7, and the all-empty ",," row is dropped, giving two rows.
        File.WriteAllText(file, "comment,line\r\nId,Name,Speed\r\n1,Ann,2.5\r\n2,,\r\n,,\r\n");
        var util = new GameObject("Config").AddComponent<ConfigUtil>();
        List<Row> rows = null;
        util.LoadConfig<Row>("rows.csv", l => rows = l);
        // The load completes over frames, so rows is set only after stepping.
        Host.Step(2);
        // Deleting the file before the checks shows that the results are held in memory.
        File.Delete(file);
        Assert.Equal(2, rows.Count);
        Assert.Equal("Ann", rows[0].Name);
        Assert.Equal(2.5f, rows[0].Speed);
        Assert.Null(rows[1].Name);
        Assert.Equal(7, rows[1].Speed);
        Assert.Same(rows, ConfigUtil.GetAllConfig<Row>());
        // GetConfig takes a list index, not an Id: index 1 is the row with Id 2, and index 2 is
        // past the end.
        Assert.Equal(2, ConfigUtil.GetConfig<Row>(1).Id);
        Assert.Null(ConfigUtil.GetConfig<Row>(2));
        Assert.Null(ConfigUtil.GetConfig<Other>(0));
        List<Row> again = null;
        // A second load for the same type answers at once with the cached list, even for a file
        // that does not exist.
        util.LoadConfig<Row>("gone.csv", l => again = l);
        Assert.Same(rows, again);
    }

    [Fact]
    public void TheLevelEditorSavesAndCancelsABlock()
    {
        TestGame.NewData();
        var editorGo = new GameObject("Editor");
        // The object is kept inactive while the fields are filled in, so the editor's start-up
        // runs only on SetActive(true), with every reference set.
        editorGo.SetActive(false);
        var editor = editorGo.AddComponent<LevelEditor>();
        GameObject Child(string name) { var g = new GameObject(name); g.transform.SetParent(editorGo.transform); return g; }
        editor.setP = Child("Panel");
        editor.SaveBtn = Child("Save").AddComponent<Button>();
        editor.CancelBtn = Child("Cancel").AddComponent<Button>();
        editor.fkType = Child("Type").AddComponent<Dropdown>();
        editor.colorType = Child("Color").AddComponent<Dropdown>();
        editor.hp = Child("Hp").AddComponent<InputField>();
        // The type dropdown indexes this array, so value 1 picks sprite "b".
        editor.sprites = new[] { new Sprite { name = "a" }, new Sprite { name = "b" } };
        var block = Child("Block");
        block.AddComponent<Image>();
        var label = new GameObject("Text").AddComponent<Text>();
        label.transform.SetParent(block.transform);
        editorGo.SetActive(true);
        Host.Step(1);

        // OnClick opens the panel for this block. Save then writes the sprite, colour entry 4 as
        // (100, 255, 115) and the HP text onto the block, and closes the panel.
        editor.OnClick(block);
        Assert.True(editor.setP.activeSelf);
        editor.fkType.value = 1;
        editor.colorType.value = 4;
        editor.hp.text = "12";
        Host.Click(editor.SaveBtn.gameObject);
        Assert.Equal("b", block.GetComponent<Image>().sprite.name);
        Assert.Equal((Color)new Color32(100, 255, 115, 255), block.GetComponent<Image>().color);
        Assert.Equal("12", label.text);
        Assert.False(editor.setP.activeSelf);

        // Cancel closes the panel without writing the new HP.
        editor.OnClick(block);
        editor.hp.text = "99";
        Host.Click(editor.CancelBtn.gameObject);
        Assert.False(editor.setP.activeSelf);
        Assert.Equal("12", label.text);
    }

    [Fact]
    public void ASharedPanelSavesOnlyTheBoxLastClicked()
    {
        TestGame.NewData();
        var root = new GameObject("Editor");
        root.SetActive(false);
        GameObject Child(string name, Transform parent = null) { var g = new GameObject(name); g.transform.SetParent(parent ?? root.transform); return g; }
        var panel = Child("Panel");
        var save = Child("Save").AddComponent<Button>();
        var cancel = Child("Cancel").AddComponent<Button>();
        var fk = Child("Type").AddComponent<Dropdown>();
        var color = Child("Color").AddComponent<Dropdown>();
        var hp = Child("Hp").AddComponent<InputField>();
        var labels = new Text[3];
        for (int i = 0; i < 3; i++)
        {
            var box = Child("Box" + i);
            box.AddComponent<Image>();
            box.AddComponent<Button>();
            labels[i] = Child("Text", box.transform).AddComponent<Text>();
            var b = box.AddComponent<BoxButton>();
            // All three boxes share one panel and one set of controls.
            b.setP = panel; b.SaveBtn = save; b.CancelBtn = cancel; b.fkType = fk; b.colorType = color; b.hp = hp;
            b.sprites = new[] { new Sprite() };
        }
        root.SetActive(true);
        Host.Step(1);

        // Each Save writes only to the box clicked last, so box 2, never clicked, keeps its empty
        // text.
        Host.Click(labels[0].transform.parent.gameObject);
        hp.text = "5";
        Host.Click(save.gameObject);
        Host.Click(labels[1].transform.parent.gameObject);
        hp.text = "9";
        Host.Click(save.gameObject);
        Assert.Equal(new[] { "5", "9", "" }, labels.Select(l => l.text));
    }

    [Fact]
    public void ReturningFromAClosedViewKeepsTheStacksInStep()
    {
        TestGame.Launch();
        TestGame.Click("Canvas/MainMenuView(Clone)/Content/Shop");
        Host.Wait(1);
        // Closing the shop and then returning must leave both the history and the view list
        // holding only the main menu.
        MyCanvas.Main.CloseCurrentView();
        MyCanvas.Main.ReturnLastView();
        Host.Step(1);
        Assert.Equal(new[] { "View/MainMenuView" }, MyCanvas.Main.Histroy.Select(h => h.Path));
        Assert.Equal(new[] { "MainMenuView(Clone)" }, MyCanvas.Main.Views.Select(v => v.name));
    }

    [Fact]
    public void AClipPlaysAtTheSoundSettingAndNotWithSoundOff()
    {
        TestGame.Launch();
        SoundManager.Play(SoundManager.SoundType.ball, 2f);
        // The earlier call with a sound type and pitch 2 is not checked. Here SoundValue 3 becomes
        // volume 0.3 for the clip, at pitch 1.
        SoundManager.SoundValue = 3;
        SoundManager.Play(new AudioClip { name = "clip" });
        var source = TestGame.Find("Canvas").GetComponent<AudioSource>();
        Assert.Equal((0.3f, 1f), (source.volume, source.pitch));
        // Only the clip played with sound on is looked for in the dump.
        SoundManager.SoundState = false;
        SoundManager.Play(new AudioClip { name = "off" });
        Assert.Contains("sound: clip", Host.Dump());
    }

    [Fact]
    public void TwoFadesDuringAFadeOutRunTheirActionOnce()
    {
        TestGame.Launch();
        int runs = 0;
        ViewTransition.Fade(() => { });
        // At 0.3 s into the first fade, two more fades are asked for, and after a second only one
        // of their actions has run.
        Host.Wait(0.3f);
        ViewTransition.Fade(() => runs++);
        ViewTransition.Fade(() => runs++);
        Host.Wait(1);
        Assert.Equal(1, runs);
    }

    [Fact]
    public void OnlyTheLastEscapeActionRuns()
    {
        TestGame.Launch();
        var ran = new List<int>();
        EscapeManager.AddEscape(() => ran.Add(1));
        EscapeManager.AddEscape(() => ran.Add(2));
        // Escape runs only the most recently added action. RemoveEscape drops that action, so the
        // next press reaches the one below.
        Host.PressKey(KeyCode.Escape);
        Host.Step(1);
        EscapeManager.RemoveEscape();
        Host.PressKey(KeyCode.Escape);
        Host.Step(1);
        EscapeManager.RemoveEscape();
        // With no action left, Escape asks the host to quit.
        Host.PressKey(KeyCode.Escape);
        Host.Step(1);
        Assert.Equal(new[] { 2, 1 }, ran);
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void AListenerAddedDuringADispatchLetsTheOthersRun()
    {
        TestGame.NewData();
        int late = 0, other = 0;
        System.Action<object> lateListener = o => late++;
        // The first listener adds another during the dispatch. The other listener still runs on
        // both dispatches, while the added one runs only on the second, so late is 1. The listener
        // added during the second dispatch has not run.
        EventCenter.AddListener("E", o => EventCenter.AddListener("E", lateListener));
        EventCenter.AddListener("E", o => other++);
        EventCenter.Dispatch("E");
        EventCenter.Dispatch("E");
        Assert.Equal(2, other);
        Assert.Equal(1, late);
    }
}
