using System.Collections;
using UnityEngine;
using WFrame;

/// <summary>
/// Story of level 6: the first part hands over to the spell-casting view, and the end of the story
/// hands back to the manager.
/// </summary>
public class DialogueStoryController : BaseStoryView
{
    DialogueManager Manager;
    DialogueUIController uiController;

    void Start()
    {
        Manager = DialogueManager.Instance;
        uiController = Manager.uiController;
    }

    public override void OnEnter()
    {
        storyPanel.SetActive(true);
        if (Manager.showMenuInStoryView)
        {
            uiController.kitMenu.StartItemStepIn(0.5f);
        }
        StartCoroutine(StartAnim());
    }

    public override void OnExit()
    {
        storyPanel.SetActive(false);
    }

    protected override IEnumerator OnFinishAnimFirst()
    {
        yield return new WaitForSeconds(0f);
        Manager.OnStoryEnd();
    }

    protected override IEnumerator OnFinishStory()
    {
        yield return new WaitForSeconds(0f);
        Manager.OnStoryEnd();
    }
}
