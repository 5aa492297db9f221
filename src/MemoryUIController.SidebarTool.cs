/*
 * Handles a sidebar tool dragged back: the Crayon dragger opens the crayon popup with its drag
 * target, and any other dragger reloads the sidebar from its SidebarData.
 */
using WFrame;
using UnityEngine;
using System.Collections;

public partial class MemoryUIController : BaseLayerWidget
{
    protected override void OnSidebarToolBack(UGUIDrag drager)
    {
        if (drager.name == "Crayon")
        {
            // dragger target object is dragger own reward item
            BasePopUp.Show<CrayonPopupController>("MemoryCrayonPopup", drager.dragTarget);
        }
        else
        {
            SidebarData data = drager.gameObject.GetComponent<SidebarData>();
            SwitchToSidebar(true);
            ReloadSidebar(data);
        }
    }
}
