/*
 * Plays the level 2 story in parts, using the step coroutines of BaseStoryView. The first part
 * ends by calling PartyManager.OnStoryEnd, which passes control to the view. The second part moves
 * the view's panel to its final spot, shows the characters and plays a scripted dialogue before
 * the base step runs. Each line of the dialogue sets the speaker's idle animation, plays a
 * numbered animation and waits for ShowPanel to finish. Start hides every character until then and
 * borrows the view's kitPanel.
 */
using UnityEngine;
using System.Collections;
using WFrame;
using DragonBones;

public class PartyStoryController : BaseStoryView
{
    PartyManager Manager;
    PartyViewController viewController;
    PartyUIController uiController;

    [Space(10)]
    public TalkingDragon talkSelena;
    public TalkingDragon talkHeidi;
    public TalkingDragon talkJacob;
    public UnityArmatureComponent[] animNPC;

    /// <summary>
    /// Taken from the view controller in Start; it slides in partway through the dialogue.
    /// </summary>
    private ActionKit kitPanel;

    void Start()
    {
        Manager = PartyManager.Instance;
        uiController = Manager.uiController;
        viewController = Manager.viewController;

        // This reads viewController.kitPanel, so the view controller reference must already be
        // set.
        kitPanel = viewController.kitPanel;
   
        ShowAnimModel(false);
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

    /// <summary>
    /// Shows or hides every NPC armature and the three speakers' models together.
    /// </summary>
    void ShowAnimModel(bool visible)
    {
        for (int i = 0; i < animNPC.Length; i++)
        {
            animNPC[i].gameObject.SetActive(visible);
        }
        talkSelena.animModel.gameObject.SetActive(visible);
        talkHeidi.animModel.gameObject.SetActive(visible);
        talkJacob.animModel.gameObject.SetActive(visible);
    }
  
    protected override IEnumerator OnStartAnimFirst()
    {
        yield return base.OnStartAnimFirst();
    }

    /// <summary>
    /// Ending the first part hands control to the manager.
    /// </summary>
    protected override IEnumerator OnFinishAnimFirst()
    {
        yield return new WaitForSeconds(0f);

        Manager.OnStoryEnd();
    }

    protected override IEnumerator OnStartAnimSecond()
    {
        viewController.MoveToFinish();
        ShowAnimModel(true);

        yield return new WaitForSeconds(0.5f);

        // The speakers arrive one after the other, each waiting for its kit's move duration.
        talkSelena.kitModel.MoveIn();
        yield return new WaitForSeconds(talkSelena.kitModel.duration);
        talkHeidi.kitModel.MoveIn();
        yield return new WaitForSeconds(talkHeidi.kitModel.duration);

        // Every line follows the same pattern: set strAnimHuXi, play the numbered animation, fill
        // the base text, effect and duration fields, then wait for ShowPanel to finish.
        talkHeidi.strAnimHuXi = "moren";
        talkHeidi.PlayAnimation("1", 1, true);
        text = "Selena! This is awesome!";
        effect = "anim/lv2/1";
        duration = 2f;
        yield return talkHeidi.ShowPanel(text, effect, duration);

        talkSelena.strAnimHuXi = "moren1";
        talkSelena.PlayAnimation("2", 1, true);
        text = "So glad you like it. Oh! People are arriving already.";
        effect = "anim/lv2/2";
        duration = 3f;
        yield return talkSelena.ShowPanel(text, effect, duration);

        talkSelena.strAnimHuXi = "moren2";
        talkSelena.PlayAnimation("3", 1, true);
        talkHeidi.kitModel.MoveOut();
        kitPanel.MoveIn();
        // The dialogue resumes halfway through the panel's move-in.
        yield return new WaitForSeconds(kitPanel.duration / 2f);

        // The speaker's armature runs at 0.8 speed for the split line and goes back to 1 right
        // after it.
        talkSelena.animModel.timeScale = 0.8f;
        // The 5 s line is split in two: 5 - second = 4 s for the first sentence and second = 1 s
        // for "My name's Selena."
        float second = 1f;
        text = "You made it! Oh, I didn't get a chance to introduce myself last time.";
        effect = "anim/lv2/3";
        duration = 5f - second;
        yield return talkSelena.ShowPanel(text, effect, duration, false);

        text = "My name's Selena.";
        effect = string.Empty;
        duration = second;
        yield return talkSelena.ShowPanel(text, effect, duration);

        talkSelena.animModel.timeScale = 1f;

        talkJacob.strAnimHuXi = "moren";
        talkJacob.PlayAnimation("4", 1, true);
        text = "Hmmm...Selena. So nice to finally meet you..";
        effect = "anim/lv2/4";
        duration = 4f;
        yield return talkJacob.ShowPanel(text, effect, duration);

        talkSelena.strAnimHuXi = "moren2";
        talkSelena.PlayAnimation("5", 1, true);
        text = "Oh, me...me too. Are you having a good time?";
        effect = "anim/lv2/5";
        duration = 4f;
        yield return talkSelena.ShowPanel(text, effect, duration);

        talkJacob.strAnimHuXi = "moren";
        talkJacob.PlayAnimation("6", 1, true);
        text = "You look so familiar.";
        effect = "anim/lv2/6";
        duration = 1f;
        yield return talkJacob.ShowPanel(text, effect, duration);

        talkSelena.strAnimHuXi = "moren2";
        talkSelena.PlayAnimation("7", 1, true);
        text = "Well...";
        effect = "anim/lv2/7";
        duration = 1f;
        yield return talkSelena.ShowPanel(text, effect, duration);

        talkJacob.strAnimHuXi = "moren";
        talkJacob.PlayAnimation("8", 1, true);
        text = "Sorry, but if you’ll excuse me, I need to leave now. See you soon.";
        effect = "anim/lv2/8";
        duration = 5f;
        yield return talkJacob.ShowPanel(text, effect, duration);

        talkSelena.strAnimHuXi = "moren3";
        talkSelena.PlayAnimation("9", 1, true);
        text = "What?...Okay, see you...";
        effect = "anim/lv2/9";
        duration = 3f;
        yield return talkSelena.ShowPanel(text, effect, duration);

        // Only talkJacob leaves here. talkSelena stays on screen until the third part moves her
        // out.
        talkJacob.kitModel.MoveOut();
        yield return new WaitForSeconds(talkJacob.kitModel.duration);

        yield return base.OnStartAnimSecond();
    }
    protected override IEnumerator OnFinishAnimSecond()
    {
        yield return new WaitForSeconds(0f);

        yield return base.OnFinishAnimSecond();
    }
    protected override IEnumerator OnStartAnimThird()
    {
        // The third part starts only after talkSelena's model has finished moving out.
        talkSelena.kitModel.MoveOut();
        yield return new WaitForSeconds(talkSelena.kitModel.duration);

        yield return base.OnStartAnimThird();
    }
    protected override IEnumerator OnFinishAnimThird()
    {
        yield return new WaitForSeconds(0f);

        yield return base.OnFinishAnimThird();
    }

    /// <summary>
    /// The end of the story also reports through OnStoryEnd, where nextStep chooses between the
    /// view and the end of the module.
    /// </summary>
    protected override IEnumerator OnFinishStory()
    {
        yield return new WaitForSeconds(0f);

        Manager.OnStoryEnd();
    }

    #endregion
}
