// Stand-in for Unity's asset side: Instantiate's deep copy of a GameObject tree (references inside
// the copied tree re-pointed, serialized fields only), Resources (assets registered by the host,
// blank placeholders for clips and textures nobody registered), SceneManager (builders registered
// by the host), PlayerPrefs (kept in a file in persistentDataPath), Application and Screen.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class Cloner
    {
        public static Object Clone(Object original) => Engine.Deferred(() =>
        {
            var root = original is GameObject g ? g : ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var copy = CopyTree(root, null, map);
            copy.name = root.name + "(Clone)";
            foreach (var pair in map.ToList())
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
            foreach (var pair in map.ToList())
                if (pair.Key is Transform t) CopyFields(t, (Component)pair.Value, map);
            return original is GameObject ? copy : map[original];
        });

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var t = (Transform)Activator.CreateInstance(src.transform.GetType(), true);
            var go = new GameObject(src.name, t) { tag = src.tag, layer = src.layer };
            go.SetActiveQuiet(src.activeSelf);
            map[src] = go; map[src.transform] = t;
            if (parent != null) { t.parentT = parent; parent.children.Add(t); }
            foreach (var c in src.components.Where(c => !(c is Transform) && !c.destroyed).ToList())
            {
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                go.AttachQuiet(n);
                if (c is Behaviour b) ((Behaviour)n).SetEnabledQuiet(b.enabled);
                map[c] = n;
            }
            foreach (var child in src.transform.children.ToList()) CopyTree(child.gameObject, t, map);
            foreach (var n in go.components.Where(c => !(c is Transform))) Engine.ComponentAdded(n);
            return go;
        }

        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            bool engineType;
            for (var type = src.GetType(); type != typeof(Component) && type != typeof(Behaviour) && type != typeof(MonoBehaviour); type = type.BaseType)
            {
                engineType = type.Assembly == typeof(Object).Assembly;
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.GetCustomAttribute<NonSerializedAttribute>() != null || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (!engineType && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    f.SetValue(dst, Remap(f.GetValue(src), map));
                }
            }
        }

        static object Remap(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case Object o: return map.TryGetValue(o, out var n) ? n : o;
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(Remap(a.GetValue(i), map), i);
                    return arr;
                case IList l when v.GetType().IsGenericType:
                    var list = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var item in l) list.Add(Remap(item, map));
                    return list;
                case UnityEventBase e: return e.CloneWith(o => map.TryGetValue(o, out var m) ? m : o);
                default: return v;
            }
        }
    }

    public class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        static Resources() { Engine.OnReset += () => assets.Clear(); }

        /// <summary>Host side: registers an asset (a prefab built with Engine.BuildAsset, a clip, a sprite) under its path.</summary>
        public static void Register(string path, Object asset) => assets[path] = asset;

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object Load(string path, Type type)
        {
            if (!assets.TryGetValue(path, out var a))
            {
                // A path that was never registered still yields a blank AudioClip, Texture2D or
                // Sprite here, cached under that path. Unity's Resources.Load returns null for a
                // missing asset.
                if (type == typeof(AudioClip)) a = new AudioClip { name = path };
                else if (type == typeof(Texture2D)) a = new Texture2D(1, 1) { name = path };
                else if (type == typeof(Sprite)) a = new Sprite { name = path };
                else return null;
                assets[path] = a;
            }
            if (a is GameObject g && typeof(Component).IsAssignableFrom(type)) return g.GetComponent(type);
            return type.IsInstanceOfType(a) ? a : null;
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string loadedFrom;
        static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.txt");

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null || loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    values = File.Exists(FilePath)
                        ? File.ReadAllLines(FilePath).Select(l => l.Split('\t')).Where(p => p.Length == 2).ToDictionary(p => p[0], p => p[1])
                        : new Dictionary<string, string>();
                }
                return values;
            }
        }

        /// <summary>
        /// Every set rewrites the whole file at once. Unity's PlayerPrefs reaches disk only on
        /// PlayerPrefs.Save or when the application quits.
        /// </summary>
        static void Set(string key, string value) { Values[key] = value; Flush(); }
        static void Flush()
        {
            File.WriteAllLines(FilePath, Values.Select(p => p.Key + "\t" + p.Value));
        }
        static string Get(string key) => Values.TryGetValue(key, out var v) ? v : null;

        public static void SetInt(string key, int value) => Set(key, value.ToString());
        public static int GetInt(string key, int defaultValue = 0) => int.TryParse(Get(key), out var v) ? v : defaultValue;
    }

    public enum RuntimePlatform { OSXEditor, WindowsEditor, LinuxEditor, IPhonePlayer, Android, LinuxPlayer }

    public static class Application
    {
        static string persistent;
        /// <summary>
        /// Always reports LinuxPlayer and never the editor, whatever machine runs this. Unity
        /// reports the platform that is actually running.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static bool isEditor => false;
        public static int targetFrameRate;
        public static string dataPath => AppContext.BaseDirectory;
        /// <summary>Under the system temp folder unless the host sets it.</summary>
        public static string persistentDataPath
        {
            get { var p = persistent ?? Path.Combine(Path.GetTempPath(), "storygame"); Directory.CreateDirectory(p); return p; }
            set => persistent = value;
        }
    }

    public static class Screen
    {
        public static int width = 1024, height = 768;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();

        /// <summary>Host side: the builder that makes a scene's objects the way Unity loads them from scene data.</summary>
        public static void Register(string name, Action build) => builders[name] = build;

        public static void LoadScene(string name)
        {
            if (Engine.inFrame) Engine.pendingScene = name;
            else DoLoad(name);
        }

        internal static void DoLoad(string name)
        {
            // An unregistered scene name still destroys the current root objects and then builds
            // nothing. Unity refuses a scene missing from the build settings with an error and
            // keeps the current scene.
            foreach (var g in Engine.Live().Where(g => g.transform.parent == null && !g.keepOnLoad)) Engine.DestroyNow(g);
            Engine.Print("scene " + name + " loaded");
            if (builders.TryGetValue(name, out var build)) Engine.Deferred(() => { build(); return 0; });
        }
    }
}
