// The host's part: helpers that build scene objects the way Unity loads them from scene data.
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Player
{
    public static class Stage
    {
        /// <summary>Main camera, the Canvas-tagged canvas (1 unit = 1 screen pixel) and the event system.</summary>
        public static Transform Canvas()
        {
            var cam = new GameObject("Main Camera") { tag = "MainCamera" };
            cam.AddComponent<Camera>();
            cam.transform.position = new Vector3(0, 0, -10);
            new GameObject("EventSystem").AddComponent<EventSystem>();
            var canvas = new GameObject("Canvas") { tag = "Canvas" };
            canvas.AddComponent<Canvas>();
            canvas.transform.localScale = Vector3.one * 0.01f;
            return canvas.transform;
        }

        public static GameObject Go(string name, Transform parent = null, float x = 0, float y = 0, bool active = true)
        {
            var go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent, false);
            go.transform.localPosition = new Vector3(x, y, 0);
            go.SetActive(active);
            return go;
        }

        public static T Add<T>(string name, Transform parent = null, float x = 0, float y = 0, bool active = true) where T : Component =>
            Go(name, parent, x, y, active).AddComponent<T>();

        /// <summary>A UI image of the given size; a raycast target only when asked.</summary>
        public static Image Image(string name, Transform parent, float x, float y, float w, float h, bool raycast = false, bool active = true)
        {
            var img = Add<Image>(name, parent, x, y, active);
            img.rectTransform.sizeDelta = new Vector2(w, h);
            img.raycastTarget = raycast;
            return img;
        }

        public static Button Button(string name, Transform parent, float x, float y, Action onClick, bool active = true)
        {
            var button = Image(name, parent, x, y, 120, 80, true, active).gameObject.AddComponent<Button>();
            button.onClick.AddListener(() => onClick());
            return button;
        }

        /// <summary>A button of a prefab: scene-wired to a component of the same prefab, so copies call their own.</summary>
        public static Button Button<T>(string name, Transform parent, float x, float y, T target, Action<T> call) where T : UnityEngine.Object
        {
            var img = Image(name, parent, x, y, 120, 80, true);
            var button = img.gameObject.AddComponent<Button>();
            button.onClick.AddPersistentListener(target, call);
            return button;
        }

        public static Text Text(string name, Transform parent, float x = 0, float y = 0, bool active = true)
        {
            var t = Add<Text>(name, parent, x, y, active);
            t.raycastTarget = false;
            return t;
        }

        /// <summary>A world sprite with a box collider.</summary>
        public static BoxCollider2D Sprite(string name, Transform parent, float x, float y, float w = 1, float h = 1, bool active = true)
        {
            var go = Go(name, parent, x, y, active);
            go.AddComponent<SpriteRenderer>();
            var c = go.AddComponent<BoxCollider2D>();
            c.size = new Vector2(w, h);
            return c;
        }

        public static ParticleSystem Particle(string name, Transform parent) => Add<ParticleSystem>(name, parent);
    }
}
