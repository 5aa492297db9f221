/*
 * UI side of level 2: it steps the menu in, shows the bench, applies light choices from the
 * sidebar, and leads from the first bench to the second and then out of the view. OnToolAllDone
 * tells the benches apart by the name of layerBench and brings in either kitNext or kitDone with a
 * jump loop. FORWARD and DONE menu clicks then run the matching finish coroutine. The first finish
 * swaps the benches and moves the view's panel on. The second hides the bench and sidebar, plays a
 * sound and calls PartyManager.OnViewEnd with a fade.
 */
using WFrame;
using UnityEngine;
using System.Collections;

public class PartyUIController : BaseLayerWidget
{
    [Space(10)]
    public GameObject benchFirst;
    public GameObject benchSecond;

    [Space(10)]
    public ActionKit kitNext;
    public ActionKit kitDone;

    PartyManager Manager;
    PartyViewController viewController;

    void Start()
    {
        Manager = PartyManager.Instance;
        viewController = Manager.viewController;

        // Removing each handler before adding it keeps it registered only once.
        OnClickIconHandler -= OnClickSidebarHandler;
        OnClickIconHandler += OnClickSidebarHandler;

        kitMenu.clickItemHandler -= OnClickMenuItem;
        kitMenu.clickItemHandler += OnClickMenuItem;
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
        // The menu steps in here only when the story has not shown it already, or when the story
        // is skipped.
        if (!Manager.showMenuInStoryView || GameKit.DEBUG.NO_STORY)
        {
            kitMenu.StartItemStepIn(1.5f);
        }
    }

    public void ShowBenchIn()
    {
        layerBench.SetActive(true);
        BenchKit bench = layerBench.GetComponent<BenchKit>();
        bench.ShowUI();

    }

    /// <summary>
    /// Returns true only for the DengShi sidebar. For it, the item's target node is shown, the
    /// light animation switches to the clicked index and the current tool is marked done. Every
    /// other sidebar returns false.
    /// </summary>
    bool OnClickSidebarHandler(SidebarData data, GameObject item, int index)
    {
        bool result = false;

        if (data.name == "DengShi")
        {
            result = true;
            data.targetNode.gameObject.SetActive(true);
            viewController.ChangeLightIndex(index);
            SetToolDone(curTool);
        }

        return result;
    }

    void OnClickMenuItem(MenuType type)
    {
        switch (type)
        {
            case MenuType.FORWARD:
                {
                    FinishBenchFirst();
                }
                break;
            case MenuType.DONE:
                {
                    FinishBenchSecond();
                }
                break;
        }
    }

    public override void OnClickSidebarDone()
    {
        base.OnClickSidebarDone();
    }

    public override void OnToolAllDone(bool allDone)
    {
        if (allDone)
        {
            if (layerBench.name == "LayerBench")
            {
                kitNext.MoveIn(0, () =>
                {
                    kitNext.JumpLoop();
                });
            }
            else if (layerBench.name == "LayerBenchSec")
            {
                kitDone.MoveIn(0, () =>
                {
                    kitDone.JumpLoop();
                });
            }
        }
    }

    void FinishBenchFirst()
    {
        StartCoroutine(OnFinishBenchFirst());
    }

    IEnumerator OnFinishBenchFirst()
    {
        float duration = 1.5f;

        BlockLayer.Show("BlockLayer2");

        kitNext.MoveOut();
        ChangeToBench(benchSecond, null, duration);
        // The panel starts moving 0.8 s into the 1.5 s bench change, and input stays blocked for
        // 2.3 s in all.
        yield return new WaitForSeconds(0.8f);
        viewController.ShowNextPanel();
        yield return new WaitForSeconds(duration);

        BlockLayer.Remove();
    }

    void FinishBenchSecond()
    {
        StartCoroutine(OnFinishBenchSecond());
    }

    IEnumerator OnFinishBenchSecond()
    {
        BlockLayer.Show("BlockLayer2");

        // Input is blocked for 0.5 + 1 + 2 = 3.5 s, covering the hiding and the sound before the
        // view ends.
        yield return new WaitForSeconds(0.5f);

        kitDone.MoveOut();
        HideBench();
        HideSidebar();

        yield return new WaitForSeconds(1f);
        AudioManager.Instance.PlaySoundEffect("lv2/6");
        yield return new WaitForSeconds(2f);

        BlockLayer.Remove();
        Manager.OnViewEnd(true);
    }

    public override void UnlockAllSidebarTool()
    {
        base.UnlockAllSidebarTool();
    }

    public override void UnlockAllBenchTool()
    {
        // Unlocks the tools on both benches.
        UnlockBenchTool(benchFirst.transform);
        UnlockBenchTool(benchSecond.transform);
    }
}
