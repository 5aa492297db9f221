// Stand-in for UnityEngine's object model (the engine cannot run here): Object, GameObject,
// Component, Behaviour, MonoBehaviour. Messages are found by reflection, whatever their access.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public string name { get; set; }

        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool an = !a, bn = !b;
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object u ? this == u : o == null && !this;
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;

        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var c = Instantiate(original);
            var t = c is GameObject g ? g.transform : ((Component)(Object)c).transform;
            t.position = position; t.rotation = rotation;
            return c;
        }
        public static void Destroy(Object obj, float t = 0f) { if (obj) Engine.ScheduleDestroy(obj, t); }
        public static void DestroyImmediate(Object obj) { if (obj) Engine.DestroyNow(obj); }
        public static void DontDestroyOnLoad(Object obj)
        {
            var go = obj is GameObject g ? g : ((Component)obj).gameObject;
            go.transform.root.gameObject.keepOnLoad = true;
        }
        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.Live().SelectMany(g => g.components).OfType<T>()
                .Where(c => c is Component k && k.gameObject.activeInHierarchy && !k.destroyed).ToArray();
        public static T FindObjectOfType<T>() where T : Object =>
            Engine.Live().SelectMany(g => g.components).OfType<T>()
                .FirstOrDefault(c => c is Component k && k.gameObject.activeInHierarchy);
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keepOnLoad, isAsset;
        bool active = true;
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; private set; }
        public GameObject gameObject => this;

        public GameObject(string name)
        {
            this.name = name;
            isAsset = Engine.buildingAsset;
            transform = new Transform();
            Attach(transform);
            if (!isAsset) Engine.Register(this);
        }
        internal GameObject(string name, Transform t)
        {
            this.name = name; isAsset = Engine.buildingAsset; transform = t; Attach(t);
            if (!isAsset) Engine.Register(this);
        }

        void Attach(Component c) { c.gameObject = this; components.Add(c); }
        internal void AttachQuiet(Component c) => Attach(c);
        internal void SetActiveQuiet(bool value) => active = value;

        /// <summary>UI components live on a RectTransform, as Unity swaps it in when one is added.</summary>
        void UseRectTransform()
        {
            if (transform is RectTransform) return;
            var r = new RectTransform { localPosition = transform.localPosition, localRotation = transform.localRotation, localScale = transform.localScale };
            r.gameObject = this;
            r.parentT = transform.parentT; r.children = transform.children;
            if (r.parentT != null) r.parentT.children[r.parentT.children.IndexOf(transform)] = r;
            foreach (var c in r.children) c.parentT = r;
            components[components.IndexOf(transform)] = r;
            transform = r;
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => !destroyed && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            var before = Engine.ActiveSnapshot(this);
            active = value;
            Engine.ActiveChanged(before);
        }

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            if (c is Transform) throw new InvalidOperationException("a GameObject has one Transform");
            if (type.Namespace == "UnityEngine.UI" || c is Canvas) UseRectTransform();
            Attach(c);
            Engine.ComponentAdded(c);
            return c;
        }
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type t) => components.FirstOrDefault(c => !c.destroyed && t.IsInstanceOfType(c));
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
            transform.Walk().Where(t => includeInactive || t.gameObject.activeInHierarchy)
                .SelectMany(t => t.gameObject.GetComponents<T>()).ToArray();

        public void SendMessage(string method, SendMessageOptions options = SendMessageOptions.RequireReceiver) => SendMessage(method, null, options);
        public void SendMessage(string method, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool found = false;
            foreach (var c in components.OfType<MonoBehaviour>().ToArray())
            {
                var m = Engine.FindMethod(c.GetType(), method);
                if (m == null) continue;
                found = true;
                m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value });
            }
            if (!found && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + method + " has no receiver");
        }

        public static GameObject Find(string name) => Engine.Live().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
        public static GameObject FindGameObjectWithTag(string tag) => Engine.Live().FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
    }

    public class Component : Object
    {
        GameObject go;
        public GameObject gameObject { get => go; internal set => go = value; }
        public Transform transform => go.transform;
        public new string name { get => go.name; set => go.name = value; }
        public string tag { get => go.tag; set => go.tag = value; }
        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(Type t) => go.GetComponent(t);
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
        public void SendMessage(string method, SendMessageOptions options = SendMessageOptions.RequireReceiver) => go.SendMessage(method, options);
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                bool was = isActiveAndEnabled;
                isEnabled = value;
                if (this is MonoBehaviour mb && was != isActiveAndEnabled) Engine.EnabledChanged(mb, !was);
            }
        }
        internal void SetEnabledQuiet(bool value) => isEnabled = value;
        public bool isActiveAndEnabled => isEnabled && !destroyed && gameObject.activeInHierarchy;
    }

    public class Coroutine : YieldInstruction
    {
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal MonoBehaviour owner;
        internal object wait;
        internal float resumeAt;
        internal bool done;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = this };
            co.stack.Push(routine);
            coroutines.Add(co);
            Engine.Resume(co);
            return co;
        }
        public void StopAllCoroutines() { foreach (var c in coroutines) c.done = true; coroutines.Clear(); }
    }

    public class YieldInstruction { }
    public class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public class WaitForEndOfFrame : YieldInstruction { }
    public class WaitUntil : YieldInstruction { internal Func<bool> predicate; public WaitUntil(Func<bool> predicate) { this.predicate = predicate; } }
}
