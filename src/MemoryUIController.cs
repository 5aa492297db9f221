/*
 * UI side of level 3: it steps the menu in, shows the bench, and leads from the first bench to the
 * second and then out of the view. OnToolAllDone tells the benches apart by the name of
 * layerBench. On the first bench it slides kitNext in, and a FORWARD menu click moves to
 * benchSecond. On the second it hides the bench and calls MemoryManager.OnViewEnd.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using WFrame;

public partial class MemoryUIController : BaseLayerWidget
{
    [Space]
    public GameObject benchFirst;
    public GameObject benchSecond;

    [Space]
    public ActionKit kitNext;

    private MemoryManager Manager;
    private MemoryViewController viewController;

    private void Start()
    {
        Manager = MemoryManager.Instance;
        viewController = Manager.viewController;

        // Removing the handler before adding it keeps it registered only once.
        kitMenu.clickItemHandler -= OnClickMenuItem;
        kitMenu.clickItemHandler += OnClickMenuItem;

        if (GameKit.isEditor)
        {

        }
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

    private void OnClickMenuItem(MenuType type)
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
            if (layerBench.name == "LayerBench")
            {
                kitNext.MoveIn(0f, ()=> {
                });
            }
            else if (layerBench.name == "LayerBenchSec")
            {
                StartCoroutine(OnFinishBenchSecond());
            }
        }
    }

    #region FinishBench

    void FinishBenchFirst()
    {
        StartCoroutine(OnFinishBenchFirst());
    }

    IEnumerator OnFinishBenchFirst()
    {
        float duration = 1.5f;
        BlockLayer.Show("BlockLayer2");
        kitNext.MoveOut();
        // The bench change takes 1.5 s, and input stays blocked for 0.8 + 1.5 = 2.3 s to cover it.
        ChangeToBench(benchSecond, null, duration);
        yield return new WaitForSeconds(0.8f);
        yield return new WaitForSeconds(duration);
        BlockLayer.Remove();
    }

    IEnumerator OnFinishBenchSecond()
    {
        BlockLayer.Show("BlockLayer2");
        yield return new WaitForSeconds(0.5f);
        // Input is blocked for 0.5 + 2 s around hiding the bench, and then the view phase ends.
        HideBench();
        yield return new WaitForSeconds(2.0f);
        BlockLayer.Remove();
        Manager.OnViewEnd();
    }
    #endregion

    public override void UnlockAllSidebarTool()
    {
        base.UnlockAllSidebarTool();
    }

    public override void UnlockAllBenchTool()
    {
        // Only the first bench's tools are unlocked here.
        UnlockBenchTool(benchFirst.transform);
    }
}
