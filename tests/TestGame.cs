// Test helpers: each test starts from Host.Reset(), a fresh GAME_DATA_PATH folder, the game's
// static state as a new process has it, and the example's scene.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class TestGame
{
    /// <summary>Resets everything and points GAME_DATA_PATH at a new folder holding these prefs.</summary>
    public static string NewData(object prefs = null)
    {
        Host.Reset();
        string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", dir);
        if (prefs != null) File.WriteAllText(Path.Combine(dir, "PlayerPrefs.json"), JsonConvert.SerializeObject(prefs));
        UnityEngine.Random.InitState(1);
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

    public static void Click(string path)
    {
        Host.Click(Find(path));
        Host.Step(1);
    }

}
