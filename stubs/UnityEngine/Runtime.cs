// Stand-in for Unity's Time, Application, Screen, Input, Camera and Debug, as the plain engine
// stand-in runs them: a frame is 1/Application.targetFrameRate of unscaled time, the screen is
// 750 x 1334, Android is never the platform.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }

        internal static void Advance(float frame)
        {
            frameCount++;
            unscaledDeltaTime = frame;
            deltaTime = frame * timeScale;
            unscaledTime += frame;
            time += deltaTime;
        }
        internal static void Reset()
        {
            time = unscaledTime = deltaTime = unscaledDeltaTime = 0;
            timeScale = 1;
            frameCount = 0;
        }
    }

    public enum RuntimePlatform { IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public static class Application
    {
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static bool isPlaying => true;
        /// <summary>GAME_DATA_PATH, else a folder "Game" in the user's local application data.</summary>
        public static string persistentDataPath
        {
            get
            {
                string p = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                if (string.IsNullOrEmpty(p)) p = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Game");
                System.IO.Directory.CreateDirectory(p);
                return p;
            }
        }
        public static string dataPath => AppContext.BaseDirectory.TrimEnd('/', '\\');
        public static string streamingAssetsPath => System.IO.Path.Combine(dataPath, "StreamingAssets");
        /// <summary>Asks the host to stop.</summary>
        public static void Quit() { Host.QuitRequested = true; }
    }

    public static class Screen
    {
        public static int width => 750;
        public static int height => 1334;
        public static int sleepTimeout { get; set; }
    }

    public enum KeyCode
    {
        Escape = 27, H = 104
    }

    /// <summary>What the host pressed, as the next frame sees it.</summary>
    public static class Input
    {
        static bool pendingDown, pendingUp, down, up;
        static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>(), keys = new HashSet<KeyCode>();
        public static Vector3 mousePosition { get; internal set; }
        public static bool GetMouseButtonDown(int b) => b == 0 && down;
        public static bool GetMouseButtonUp(int b) => b == 0 && up;
        public static bool GetKeyDown(KeyCode k) => keys.Contains(k);

        internal static void Press(Vector2 p) { mousePosition = p; pendingDown = true; }
        internal static void Move(Vector2 p) { mousePosition = p; }
        internal static void Release(Vector2 p) { mousePosition = p; pendingUp = true; }
        internal static void Key(KeyCode k) { pendingKeys.Add(k); }
        internal static void BeginFrame()
        {
            down = pendingDown; up = pendingUp;
            pendingDown = pendingUp = false;
            keys.Clear();
            keys.UnionWith(pendingKeys);
            pendingKeys.Clear();
        }
        internal static void EndFrame() { down = up = false; keys.Clear(); }
        internal static void Reset() { pendingDown = pendingUp = down = up = false; pendingKeys.Clear(); keys.Clear(); mousePosition = Vector3.zero; }
    }

    /// <summary>Orthographic, size 6.67: 100 screen pixels are one world unit, the screen centre is the origin.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 6.67f;
        public static Camera main
        {
            get
            {
                foreach (var g in Engine.AllSceneObjects())
                {
                    if (!g.activeInHierarchy || (g.tag != "MainCamera" && g.name != "Main Camera")) continue;
                    var c = g.GetComponent<Camera>();
                    if (c != null) return c;
                }
                return null;
            }
        }
        float UnitsPerPixel => orthographicSize * 2f / Screen.height;
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel, c.y + (p.y - Screen.height / 2f) * UnitsPerPixel, c.z + p.z);
        }
    }

    /// <summary>Writes each message as a line on the console (standard error, so the printed screen stays apart).</summary>
    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
        public static void LogException(Exception e) => Console.Error.WriteLine("Exception: " + e);
    }
}
