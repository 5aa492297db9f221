/*
 * Runs the play-view UI for the dressup level. OnEnter opens the bench after a second and steps
 * the menu in unless the story view already did. When all tools on the current bench are done, it
 * blocks input, hides the bench, plays a sound and asks MakeupManager to end the view with a fade.
 * Unlock requests from the manager are passed to the base sidebar unlock or to the first bench.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DragonBones;
using WFrame;

public class MakeupUIController : BaseLayerWidget
{
    [Space]
    public GameObject benchFirst;
    public GameObject benchSecond;

    private MakeupManager Manager;

    #region Unity cycle
    void Start()
    {
        Manager = MakeupManager.Instance;

        if (GameKit.isEditor)
        {
        }
    }
    #endregion Unity cycle

    #region layer widget
    public override void OnEnter()
    {
        StartCoroutine(StartGameUI());
    }

    public override void OnExit()
    { 
    }
    #endregion layer widget

    #region logic
    private IEnumerator StartGameUI()
    {
        yield return new WaitForSeconds(1);
        // The bench layer is activated before its BenchKit is fetched, and ShowUI is called on it.
        // This assumes a BenchKit sits on the same object.
        layerBench.SetActive(true);
        BenchKit benchKit = layerBench.GetComponent<BenchKit>();
        benchKit.ShowUI();
        // The menu steps in here only if the story view did not show it, or if the story is
        // skipped entirely.
        if (!Manager.showMenuInStoryView || GameKit.DEBUG.NO_STORY)
        {
            kitMenu.StartItemStepIn(1.5f);
        }
    }
    #endregion logic

    #region callback
    /// <summary>
    /// Raises the sidebar done event.
    /// </summary>
    public override void OnClickSidebarDone()
    {
        base.OnClickSidebarDone();
    }

    /// <summary>
    /// Raises the tool all done event.
    /// </summary>
    /// <param name="allDone">If set to <c>true</c> all done.</param>
    public override void OnToolAllDone(bool allDone)
    {
        if (allDone)
        {
            // The bench is recognised by its object name. A bench with any other name, or a false
            // allDone, starts nothing.
            if (layerBench.name == "LayerBench")
            {
                StartCoroutine(OnFinishBenchFirst());
            }
            else if (layerBench.name == "LayerMakeup")
            {

                StartCoroutine(OnFinishBenchSecond());
            }
        }
    }
    #endregion callback

    private IEnumerator OnFinishBenchFirst()
    {
        // The first bench runs the same finishing sequence as the second.
        yield return OnFinishBenchSecond();
    }

    private IEnumerator OnFinishBenchSecond()
    {
        // Input stays blocked for the whole 2.5 s sequence and is released just before the manager
        // is told the view has ended.
        BlockLayer.Show("BlockLayer2");

        yield return new WaitForSeconds(0.5f);
        HideBench();
        yield return new WaitForSeconds(1);
        AudioManager.Instance.PlaySoundEffect("lv1/3");
        yield return new WaitForSeconds(1);
        BlockLayer.Remove();
        Manager.OnViewEnd(true);
    }

    /// <summary>
    /// Unlocks the all sidebar tool.
    /// </summary>
    public override void UnlockAllSidebarTool()
    {
        base.UnlockAllSidebarTool();
    }

    /// <summary>
    /// Unlocks the all bench tool.
    /// </summary>
    public override void UnlockAllBenchTool()
    {
        // Only benchFirst's tools are unlocked; benchSecond is not touched here.
        UnlockBenchTool(benchFirst.transform);
    }
}
