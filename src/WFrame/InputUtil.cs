using UnityEngine.EventSystems;

namespace WFrame
{
    public static class InputUtil
    {
        /// <summary>
        /// True when the pointer is over a UI raycast target.
        /// </summary>
        public static bool CheckMouseOnUI()
        {
            return EventSystem.current != null && EventSystem.current.IsPointerOverGameObject();
        }
    }
}
