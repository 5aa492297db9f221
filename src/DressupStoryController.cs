/*
 * Plays the story phase of the dressup level. Start caches DressupManager.Instance and its UI and
 * view controllers, so Instance must be set before Start runs. OnEnter may step in the menu and
 * then runs the base StartAnim. The second story step plays a scripted dialogue between two
 * characters. The end of the first step and the end of the story both return control to
 * Manager.OnStoryEnd, which reads nextStep to pick what comes next.
 */
using UnityEngine;
using System.Collections;
using WFrame;
using DG.Tweening;

public class DressupStoryController : BaseStoryView
{
    /// <summary>
    /// Cached in Start. OnEnter dereferences it, so OnEnter called before Start would throw
    /// NullReferenceException.
    /// </summary>
    DressupManager Manager;
    DressupViewController viewController;
    DressupUIController uiController;
    [Space]
    public TalkingDragon talkSelena;
    public TalkingDragon talkJacob;
    

	// Use this for initialization
	void Start ()
    {
        Manager = DressupManager.Instance;
        uiController = Manager.uiController;
        viewController = Manager.viewController;

        // Sets the idle breathing animation names. OnStartAnimSecond compares Jacob's last
        // animation against his to avoid restarting the loop.
        talkJacob.strAnimHuXi = "j_huxi";
        talkSelena.strAnimHuXi = "lv4_s_huxi";

    }

    public override void OnEnter()
    {
        if (Manager.showMenuInStoryView)
        {
            // The menu steps in here only when the flag is on. Otherwise
            // DressupUIController.StartGameUI does it.
            uiController.kitMenu.StartItemStepIn(0.5f);
        }
        StartCoroutine(StartAnim());
    }

    public override void OnExit()
    {
       
    }

    protected override IEnumerator OnStartAnimFirst()
    {
        yield return base.OnStartAnimFirst();
    }

    protected override IEnumerator OnFinishAnimFirst()
    {
        yield return new WaitForSeconds(0f);
        // Ending the first step hands control to the manager, which checks nextStep.
        Manager.OnStoryEnd();
    }

    protected override IEnumerator OnStartAnimSecond()
    {
        storyPanel.SetActive(true);

        // Restarts the breathing animation only if it is not already the last one played, so a
        // running loop is not reset.
        if (talkJacob.animModel.animation.lastAnimationName != talkJacob.strAnimHuXi)
        {
            talkJacob.PlayAnimation("j_huxi");
        }

        // Slows Jacob's playback to 0.8 of normal speed.
        talkJacob.animModel.timeScale = 0.8f;
        
        talkJacob.kitModel.MoveIn();
        // Waits the model's own move-in duration, then a fixed 1.5 s around the ring sound, before
        // Selena enters.
        yield return new WaitForSeconds(talkJacob.kitModel.duration);
        AudioManager.Instance.PlaySoundEffect("effect/4007/phone_ring");
        yield return new WaitForSeconds(1.5f);
        
        talkSelena.kitModel.MoveIn();
        yield return new WaitForSeconds(talkSelena.kitModel.duration);
        yield return new WaitForSeconds(0.5f);

        talkJacob.PlayAnimation("j_talk_1");
        // Each line sets an animation, fills the base text, effect and duration fields, then
        // yields ShowPanel, so the lines play strictly one after another.
        text = "Good morning Selena.";
        effect = "anim/lv4/1";
        duration = 1f;
        yield return talkJacob.ShowPanel(text, effect, duration);

        talkSelena.PlayAnimation("lv4_s_talk_1");
        // Selena's timeScale is set after her first talk animation has started.
        talkSelena.animModel.timeScale = 0.8f;
        text = "Jacob! So glad you called...Hi!";
        effect = "anim/lv4/2";
        duration = 3f;
        yield return talkSelena.ShowPanel(text, effect, duration);

        talkJacob.PlayAnimation("j_talk_2");
        text = "Ummm...So, would you like to go on a date with me tonight?";
        effect = "anim/lv4/3";
        duration = 3f;
        yield return talkJacob.ShowPanel(text, effect, duration);

        talkSelena.PlayAnimation("lv4_s_talk_2");
        text = "Oh! What...we barely met...";
        effect = "anim/lv4/4";
        duration = 3f;
        yield return talkSelena.ShowPanel(text, effect, duration);

        talkJacob.PlayAnimation("j_talk_3");
        text = "Is that a no?";
        effect = "anim/lv4/5";
        duration = 1f;
        yield return talkJacob.ShowPanel(text, effect, duration);

        talkSelena.PlayAnimation("lv4_s_talk_3");
        text = "No, no no! That’s a yes! Confirmative!";
        effect = "anim/lv4/6";
        duration = 3f;
        yield return talkSelena.ShowPanel(text, effect, duration);

        talkJacob.PlayAnimation("j_talk_4");
        text = "I’ll see you tonight.";
        effect = "anim/lv4/7";
        duration = 1f;
        yield return talkJacob.ShowPanel(text, effect, duration);

        talkSelena.PlayAnimation("lv4_s_talk_4");
        text = "Okay!";
        effect = "anim/lv4/8";
        duration = 1f;
        yield return talkSelena.ShowPanel(text, effect, duration);

        // The characters leave in reverse order, Selena first, and each exit is followed by an
        // extra 0.5 s.
        talkSelena.kitModel.MoveOut();
        yield return new WaitForSeconds(talkSelena.kitModel.duration);
        yield return new WaitForSeconds(0.5f);

        talkJacob.kitModel.MoveOut();
        yield return new WaitForSeconds(talkJacob.kitModel.duration);
        yield return new WaitForSeconds(0.5f);

        // The base second-step routine runs only after both characters have moved out.
        yield return base.OnStartAnimSecond();
    }

    protected override IEnumerator OnFinishAnimSecond()
    {
        yield return new WaitForSeconds(0f);
        yield return base.OnFinishAnimSecond();

    }

    protected override IEnumerator OnFinishStory()
    {
        yield return new WaitForSeconds(0f);
        // The story finish also routes to OnStoryEnd, which decides the next phase from nextStep.
        Manager.OnStoryEnd();
    }
}
