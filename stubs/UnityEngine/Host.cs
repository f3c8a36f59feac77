// NOT UNITY API. The engine's side of the plain Unity stand-in, which the example and the tests
// drive in place of the Unity player: run frames, send clicks, drags, input and contacts, print the
// screen, reset everything.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Host
    {
        internal static event Action TweenUpdate;
        internal static event Action Resetting;
        internal static AudioClip lastSound;

        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested { get; internal set; }

        internal static void RaiseTweenUpdate() => TweenUpdate?.Invoke();

        /// <summary>Runs the player loop for that many frames.</summary>
        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++) Engine.Frame();
        }

        /// <summary>Runs frames until that much unscaled time has passed.</summary>
        public static void Wait(float seconds)
        {
            float end = Time.unscaledTime + seconds - 1e-4f;
            do Engine.Frame(); while (Time.unscaledTime < end);
        }

        /// <summary>A pointer click to each IPointerClickHandler on the object, or on the nearest parent that has one.</summary>
        public static void Click(GameObject go)
        {
            if (go == null || !go.activeInHierarchy) throw new ArgumentException("Click: not an active object");
            var data = new PointerEventData();
            for (var t = go.transform; t != null; t = t.parent)
            {
                var handlers = t.gameObject.GetComponents<IPointerClickHandler>();
                if (handlers.Length == 0) continue;
                foreach (var h in handlers) h.OnPointerClick(data);
                return;
            }
        }

        /// <summary>Begin-drag, drag and end-drag events by delta screen pixels.</summary>
        public static void Drag(GameObject go, Vector2 delta)
        {
            if (go == null || !go.activeInHierarchy) throw new ArgumentException("Drag: not an active object");
            var data = new PointerEventData();
            foreach (var h in go.GetComponents<IBeginDragHandler>()) h.OnBeginDrag(data);
            data.delta = delta;
            foreach (var h in go.GetComponents<IDragHandler>()) h.OnDrag(data);
            data.delta = Vector2.zero;
            foreach (var h in go.GetComponents<IEndDragHandler>()) h.OnEndDrag(data);
        }

        public static void PressMouse(Vector2 pos) => Input.Press(pos);
        public static void MoveMouse(Vector2 pos) => Input.Move(pos);
        public static void ReleaseMouse(Vector2 pos) => Input.Release(pos);
        public static void PressKey(KeyCode key) => Input.Key(key);

        /// <summary>What the physics engine would report: OnCollisionEnter2D to each side, told of the other.</summary>
        public static void Collide(GameObject a, GameObject b)
        {
            var contacts = new[] { new ContactPoint2D { point = (a.transform.position + b.transform.position) / 2 } };
            Engine.SendMessage(a, "OnCollisionEnter2D", new Collision2D { gameObject = b, contacts = contacts });
            Engine.SendMessage(b, "OnCollisionEnter2D", new Collision2D { gameObject = a, contacts = contacts });
        }

        /// <summary>OnTriggerEnter2D to each side with the other's collider.</summary>
        public static void Trigger(GameObject a, GameObject b)
        {
            var ca = a.GetComponent<Collider2D>();
            var cb = b.GetComponent<Collider2D>();
            if (ca == null || cb == null) throw new ArgumentException("Trigger: both objects need a Collider2D");
            Engine.SendMessage(a, "OnTriggerEnter2D", cb);
            Engine.SendMessage(b, "OnTriggerEnter2D", ca);
        }

        /// <summary>OnApplicationPause to every active behaviour.</summary>
        public static void Pause(bool paused)
        {
            foreach (var g in Engine.AllSceneObjects())
                if (g.activeInHierarchy) Engine.SendMessage(g, "OnApplicationPause", paused);
        }

        /// <summary>A scene object by its path from a root; "Name[i]" takes the i-th child so named.</summary>
        public static GameObject Find(string path) => Engine.FindPath(path);

        /// <summary>The next GUI.Button with that label answers true.</summary>
        public static void ClickGui(string label) { GUI.clicked = label; }

        /// <summary>The text screen: each active object with its path, texts, sprites, buttons, and the last sound.</summary>
        public static string Dump()
        {
            var sb = new StringBuilder();
            foreach (var r in Engine.Roots.ToArray()) DumpTree(r, PathStep(r.transform, null), sb);
            if (GUI.drawn.Count > 0) sb.Append("gui: ").Append(string.Join(" | ", GUI.drawn)).Append('\n');
            sb.Append("sound: ").Append(lastSound == null ? "-" : lastSound.name).Append('\n');
            return sb.ToString();
        }

        static string PathStep(Transform t, Transform parent)
        {
            var siblings = parent == null ? Engine.Roots.ConvertAll(g => g.transform) : parent.children;
            int n = 0;
            foreach (var s in siblings)
            {
                if (s == t) break;
                if (!s.destroyed && s.gameObject.name == t.gameObject.name) n++;
            }
            return n == 0 ? t.gameObject.name : t.gameObject.name + "[" + n + "]";
        }

        static void DumpTree(GameObject g, string path, StringBuilder sb)
        {
            if (!g.activeInHierarchy) return;
            sb.Append(path);
            foreach (var c in g.components)
            {
                if (c is Text tx && tx.enabled) sb.Append("  \"").Append(tx.text.Replace("\n", "\\n")).Append('"');
                else if (c is Image im && im.enabled)
                {
                    if (im.overrideSprite != null) sb.Append("  sprite=").Append(im.overrideSprite.name);
                    if (im.fillAmount < 1) sb.Append("  fill=").Append(im.fillAmount.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture));
                }
                else if (c is Button b) sb.Append(b.enabled && b.interactable ? "  [button]" : "  [button off]");
            }
            sb.Append('\n');
            foreach (var child in g.transform.children.ToArray()) DumpTree(child.gameObject, path + "/" + PathStep(child, g.transform), sb);
        }

        /// <summary>Destroys every object and resets time, input, loaded assets, the random rolls and the stand-ins, so a test starts clean.</summary>
        public static void Reset()
        {
            Engine.Reset();
            Random.Reset();
            Resetting?.Invoke();
            Resources.Reset();
            Time.Reset();
            Input.Reset();
            PlayerPrefs.Reload();
            GUI.clicked = null;
            GUI.drawn.Clear();
            lastSound = null;
            QuitRequested = false;
            Application.targetFrameRate = -1;
        }
    }
}
