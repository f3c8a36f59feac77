// Test helpers: each test starts from Host.Reset(), a fresh GAME_DATA_PATH folder, the game's
// static state as a new process has it, and the example's scene.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class TestGame
{
    static StringWriter log = new StringWriter();

    /// <summary>True if the game logged this Facebook app event (name, then " value=N" if one was summed) since NewData.</summary>
    public static bool Logged(string appEvent) =>
        log.ToString().Split('\n').Any(l => l.TrimEnd('\r') == "FB app event: " + appEvent || l.StartsWith("FB app event: " + appEvent + " "));

    /// <summary>Resets everything and points GAME_DATA_PATH at a new folder holding these prefs.</summary>
    public static string NewData(object prefs = null)
    {
        Host.Reset();
        Console.SetError(log = new StringWriter());
        string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", dir);
        if (prefs != null) File.WriteAllText(Path.Combine(dir, "PlayerPrefs.json"), JsonConvert.SerializeObject(prefs));
        ResetStatics();
        return dir;
    }

    /// <summary>A fresh data folder, the example's scene, and the frames that launch takes.</summary>
    public static void Launch(object prefs = null)
    {
        NewData(prefs);
        Program.BuildScene();
        Host.Step(3);
    }

    /// <summary>Quits and starts the game again on the same data folder, as a new process.</summary>
    public static void Relaunch()
    {
        Host.Reset();
        ResetStatics();
        Program.BuildScene();
        Host.Step(3);
    }

    public static bool Active(string path)
    {
        var go = Host.Find(path);
        return go != null && go.activeInHierarchy;
    }

    /// <summary>The game's statics as a new process has them: cleared, then their initialisers run again.</summary>
    static void ResetStatics()
    {
        foreach (var t in typeof(GameData).Assembly.GetTypes())
        {
            if (t.IsGenericTypeDefinition) continue;
            foreach (var f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
            if (t.TypeInitializer == null) continue;
            var rerun = new DynamicMethod("cctor", null, Type.EmptyTypes, typeof(TestGame).Module, true);
            var il = rerun.GetILGenerator();
            il.Emit(OpCodes.Call, t.TypeInitializer);
            il.Emit(OpCodes.Ret);
            ((Action)rerun.CreateDelegate(typeof(Action)))();
        }
    }

    public static GameObject Find(string path)
    {
        var go = Host.Find(path);
        Assert.True(go != null, "no object at " + path + "\n" + Host.Dump());
        return go;
    }

    public static string Text(string path) => Find(path).GetComponent<UnityEngine.UI.Text>().text;

    public static void Click(string path)
    {
        Host.Click(Find(path));
        Host.Step(1);
    }

}

/// <summary>Playing through the game screen as a player would.</summary>
public static class Play
{
    public const string Control = "Canvas/GameView2(Clone)/GameControl2";

    /// <summary>A returning player (past the tutorial, no promotion due) who presses Play.</summary>
    public static void Start(object prefs = null)
    {
        TestGame.Launch(prefs ?? Returning);
        TestGame.Click("Canvas/MainMenuView(Clone)/Content/Play");
        Host.Wait(1);
    }

    public static readonly object Returning = new { NewPlayer = 1, IsTestUser = 0, GameNumber = 5, isUpdate = 1 };

    public static GameControl2 Game => GameControl2.Instance;

    /// <summary>Aims straight up from the launcher and lets go; waits until every ball has left.</summary>
    public static void Shoot(float x = 375, float y = 900)
    {
        Host.PressMouse(new Vector2(x, y));
        Host.Step(1);
        Host.ReleaseMouse(new Vector2(x, y));
        Host.Step(1);
        Host.Wait(0.1f * Game.balls.Count + 0.1f);
    }

    public static void Hit(BaseBall ball, Box2 box)
    {
        Host.Collide(ball.gameObject, box.gameObject);
        Host.Step(1);
    }

    /// <summary>Every ball in flight reaches the bottom; then the round ends.</summary>
    public static void ReturnAll(float wait = 1)
    {
        var bottom = TestGame.Find(Control + "/ballBottom");
        foreach (var ball in Game.balls.ToArray()) Host.Trigger(bottom, ball.gameObject);
        Host.Wait(wait);
    }

    public static void Round()
    {
        Shoot();
        ReturnAll();
    }

    /// <summary>A saved board: two bricks in each of four rows, the lowest seven rows down (dead on load) unless alive.</summary>
    public static string SavedBoard(int passRow, bool alive = false) => JsonConvert.SerializeObject(new
    {
        PassRow = passRow, ShotPosX = 0, ShotPosY = -423.9f, BallsCount = 1, Score = 25, PropsList = new object[0], PropIdList = new int[0],
        BoxsList = System.Linq.Enumerable.Range(passRow - (alive ? 4 : 7), 4).SelectMany(y => new[] { 1, 5 }.Select(x => new { X = x, Y = y, MaxHP = y, HP = y, Name = "Box2", Color = "#FF6464" })),
    });

}
