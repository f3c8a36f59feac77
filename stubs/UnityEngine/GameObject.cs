// Stand-in for UnityEngine.GameObject: name, active state, layer, tag and components, with Unity's
// activation order (Awake, then OnEnable, per component). Part of the plain engine stand-in.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool selfActive = true;
        /// <summary>A prefab or a part of one, loaded from Resources: not in the scene, no messages.</summary>
        internal bool isAsset;
        Transform tr;
        public int layer;
        /// <summary>
        /// Any string can be stored as the tag in this stub, unlike Unity, where setting a tag that
        /// is not defined in the project throws an exception.
        /// </summary>
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        internal GameObject(string name, bool asset)
        {
            this.name = name;
            isAsset = asset;
            tr = new Transform();
            tr.go = this;
            components.Add(tr);
            if (!asset) Engine.AddRoot(this);
        }

        public Transform transform => tr;
        public GameObject gameObject => this;
        public bool activeSelf => selfActive;
        public bool activeInHierarchy => !isAsset && !destroyed && InHierarchy;
        internal bool InHierarchy => selfActive && (tr.parentTr == null || tr.parentTr.go.InHierarchy);

        public void SetActive(bool value)
        {
            if (selfActive == value) return;
            bool was = activeInHierarchy;
            selfActive = value;
            bool now = activeInHierarchy;
            if (was == now) return;
            if (now) Engine.Activate(this);
            else Engine.Deactivate(this);
        }

        internal void ReplaceTransform(Transform nt)
        {
            var old = tr;
            nt.go = this;
            nt.CopyLocalFrom(old);
            nt.parentTr = old.parentTr;
            if (old.parentTr != null) old.parentTr.children[old.parentTr.children.IndexOf(old)] = nt;
            foreach (var c in old.children) { c.parentTr = nt; nt.children.Add(c); }
            old.children.Clear();
            components[components.IndexOf(old)] = nt;
            tr = nt;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform)) return tr;
            if (type == typeof(RectTransform))
            {
                if (tr is RectTransform) return tr;
                var rt = new RectTransform();
                ReplaceTransform(rt);
                return rt;
            }
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            if (activeInHierarchy) Engine.AwakeAndEnable(c);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type)
        {
            foreach (var c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public Component GetComponent(string type)
        {
            foreach (var c in components) if (!c.destroyed && c.GetType().Name == type) return c;
            return null;
        }
        public T[] GetComponents<T>()
        {
            var l = new List<T>();
            foreach (var c in components) if (!c.destroyed && c is T t) l.Add(t);
            return l.ToArray();
        }

        public void SendMessage(string method, object value = null) => Engine.SendMessage(this, method, value);

        /// <summary>An active scene object by name, or by a path such as "a/b".</summary>
        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                var g = Engine.FindPath(name.TrimStart('/'));
                return g != null && g.activeInHierarchy ? g : null;
            }
            foreach (var g in Engine.AllSceneObjects()) if (g.name == name && g.activeInHierarchy) return g;
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go == null ? null : go.transform;
        public override string name { get { return go == null ? "" : go.name; } set { go.name = value; } }
        public T GetComponent<T>() => go.GetComponent<T>();
        public void SendMessage(string method, object value = null) => go.SendMessage(method, value);
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (go != null && go.activeInHierarchy && this is MonoBehaviour mb)
                {
                    if (value) Engine.AwakeAndEnable(mb); else Engine.CallDisable(mb);
                }
            }
        }
        public bool isActiveAndEnabled => m_Enabled && go != null && go.activeInHierarchy;
    }
}
