// The engine side of the plain Unity stand-in: the scene's root objects, Unity's message calls found
// by reflection, the player loop, deferred Destroy and Invoke. Not Unity API; Host drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<(Object obj, float time)> pendingDestroy = new List<(Object, float)>();
        class InvokeEntry { public MonoBehaviour target; public string method; public float time; }
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly Dictionary<(Type, string), MethodInfo> messageCache = new Dictionary<(Type, string), MethodInfo>();
        static float fixedAccumulator;

        internal static void AddRoot(GameObject g) { if (!roots.Contains(g)) roots.Add(g); }
        internal static void RemoveRoot(GameObject g) => roots.Remove(g);
        internal static int RootIndex(GameObject g) => roots.IndexOf(g);
        internal static void SetRootIndex(GameObject g, int i)
        {
            roots.Remove(g);
            roots.Insert(Mathf.Clamp(i, 0, roots.Count), g);
        }
        internal static List<GameObject> Roots => roots;

        internal static void SetAsset(GameObject g, bool asset)
        {
            g.isAsset = asset;
            foreach (Transform c in g.transform) SetAsset(c.gameObject, asset);
        }

        /// <summary>Every scene object, depth first in sibling order.</summary>
        internal static List<GameObject> AllSceneObjects()
        {
            var l = new List<GameObject>();
            foreach (var r in roots.ToArray()) AddTree(r, l);
            return l;
        }
        static void AddTree(GameObject g, List<GameObject> l)
        {
            if (g.destroyed) return;
            l.Add(g);
            foreach (var c in g.transform.children.ToArray()) AddTree(c.gameObject, l);
        }

        internal static Transform Child(List<Transform> list, string step)
        {
            string name = step;
            int index = 0;
            int b = step.LastIndexOf('[');
            if (b > 0 && step.EndsWith("]") && int.TryParse(step.Substring(b + 1, step.Length - b - 2), out index)) name = step.Substring(0, b);
            else index = 0;
            foreach (var t in list)
            {
                if (t.destroyed || t.gameObject.name != name) continue;
                if (index-- == 0) return t;
            }
            return null;
        }

        internal static GameObject FindPath(string path)
        {
            var steps = path.Split('/');
            var rootList = new List<Transform>();
            foreach (var r in roots) rootList.Add(r.transform);
            var t = Child(rootList, steps[0]);
            for (int i = 1; t != null && i < steps.Length; i++) t = Child(t.children, steps[i]);
            return t == null ? null : t.gameObject;
        }

        // ---- messages ----

        internal static MethodInfo FindMessage(Type type, string name)
        {
            if (messageCache.TryGetValue((type, name), out var cached)) return cached;
            MethodInfo found = null;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsAbstract) { found = m; break; }
                }
                if (found != null) break;
            }
            messageCache[(type, name)] = found;
            return found;
        }
        internal static object Call(MonoBehaviour mb, string name, object arg = null)
        {
            var m = FindMessage(mb.GetType(), name);
            if (m == null) return null;
            try
            {
                return m.Invoke(mb, m.GetParameters().Length == 1 ? new[] { arg } : null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        /// <summary>
        /// A message that no behaviour on the object handles is dropped silently here, unlike
        /// Unity's SendMessage, which by default logs an error when nothing receives it.
        /// </summary>
        internal static void SendMessage(GameObject g, string name, object arg)
        {
            foreach (var c in g.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed) Call(mb, name, arg);
        }

        internal static void AwakeAndEnable(Component c)
        {
            if (!(c is MonoBehaviour mb) || mb.destroyed) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
            if (mb.enabled && !mb.enabledCalled && !mb.destroyed && mb.gameObject.activeInHierarchy)
            {
                mb.enabledCalled = true;
                Call(mb, "OnEnable");
            }
        }

        internal static void CallDisable(MonoBehaviour mb)
        {
            if (!mb.enabledCalled) return;
            mb.enabledCalled = false;
            Call(mb, "OnDisable");
        }

        internal static void Activate(GameObject g)
        {
            if (!g.activeInHierarchy) return;
            foreach (var c in g.components.ToArray()) AwakeAndEnable(c);
            foreach (var child in g.transform.children.ToArray()) Activate(child.gameObject);
        }

        internal static void Deactivate(GameObject g)
        {
            foreach (var c in g.components.ToArray())
            {
                if (!(c is MonoBehaviour mb)) continue;
                CallDisable(mb);
                mb.StopAllCoroutines();
            }
            foreach (var child in g.transform.children.ToArray())
                if (child.gameObject.selfActive) Deactivate(child.gameObject);
        }

        // ---- destroy ----

        internal static void ScheduleDestroy(Object obj, float t)
        {
            pendingDestroy.Add((obj, Time.time + Math.Max(0, t)));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject g) DestroyTree(g, true);
            else if (obj is Component c)
            {
                if (c is Transform) { DestroyTree(c.gameObject, true); return; }
                if (c is MonoBehaviour mb && mb.gameObject.activeInHierarchy) CallDisable(mb);
                c.destroyed = true;
                if (c is MonoBehaviour m2) { m2.StopAllCoroutines(); if (m2.awoken) Call(m2, "OnDestroy"); }
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void DestroyTree(GameObject g, bool top)
        {
            if (g.destroyed) return;
            bool active = g.activeInHierarchy;
            if (top)
            {
                if (active) Deactivate(g);
                var p = g.transform.parentTr;
                if (p != null) p.children.Remove(g.transform);
                else roots.Remove(g);
            }
            foreach (var child in g.transform.children.ToArray()) DestroyTree(child.gameObject, false);
            g.destroyed = true;
            foreach (var c in g.components.ToArray())
            {
                c.destroyed = true;
                if (c is MonoBehaviour mb) { mb.StopAllCoroutines(); if (mb.awoken) Call(mb, "OnDestroy"); }
            }
        }

        static void ProcessDestroys()
        {
            if (pendingDestroy.Count == 0) return;
            var due = pendingDestroy.FindAll(p => p.time <= Time.time);
            pendingDestroy.RemoveAll(p => p.time <= Time.time);
            foreach (var p in due) DestroyNow(p.obj);
        }

        // ---- invoke ----

        internal static void AddInvoke(MonoBehaviour mb, string method, float t)
        {
            invokes.Add(new InvokeEntry { target = mb, method = method, time = Time.time + t });
        }
        internal static void CancelInvoke(MonoBehaviour mb, string method)
        {
            invokes.RemoveAll(i => i.target == mb && i.method == method);
        }

        static void RunInvokes()
        {
            foreach (var inv in invokes.ToArray())
            {
                if (Object.IsNull(inv.target)) { invokes.Remove(inv); continue; }
                if (inv.time > Time.time) continue;
                invokes.Remove(inv);
                var m = inv.target.GetType().GetMethod(inv.method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (m == null) { Debug.LogError("Invoke: no method " + inv.method); continue; }
                try { m.Invoke(inv.target, null); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            }
        }

        // ---- player loop ----

        static List<MonoBehaviour> Behaviours()
        {
            var l = new List<MonoBehaviour>();
            foreach (var g in AllSceneObjects())
            {
                if (!g.activeInHierarchy) continue;
                foreach (var c in g.components.ToArray())
                    if (c is MonoBehaviour mb && !mb.destroyed) l.Add(mb);
            }
            return l;
        }

        static bool Live(MonoBehaviour mb) => !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy;

        internal static void RunStarts()
        {
            foreach (var mb in Behaviours())
            {
                if (mb.started || !Live(mb) || !mb.awoken) continue;
                mb.started = true;
                var r = Call(mb, "Start");
                if (r is IEnumerator e && !mb.destroyed) mb.StartCoroutine(e);
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var mb in Behaviours())
                foreach (var co in mb.coroutines.ToArray())
                    if (co.Ready(endOfFrame)) co.Advance();
        }

        internal static void Frame()
        {
            // Every frame lasts exactly one over targetFrameRate, or one fiftieth of a second when
            // no rate is set, unlike Unity, where deltaTime is the measured length of the last
            // frame; at a target of 30, each frame moves time on by about 0.033 s.
            float frameTime = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 50);
            Time.Advance(frameTime);
            Input.BeginFrame();
            RunStarts();
            fixedAccumulator += Time.deltaTime;
            // Unlike Unity, which caps the fixed steps per frame through Time.maximumDeltaTime,
            // this loop runs every step the accumulated time holds; if the fixed step is 0.02 s, a
            // target rate of 1 gives 50 FixedUpdate calls in one frame.
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                foreach (var mb in Behaviours()) if (Live(mb) && mb.started) Call(mb, "FixedUpdate");
            }
            foreach (var mb in Behaviours()) if (Live(mb) && mb.started) Call(mb, "Update");
            RunCoroutines(false);
            RunInvokes();
            Host.RaiseTweenUpdate();
            foreach (var mb in Behaviours()) if (Live(mb) && mb.started) Call(mb, "LateUpdate");
            // OnGUI runs once per frame here, unlike Unity, which calls it several times per
            // frame, once for each layout, repaint and input event.
            foreach (var mb in Behaviours()) if (Live(mb)) Call(mb, "OnGUI");
            GUI.EndFrame();
            RunCoroutines(true);
            ProcessDestroys();
            Input.EndFrame();
        }

        internal static void Reset()
        {
            foreach (var r in roots.ToArray()) DestroyNow(r);
            roots.Clear();
            pendingDestroy.Clear();
            invokes.Clear();
            fixedAccumulator = 0;
        }
    }
}
