using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace WFrame
{
    /// <summary>
    /// A clickable sprite; while disabled, clicks do nothing.
    /// </summary>
    public class SpriteTouch : MonoBehaviour, IPointerClickHandler
    {
        public UnityEvent onClick = new UnityEvent();

        public void OnPointerClick(PointerEventData eventData)
        {
            if (enabled)
            {
                onClick.Invoke();
            }
        }
    }
}
