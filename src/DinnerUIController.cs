/*
 * Runs the dinner scene's UI phase: on enter it shows the bench after one second and slides the
 * menu in if the story did not already do so. Sidebar clicks, the menu's forward item and the
 * bench's tool-completion callback all lead to the same finish routine. That routine blocks input,
 * hides the bench and ends the view phase through Manager.OnViewEnd. Start caches the manager and
 * view controller from DinnerManager.Instance.
 */
using UnityEngine;
using System.Collections;
using WFrame;
using DG.Tweening;

public class DinnerUIController : BaseLayerWidget
{
    DinnerManager Manager;
    DinnerViewController viewController;

    [Space]
    public GameObject benchFirst;
    public GameObject benchSecond;

    [Space]
    public ActionKit kitNext;

    // ------------------------------------------------------------------------------------------

    void Start()
    {
        Manager = DinnerManager.Instance;
        viewController = Manager.viewController;

        // Removing the handler before adding it keeps a single subscription even if this code runs
        // again.
        OnClickIconHandler -= OnClickSidebarHandler;
        OnClickIconHandler += OnClickSidebarHandler;

        kitMenu.clickItemHandler -= OnClickMenuItem;
        kitMenu.clickItemHandler += OnClickMenuItem;
    }

    public override void OnEnter()
    {
        StartCoroutine(StartGameUI());
    }

    public override void OnExit()
    {
    }

    IEnumerator StartGameUI()
    {
        yield return new WaitForSeconds(1);

        layerBench.SetActive(true);
        BenchKit benchKit = layerBench.GetComponent<BenchKit>();
        benchKit.ShowUI();

		// The menu appears here only when the story did not already show it, or when the story is
		// skipped.
		if (!Manager.showMenuInStoryView || GameKit.DEBUG.NO_STORY) {kitMenu.StartItemStepIn (1.5f);}
    }

    bool OnClickSidebarHandler(SidebarData data, GameObject item, int index)
    {
        bool click = false;
        // Only the "DengShi" item is handled here: its target node is activated and true is
        // returned, while every other item returns false.
        if (data.name == "DengShi")
        {
            click = true;
            data.targetNode.gameObject.SetActive(true);
        }

        return click;
    }

    void OnClickMenuItem(MenuType type)
    {
        switch (type)
        {
            case MenuType.FORWARD:
                FinishBenchFirst();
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
            // Benches are told apart by their GameObject name, so a bench with any other name does
            // nothing when its tools are done.
            if (layerBench.name == "LayerBench")
            {
                FinishBenchFirst();
            }
            else if (layerBench.name == "LayerBenchSec")
            {
                StartCoroutine(OnFinishBenchSecond());
            }
        }
    }

    void FinishBenchFirst()
    {
        StartCoroutine(OnFinishBenchFirst());
    }

    IEnumerator OnFinishBenchFirst()
    {
        // Finishing the first bench reuses the second bench's routine, so both end the same way.
        yield return OnFinishBenchSecond();
    }

    IEnumerator OnFinishBenchSecond()
    {
        BlockLayer.Show("BlockLayer2");

        yield return new WaitForSeconds(0.5f);

        HideBench();

        // Input stays blocked for 0.5 + 0.8 + 1 = 2.3 seconds in total before the view phase ends.
        yield return new WaitForSeconds(0.8f);

        yield return new WaitForSeconds(1);

        BlockLayer.Remove();

        Manager.OnViewEnd();
    }

    public override void UnlockAllSidebarTool()
    {
        base.UnlockAllSidebarTool();
    }

    public override void UnlockAllBenchTool()
    {
        // Only the first bench's tools are unlocked.
        UnlockBenchTool(benchFirst.transform);
    }
}
