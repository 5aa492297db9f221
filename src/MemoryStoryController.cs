/*
 * Plays the level 3 story. OnEnter can step the menu in early, then starts the base StartAnim.
 * When the story finishes it reports back through MemoryManager.OnStoryEnd. Start reads its
 * references from MemoryManager.Instance.
 */
using UnityEngine;
using System.Collections;
using WFrame;

public class MemoryStoryController : BaseStoryView
{
    MemoryManager Manager;
    MemoryViewController viewController;
    MemoryUIController uiController;

    void Start()
    {
        Manager = MemoryManager.Instance;
        uiController = Manager.uiController;
        viewController = Manager.viewController;
    }

    #region 传入剧情播放指令接口

    public override void OnEnter()
    {
        if (Manager.showMenuInStoryView)
        {
            uiController.kitMenu.StartItemStepIn(0.5f);
        }

        StartCoroutine(StartAnim());
    }

    public override void OnExit()
    {

    }


    protected override IEnumerator OnFinishStory()
    {
        yield return new WaitForSeconds(0f);

        Manager.OnStoryEnd();
    }

    #endregion
}
