/*
 * Links a UGUIDrag to hit-testing against 2D target colliders. The drag's begin and end events
 * reset and report the touch state. Update runs only while the drag is active and tests the
 * trigger point every frame. A sidebar tool notifies views when it enters a new target. After a
 * touching drag ends, it waits for the return tween and then calls SidebarToolBack on views and
 * layer widgets.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

namespace WFrame
{
    /// <summary>
    /// A dragged tool that touches targets: each frame of a drag it finds the target collider under
    /// its trigger point, raises onHover, paints its painter, and raises onComplete once the
    /// painter is complete. A sidebar tool hands itself to every open view and layer widget.
    /// </summary>
    public class CollisionTriggerTool : MonoBehaviour
    {
        [Serializable]
        public class ToolEvent : UnityEvent<CollisionTriggerTool> { }

        public UGUIDrag drager;
        public Collider2D[] targets = new Collider2D[0];
        public RenderTexturePainter painter;
        public bool isSidebarTool;
        public string startDragVoicePath;

        public UnityEvent onDragStart = new UnityEvent();
        public UnityEvent onDragEnd = new UnityEvent();
        public ToolEvent onHover = new ToolEvent();
        public ToolEvent onComplete = new ToolEvent();

        [HideInInspector]
        public Collider2D currentCollider;

        private bool m_touched;
        private bool m_completed;

        void Awake()
        {
            // drager must be assigned before Awake; the handlers are removed again in OnDestroy.
            drager.onBeginDrag += OnBeginDrag;
            drager.onEndDrag += OnEndDrag;
        }

        void OnDestroy()
        {
            drager.onBeginDrag -= OnBeginDrag;
            drager.onEndDrag -= OnEndDrag;
        }

        public void SetDragEnable(bool enable)
        {
            drager.SetDragEnable(enable);
        }

        private void OnBeginDrag()
        {
            if (!enabled) return;
            // Cleared on every drag; Update sets it when any target is hit. It decides whether the
            // return tween is reported.
            m_touched = false;
            if (!string.IsNullOrEmpty(startDragVoicePath))
            {
                AudioManager.Instance.PlaySoundEffect(startDragVoicePath);
            }
            onDragStart.Invoke();
        }

        private void OnEndDrag()
        {
            if (!enabled) return;
            onDragEnd.Invoke();
            if (isSidebarTool && m_touched)
            {
                // Subscribed only for a drag that touched a target. The handler unsubscribes
                // itself, so it fires once per such drag.
                drager.OnTweenOverAction += OnSidebarToolBack;
            }
            currentCollider = null;
        }

        private void OnSidebarToolBack(UGUIDrag d)
        {
            d.OnTweenOverAction -= OnSidebarToolBack;
            foreach (BaseView view in FindObjectsOfType<BaseView>()) view.SidebarToolBack(d);
            foreach (BaseLayerWidget layer in FindObjectsOfType<BaseLayerWidget>()) layer.SidebarToolBack(d);
        }

        void Update()
        {
            if (!drager.dragging)
            {
                return;
            }
            Vector3 point = drager.TriggerPosition;
            // When targets overlap, the last matching entry in the array wins; null entries are
            // skipped.
            Collider2D hit = targets.LastOrDefault(c => c && c.OverlapPoint(point));
            // True only on a change to a different collider. Frames over A, A, then B give true,
            // false, true.
            bool entered = hit && hit != currentCollider;
            currentCollider = hit;
            if (!hit)
            {
                return;
            }
            m_touched = true;
            if (isSidebarTool && entered)
            {
                foreach (BaseView view in FindObjectsOfType<BaseView>()) view.HoverSidebarNode(this);
            }
            onHover.Invoke(this);
            // m_completed is set once and never cleared in this class, so onComplete fires at most
            // once for the component.
            if (painter && !m_completed && painter.Paint(point))
            {
                m_completed = true;
                onComplete.Invoke(this);
            }
        }
    }
}
