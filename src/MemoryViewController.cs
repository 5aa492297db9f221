using UnityEngine;
using WFrame;
using DragonBones;

public class MemoryViewController : BaseView
{
    MemoryManager Manager;
    MemoryUIController uiController;

    [Space(10)]
    public ActionKit kitDrawing;

    void Start()
    {
        Manager = MemoryManager.Instance;
        uiController = Manager.uiController;
    }

    #region 传入场景动作指令接口

    /// <summary>
    /// Called from MemoryManager.OnViewStart after the story, and it moves nothing in the scene.
    /// </summary>
    public void OnEnter()
    {

    }

    public void OnExit()
    {

    }

    #endregion
}
