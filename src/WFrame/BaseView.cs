using UnityEngine;

namespace WFrame
{
    /// <summary>
    /// A play view. Sidebar tools hand themselves to every open view.
    /// </summary>
    public class BaseView : MonoBehaviour
    {
        /// <summary>
        /// A sidebar tool came back after being dropped on its target.
        /// </summary>
        protected virtual void OnSidebarToolBack(UGUIDrag drager)
        {
        }

        /// <summary>
        /// A sidebar tool entered one of its target nodes.
        /// </summary>
        protected virtual void OnHoverSidebarNodeHandler(CollisionTriggerTool tool)
        {
        }

        internal void SidebarToolBack(UGUIDrag drager)
        {
            OnSidebarToolBack(drager);
        }

        internal void HoverSidebarNode(CollisionTriggerTool tool)
        {
            OnHoverSidebarNodeHandler(tool);
        }
    }
}
