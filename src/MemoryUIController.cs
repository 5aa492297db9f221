using WFrame;
using UnityEngine;
using System.Collections;

public class MemoryUIController : BaseLayerWidget
{
    MemoryManager Manager;
    MemoryViewController viewController;

    void Start()
    {
        Manager = MemoryManager.Instance;
        viewController = Manager.viewController;
    }

    #region 传入菜单出现指令接口

    public override void OnEnter()
    {
        StartCoroutine(StartGameUI());
    }

    public override void OnExit()
    {
    }

    #endregion

    IEnumerator StartGameUI()
    {
        yield return new WaitForSeconds(1f);

        // The menu is stepped in here only when the story has not shown it, or when the story is
        // skipped.
        if (!Manager.showMenuInStoryView || GameKit.DEBUG.NO_STORY)
        {
            kitMenu.StartItemStepIn(1.5f);
        }
    }

    protected override void OnSidebarToolBack(UGUIDrag drager)
    {
        // Dropping the Crayon opens its popup with the drag target. Any other tool reopens its own
        // sidebar.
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
