/*
 * Provides the dressup level's UI layer. OnEnter waits 1 s, shows the bench and may step in the
 * menu. When all tools report done, the active bench's name picks a finishing routine. That
 * routine hides the bench, moves the model out and ends the view phase with a fade.
 */
using UnityEngine;
using System.Collections;
using WFrame;

public class DressupUIController : BaseLayerWidget
{
    [Space]
    public GameObject benchFirst;
    public GameObject benchSecond;
    DressupManager Manager;

    // Use this for initialization
    void Start ()
    {
        Manager = DressupManager.Instance;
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

        layerBench.SetActive(true);
        BenchKit bench = layerBench.GetComponent<BenchKit>();
        bench.ShowUI();

        // The menu is stepped in here only when the story did not already do it, or when the story
        // is skipped.
        if (!Manager.showMenuInStoryView || GameKit.DEBUG.NO_STORY)
        {
            kitMenu.StartItemStepIn(1.5f);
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
            // The bench object's name selects the routine. Any other name does nothing.
            if (layerBench.name == "LayerBench")
            {
                StartCoroutine(OnFinishBenchFirst());
            }
            else if (layerBench.name == "LayerDressup")
            {
                StartCoroutine(OnFinishBenchSecond());
            }
        }
    }

    IEnumerator OnFinishBenchFirst()
    {
        // The first bench runs the same finishing sequence as the second.
        yield return OnFinishBenchSecond();

    }

    IEnumerator OnFinishBenchSecond()
    {
        AudioManager.Instance.PlaySoundEffect("lv4/6");
        BlockLayer.Show("BlockLayer2");
        yield return new WaitForSeconds(0.5f);

        HideBench();
        yield return new WaitForSeconds(1f);

        Manager.viewController.kitModel.MoveOut();
        yield return new WaitForSeconds(1f);
        BlockLayer.Remove();
        // true routes through the manager's 1-second black fade.
        Manager.OnViewEnd(true);
    }

    public override void UnlockAllSidebarTool()
    {
        base.UnlockAllSidebarTool();
    }

    public override void UnlockAllBenchTool()
    {
        // Only the tools under benchFirst are unlocked.
        UnlockBenchTool(benchFirst.transform);
    }
}
