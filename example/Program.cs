// The example plays the part of the Unity player: it builds what the game's scene held, lets
// MyCanvas start the game, then reads commands, one a line, runs each and prints the screen.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>The scene: a "Main Camera", an "AppUtils" object and the root "Canvas".</summary>
    public static void BuildScene()
    {
        var camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.transform.position = new Vector3(0, 0, -10);

        // AppUtils.Start renames its object to "AppUtils" for the native callbacks, while
        // SkillBallCtrl and Box2 find the canvas by the name "Canvas": so it has an object of its own.
        new GameObject("AppUtils").AddComponent<AppUtils>();

        var canvas = new GameObject("Canvas");
        canvas.AddComponent<RectTransform>().sizeDelta = new Vector2(750, 1334);
        canvas.transform.localScale = Vector3.one * 0.01f;
        canvas.AddComponent<Canvas>();
        canvas.AddComponent<CanvasScaler>();
        canvas.AddComponent<MyCanvas>();
        canvas.AddComponent<SoundManager>();
    }

    public static void Main()
    {
        BuildScene();
        Host.Step(3);
        string line;
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            if (line == "quit") break;
            try
            {
                Run(line);
            }
            catch (Exception e)
            {
                Console.WriteLine("! " + e.Message);
            }
            Console.WriteLine("> " + line);
            Console.Write(Host.Dump());
        }
    }

    static void Run(string line)
    {
        int sp = line.IndexOf(' ');
        string cmd = sp < 0 ? line : line.Substring(0, sp);
        string rest = sp < 0 ? "" : line.Substring(sp + 1).Trim();
        string[] args = rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        switch (cmd)
        {
            case "show": return;
            case "wait": Host.Wait(float.Parse(rest, System.Globalization.CultureInfo.InvariantCulture)); return;
            case "click": Host.Click(Find(rest)); break;
            case "drag": Host.Drag(Find(args[0]), new Vector2(Num(args[1]), Num(args[2]))); break;
            case "press": Host.PressMouse(new Vector2(Num(args[0]), Num(args[1]))); break;
            case "move": Host.MoveMouse(new Vector2(Num(args[0]), Num(args[1]))); break;
            case "release": Host.ReleaseMouse(new Vector2(Num(args[0]), Num(args[1]))); break;
            case "key": Host.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), rest)); break;
            case "collide": Host.Collide(Find(args[0]), Find(args[1])); break;
            case "trigger": Host.Trigger(Find(args[0]), Find(args[1])); break;
            case "pause": Host.Pause(true); break;
            case "resume": Host.Pause(false); break;
            case "gui": Host.ClickGui(rest); break;
            default: throw new ArgumentException("unknown command " + cmd);
        }
        Host.Step(1);
    }

    static float Num(string s) => float.Parse(s, System.Globalization.CultureInfo.InvariantCulture);

    static GameObject Find(string path)
    {
        var go = Host.Find(path);
        if (go == null) throw new ArgumentException("no object at " + path);
        return go;
    }
}
