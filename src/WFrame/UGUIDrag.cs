/*
 * Moves dragTarget in world space under the pointer through the EventSystem drag callbacks. It
 * records a home position on the first drag and tweens back there on release. The internal begin
 * and end events serve CollisionTriggerTool. OnTweenOverAction fires when the return tween
 * finishes.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

namespace WFrame
{
    /// <summary>
    /// Drags dragTarget with the pointer and tweens it back to where it started on release.
    /// </summary>
    public class UGUIDrag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public RectTransform dragTarget;
        /// <summary>
        /// The point that touches targets; the drag target itself when not set.
        /// </summary>
        public Transform triggerPoint;
        public float backDuration = 0.3f;

        [HideInInspector]
        public Vector3 originToTriggerOffset;

        public event Action<UGUIDrag> OnTweenOverAction;
        internal event Action onBeginDrag;
        internal event Action onEndDrag;

        private Vector3 m_home;
        private Vector3 m_grab;
        private bool m_homeSet;
        private bool m_dragEnable = true;

        public bool dragging { get; private set; }

        public Vector3 TriggerPosition
        {
            get { return triggerPoint ? triggerPoint.position : dragTarget.position; }
        }

        public void SetDragEnable(bool enable)
        {
            m_dragEnable = enable;
        }

        private static Vector3 World(PointerEventData eventData)
        {
            // Uses Camera.main, which must exist during a drag; callers keep only x and y of the
            // result.
            return Camera.main.ScreenToWorldPoint(eventData.position);
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            if (!m_dragEnable || !enabled)
            {
                return;
            }
            // Home is recorded once, so every later drag returns to where the first drag began.
            if (!m_homeSet)
            {
                m_home = dragTarget.position;
                m_homeSet = true;
            }
            dragTarget.DOKill();
            dragging = true;
            Vector3 world = World(eventData);
            // Keeps the pointer's grip offset and the target's own z. Target at (2,1) grabbed at
            // (1.5,1) gives m_grab (0.5,0); pointer at (3,2) then puts the target at (3.5,2).
            m_grab = dragTarget.position - new Vector3(world.x, world.y, dragTarget.position.z);
            // Offset from the target to its trigger point at drag start; it is zero when
            // triggerPoint is not set.
            originToTriggerOffset = dragTarget.position - TriggerPosition;
            if (onBeginDrag != null) onBeginDrag();
        }

        public void OnDrag(PointerEventData eventData)
        {
            // A drag that began while disabled never set dragging, so it is ignored to its end.
            if (!dragging || !m_dragEnable)
            {
                return;
            }
            Vector3 world = World(eventData);
            dragTarget.position = new Vector3(world.x, world.y, dragTarget.position.z) + m_grab;
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            if (!dragging)
            {
                return;
            }
            dragging = false;
            if (onEndDrag != null) onEndDrag();
            // With dragging disabled, the target stays where it was dropped and OnTweenOverAction
            // is not raised.
            if (m_dragEnable)
            {
                BackPosition();
            }
        }

        public void BackPosition()
        {
            dragging = false;
            dragTarget.DOKill();
            // Before any drag has set home, the tween targets the current position, so nothing
            // moves but OnTweenOverAction still fires after backDuration.
            dragTarget.DOMove(m_homeSet ? m_home : dragTarget.position, backDuration).OnComplete(() =>
            {
                if (OnTweenOverAction != null)
                {
                    OnTweenOverAction(this);
                }
            });
        }
    }
}
