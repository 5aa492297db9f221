// Stand-in for UnityEngine.Events (UnityEvent with runtime and scene-wired listeners),
// UnityEngine.UI (Graphic, Image, Text — a Text shown is printed —, Toggle, Button) and
// UnityEngine.EventSystems (pointer interfaces, PointerEventData, and an EventSystem that sends a
// click or a drag only to active and enabled components not covered by a raycast target drawn
// above them, and says whether the pointer is over a UI raycast target).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        internal readonly List<(Object target, Delegate call)> persistent = new List<(Object, Delegate)>();
        internal UnityEventBase CloneWith(Func<Object, Object> remap)
        {
            var e = (UnityEventBase)Activator.CreateInstance(GetType());
            foreach (var (t, c) in persistent) e.persistent.Add((remap(t), c));
            return e;
        }
        protected IEnumerable<(Object target, Delegate call)> Live() => persistent.Where(p => p.target).ToList();
    }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction a) => calls.Add(a);
        public void RemoveListener(UnityAction a) => calls.Remove(a);
        /// <summary>Scene wiring, as the inspector stores it: a call on a target object, re-pointed when the target is copied.</summary>
        public void AddPersistentListener<T>(T target, Action<T> call) where T : Object => persistent.Add((target, call));
        public void Invoke()
        {
            foreach (var (t, c) in Live()) c.DynamicInvoke(t);
            foreach (var a in calls.ToList()) a();
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> a) => calls.Add(a);
        public void RemoveListener(UnityAction<T0> a) => calls.Remove(a);
        public void AddPersistentListener<T>(T target, Action<T, T0> call) where T : Object => persistent.Add((target, call));
        public void Invoke(T0 arg)
        {
            foreach (var (t, c) in Live()) c.DynamicInvoke(t, arg);
            foreach (var a in calls.ToList()) a(arg);
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
        public Material material;
        public RectTransform rectTransform => transform as RectTransform;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
        public void SetNativeSize() { }
    }

    public class Text : Graphic
    {
        string value = "";
        public string text
        {
            get => value;
            set { this.value = value; if (!string.IsNullOrEmpty(value) && isActiveAndEnabled) Engine.Print("text: " + value); }
        }
    }

    public class Selectable : Behaviour { public bool interactable = true; }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public void OnPointerClick(PointerEventData e) { if (interactable) onClick.Invoke(); }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool> { }
        bool on;
        public ToggleEvent onValueChanged = new ToggleEvent();
        public bool isOn { get => on; set { if (on == value) return; on = value; onValueChanged.Invoke(on); } }
        public void OnPointerClick(PointerEventData e) { if (interactable) isOn = !isOn; }
    }
}

namespace UnityEngine.EventSystems
{
    using UnityEngine.UI;

    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public class BaseEventData { }
    public class PointerEventData : BaseEventData
    {
        public Vector2 position, pressPosition, delta;
        public bool dragging;
    }

    public class EventSystem : Behaviour
    {
        public static EventSystem current => Engine.Live().Select(g => g.GetComponent<EventSystem>()).FirstOrDefault(e => e != null && e.isActiveAndEnabled);

        static Vector2 ScreenOf(Transform t) => Camera.main ? (Vector2)Camera.main.WorldToScreenPoint(t.position) : Vector2.zero;

        static bool Covers(Graphic g, Vector2 screen)
        {
            if (!g.isActiveAndEnabled || !g.raycastTarget || g.rectTransform == null || !Camera.main) return false;
            var s = g.transform.lossyScale; var size = g.rectTransform.sizeDelta;
            var a = Camera.main.WorldToScreenPoint(g.transform.position - new Vector3(size.x * s.x, size.y * s.y) / 2);
            var b = Camera.main.WorldToScreenPoint(g.transform.position + new Vector3(size.x * s.x, size.y * s.y) / 2);
            return screen.x >= Math.Min(a.x, b.x) && screen.x <= Math.Max(a.x, b.x) && screen.y >= Math.Min(a.y, b.y) && screen.y <= Math.Max(a.y, b.y);
        }

        /// <summary>UI draw order: canvases by sorting order, then depth-first, later is above; world objects lie under all UI.</summary>
        static List<Transform> DrawOrder() => Engine.Live().Where(g => g.transform.parent == null && g.GetComponent<Canvas>() != null)
            .OrderBy(g => g.GetComponent<Canvas>().sortingOrder).SelectMany(g => g.transform.Walk()).ToList();

        static bool Related(Transform a, Transform b)
        {
            for (var t = a; t != null; t = t.parent) if (t == b) return true;
            for (var t = b; t != null; t = t.parent) if (t == a) return true;
            return false;
        }

        /// <summary>Whether a raycast target drawn above the object covers its screen point.</summary>
        public static bool IsCovered(GameObject go)
        {
            var order = DrawOrder();
            int mine = order.IndexOf(go.transform);
            var p = ScreenOf(go.transform);
            return order.Skip(mine + 1).Select(t => t.gameObject.GetComponent<Graphic>())
                .Any(g => g != null && !Related(g.transform, go.transform) && Covers(g, p));
        }

        public bool IsPointerOverGameObject() => DrawOrder().Select(t => t.gameObject.GetComponent<Graphic>()).Any(g => g != null && Covers(g, Input.mousePosition));

        /// <summary>Every active handler on the nearest object, from this one up, that has one (as ExecuteEvents does).</summary>
        static List<T> Handlers<T>(GameObject go) where T : class
        {
            for (var t = go.transform; t != null; t = t.parent)
            {
                var hs = t.gameObject.components.OfType<T>().Where(c => c is Behaviour b ? b.isActiveAndEnabled : ((Component)(object)c).gameObject.activeInHierarchy).ToList();
                if (hs.Count > 0) return hs;
            }
            return new List<T>();
        }

        /// <summary>Host side: a click on the object, as a tap at its screen point. Returns false when nothing took it.</summary>
        public static bool Click(GameObject go)
        {
            if (!go.activeInHierarchy || IsCovered(go)) return false;
            var hs = Handlers<IPointerClickHandler>(go);
            foreach (var h in hs) h.OnPointerClick(new PointerEventData { position = ScreenOf(go.transform), pressPosition = ScreenOf(go.transform) });
            return hs.Count > 0;
        }

        /// <summary>Host side: the drag handlers of the object under a drag gesture (none when it is covered).</summary>
        public static (List<IBeginDragHandler> begin, List<IDragHandler> drag, List<IEndDragHandler> end) DragHandlers(GameObject go) =>
            !go.activeInHierarchy || IsCovered(go) ? (new List<IBeginDragHandler>(), new List<IDragHandler>(), new List<IEndDragHandler>())
                : (Handlers<IBeginDragHandler>(go), Handlers<IDragHandler>(go), Handlers<IEndDragHandler>(go));
    }
}
