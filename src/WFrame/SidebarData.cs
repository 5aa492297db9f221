using UnityEngine;

namespace WFrame
{
    /// <summary>
    /// On a sidebar tool: the icons its sidebar offers and the node they dress.
    /// </summary>
    public class SidebarData : MonoBehaviour
    {
        public GameObject[] icons = new GameObject[0];
        public TargetNode targetNode;
    }
}
