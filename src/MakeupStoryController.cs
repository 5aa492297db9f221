/*
 * Plays the level's two scripted story parts as coroutines on top of BaseStoryView. Start caches
 * the manager and its controllers and sets each speaker's idle animation name. Each part turns on
 * its page layers, plays speaker animations and steps through dialogue panels one at a time,
 * yielding on each ShowPanel so lines play in order. It then calls the base coroutine. The finish
 * overrides send control back to MakeupManager.OnStoryEnd, which chooses the next part from
 * nextStep.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using WFrame;
using DG.Tweening;

public class MakeupStoryController : BaseStoryView
{
    private MakeupManager Manager;
    private MakeupViewController viewController;
    private MakeupUIController uiController;

    [Space]
    public GameObject layerPage1;

    public GameObject layerPage2;
    public GameObject layerPage2Item1;
    public GameObject layerPage2Item2;

    public TalkingDragon talkSelena;
    public TalkingDragon talkHeidi;
    public TalkingDragon talkTeacher;
    public TalkingDragon talkJacob;

    public TalkingDragon talkSelena2;
    public TalkingDragon talkHeidi2;

    #region Unity cycle
    void Start()
    {
        // Depends on MakeupManager.Awake having set Instance; the manager's controller fields must
        // be assigned in the scene.
        Manager = MakeupManager.Instance;
        this.uiController = Manager.uiController;
        this.viewController = Manager.viewController;

        // Idle animation names for page 1's four speakers. talkSelena2's idle name is set again
        // before several of its page 2 lines.
        talkSelena.strAnimHuXi = "lv1_s_huxi";
        talkHeidi.strAnimHuXi = "h_huxi";
        talkTeacher.strAnimHuXi = "moren";
        talkJacob.strAnimHuXi = "moren";

        storyPanel.SetActive(true);
        layerPage1.SetActive(true);


    }
    #endregion Unity cycle

    #region enter & exit
    public override void OnEnter()
    {
        storyPanel.SetActive(true);
        // The menu steps in here only when the manager asks for it in the story view;
        // MakeupUIController skips its own step-in in that case.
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
    #endregion enter & exit
    protected override IEnumerator OnStartAnimFirst()
    {
        #region page 1
        // init page
        layerPage1.SetActive(true);
        layerPage2.SetActive(false);

        // The opening plays at 0.8 speed with the ring sound, and talkHeidi slides in 1.5 s later.
        talkSelena.PlayAnimation("lv1_na_qi_dian_hua", 1, true);
        talkSelena.animModel.timeScale = 0.8f;
        AudioManager.Instance.PlaySoundEffect("effect/4007/phone_ring");
        yield return new WaitForSeconds(1.5f);
        talkHeidi.kitModel.MoveIn();

        // Waiting for the kit's own duration plus 0.5 s keeps the first line from starting while
        // the slide is still moving.
        yield return new WaitForSeconds(talkHeidi.kitModel.duration);
        yield return new WaitForSeconds(0.5f);

        #region talk
        talkSelena.PlayAnimation("lv1_s_talk_1", 1, true);
        // text, effect and duration are shared fields, reset before each ShowPanel. Each yield
        // waits for that panel before the next speaker animates.
        text = "Heidi? What’s up?";
        effect = "anim/lv1/A/1";
        duration = 1f;
        yield return talkSelena.ShowPanel(text, effect, duration);
        talkHeidi.PlayAnimation("h_talk_1", 1, true);
        talkHeidi.animModel.timeScale = 0.8f;
        text = "Selena! I gotta tell you this, we are having a transfer student coming today!";
        effect = "anim/lv1/A/2";
        duration = 4f;
        yield return talkHeidi.ShowPanel(text, effect, duration);

        talkSelena.PlayAnimation("lv1_s_talk_2", 1, true);
        text = "What’s the big deal?";
        effect = "anim/lv1/A/3";
        duration = 1f;
        yield return talkSelena.ShowPanel(text, effect, duration);
        talkHeidi.PlayAnimation("h_talk_2", 1, true);
        text = "Don’t be such a fool. He’s unbelievablely cute.";
        effect = "anim/lv1/A/4";
        duration = 3f;
        yield return talkHeidi.ShowPanel(text, effect, duration);

        talkSelena.PlayAnimation("lv1_s_talk_3", 1, true);
        text = "Really?! I'll be right back, lemme put on some makeup.";
        effect = "anim/lv1/A/5";
        duration = 3f;
        yield return talkSelena.ShowPanel(text, effect, duration);
        talkHeidi.PlayAnimation("h_talk_3", 1, true);
        text = "I know, right?";
        effect = "anim/lv1/A/6";
        duration = 2f;
        yield return talkHeidi.ShowPanel(text, effect, duration);
        #endregion talk
        // Both speakers leave one after the other, each followed by its move-out time and half a
        // second, before page 1 is hidden.
        talkHeidi.kitModel.MoveOut();
        yield return new WaitForSeconds(talkHeidi.kitModel.duration);
        yield return new WaitForSeconds(0.5f);

        talkSelena.kitModel.MoveOut();
        yield return new WaitForSeconds(talkSelena.kitModel.duration);
        yield return new WaitForSeconds(0.5f);
        #endregion page 1
        layerPage1.SetActive(false);

        // The base coroutine runs last, after the page is cleared.
        yield return base.OnStartAnimFirst();
    }

    protected override IEnumerator OnFinishAnimFirst()
    {
        yield return new WaitForSeconds(0f);
        // The zero wait only turns this into a coroutine before control goes back to the manager.
        Manager.OnStoryEnd();
    }

    /// <summary>
    /// page 2
    /// </summary>
    /// <returns></returns>
    protected override IEnumerator OnStartAnimSecond()
    {
        // init page
        layerPage1.SetActive(false);
        layerPage2.SetActive(true);
        // Page 2 starts with item 1 shown and item 2 hidden.
        ShowPage2Item2(false);

        #region page 2_1
        #region talk
        yield return new WaitForSeconds(1);
        // The teacher's line, then talkJacob's, each at normal speed.
        talkTeacher.PlayAnimation("1", 1, true);
        talkTeacher.animModel.timeScale = 1f;
        text = "We have a new student coming today. Let us know more about you.";
        effect = "anim/lv1/B/1";
        duration = 4f;
        yield return talkTeacher.ShowPanel(text, effect, duration);
        talkJacob.PlayAnimation("2", 1, true);
        talkJacob.animModel.timeScale = 1f;
        text = "Hi, My name’s Jacob. Nice to meet you all.";
        effect = "anim/lv1/B/2";
        duration = 3f;
        yield return talkJacob.ShowPanel(text, effect, duration);

        #endregion talk
        #endregion page 2

        #region page 2_2
        // Switches to item 2 for the four-line exchange that follows.
        ShowPage2Item2(true);

        #region talk
        yield return new WaitForSeconds(0.5f);
        // talkSelena2's idle name is reassigned before the PlayAnimation call that uses it.
        // Several lines show their panel on talkHeidi2 while talkSelena2 animates.
        talkSelena2.strAnimHuXi = "moren1";
        talkSelena2.PlayAnimation("3", 1, true);
        talkSelena2.animModel.timeScale = 0.8f;
        text = "What did I tell you?";
        effect = "anim/lv1/B/3";
        duration = 1f;
        yield return talkHeidi2.ShowPanel(text, effect, duration);
        talkSelena2.strAnimHuXi = "moren2";
        talkSelena2.PlayAnimation("4", 1, true);
        text = "You’re right. He’s definitely cute...";
        effect = "anim/lv1/B/4";
        duration = 3f;
        yield return talkSelena2.ShowPanel(text, effect, duration);

        talkSelena2.strAnimHuXi = "moren3";
        talkSelena2.PlayAnimation("5", 1, true);
        text = "Wait, did I just see him stare at you?! OK...he is staring at you NOW!";
        effect = "anim/lv1/B/5";
        duration = 4f;
        yield return talkHeidi2.ShowPanel(text, effect, duration);
        talkSelena2.PlayAnimation("6", 1, true);
        text = "You gotta be kidding me.";
        effect = "anim/lv1/B/6";
        duration = 2f;
        yield return talkSelena2.ShowPanel(text, effect, duration);

        #endregion talk
        #endregion page_2_2

        #region page 2_3
        // Returns to item 1 and zooms it to twice its scale while moving it to (-275, -145). Both
        // tweens take 1 s and run in parallel, which the next 1 s wait matches.
        ShowPage2Item2(false);
        #region talk
        layerPage2Item1.transform.DOScale(Vector3.one * 2, 1);
        layerPage2Item1.transform.DOLocalMove(new Vector3(-275, -145, 0), 1);
        yield return new WaitForSeconds(1);
        talkJacob.PlayAnimation("ding_zhe", 1, true);
        yield return new WaitForSeconds(2);
        // Item 2 returns three seconds after the zoom starts: 1 s for the zoom and 2 s for the
        // "ding_zhe" animation.
        ShowPage2Item2(true);

        yield return new WaitForSeconds(1);
        talkSelena2.PlayAnimation("7", 1, true);
        text = "He really is looking at me.";
        effect = "anim/lv1/B/7";
        duration = 2f;
        yield return talkSelena2.ShowPanel(text, effect, duration);
        talkSelena2.strAnimHuXi = "moren3";
        talkSelena2.PlayAnimation("8", 1, true);
        text = "oh wow...";
        effect = "anim/lv1/B/8";
        duration = 1f;
        yield return talkHeidi2.ShowPanel(text, effect, duration);

        talkSelena2.PlayAnimation("9", 1, true);
        // One 5-second line is split over two panels. The first gets 5 - 2 = 3 s and passes false
        // as an extra argument; the second gets the remaining 2 s.
        float second = 2f;
        text = "I think we should throw a welcome party for him.";
        effect = "anim/lv1/B/9";
        duration = 5 - second;
        yield return talkSelena2.ShowPanel(text, effect, duration, false);
        text = "He looks a little bit lonely and...detached.";
        effect = "";
        duration = second;
        yield return talkSelena2.ShowPanel(text, effect, duration);

        talkSelena2.strAnimHuXi = "moren3";
        talkSelena2.PlayAnimation("10", 1, true);
        text = "Okay, let’s do this!";
        effect = "anim/lv1/B/10";
        duration = 2f;
        yield return talkHeidi2.ShowPanel(text, effect, duration);
        #endregion talk
        #endregion page_2_3

        // After a 1-second pause, the base second-part coroutine runs.
        yield return new WaitForSeconds(1);
        yield return base.OnStartAnimSecond();
    }

    void ShowPage2Item2(bool visible)
    {
        // Exactly one of the two page 2 items is active at any time; true shows item 2 and hides
        // item 1.
        layerPage2Item1.SetActive(!visible);
        layerPage2Item2.SetActive(visible);
    }
    protected override IEnumerator OnFinishStory()
    {
        yield return new WaitForSeconds(0f);
        // At the end of the story, control returns to the manager, which reads nextStep to decide
        // what follows.
        Manager.OnStoryEnd();
    }
}
