using System.Collections;
using UnityEngine;
using WFrame;

/// <summary>
/// Tool layer of level 6: the bench shows a second after entering, and the view ends once every
/// tool of LayerBench is done.
/// </summary>
public class DialogueUIController : BaseLayerWidget
{
    DialogueManager Manager;

    void Start()
    {
        Manager = DialogueManager.Instance;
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
        layerBench.GetComponent<BenchKit>().ShowUI();
        if (!Manager.showMenuInStoryView || GameKit.DEBUG.NO_STORY)
        {
            kitMenu.StartItemStepIn(1.5f);
        }
    }

    public override void OnToolAllDone(bool allDone)
    {
        if (allDone && layerBench.name == "LayerBench")
        {
            StartCoroutine(OnFinishBench());
        }
    }

    IEnumerator OnFinishBench()
    {
        BlockLayer.Show("BlockLayer2");
        yield return new WaitForSeconds(0.5f);
        HideBench();
        yield return new WaitForSeconds(1f);
        BlockLayer.Remove();
        Manager.OnViewEnd();
    }
}
