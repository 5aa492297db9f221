/*
 * Scripts the dinner scene's story as BaseStoryView's numbered steps: each OnStartAnim override
 * plays dialogue panels, animations, sounds or scene swaps and then yields to the base step. Start
 * caches the manager and sibling controllers from DinnerManager.Instance, so OnEnter has to run
 * after Start. During the first step a DOTween sequence loops random idle expressions on Selena
 * until the second step stops it. The first step's finish and the story's finish both hand control
 * back through Manager.OnStoryEnd, where nextStep decides what follows.
 */
using UnityEngine;
using System.Collections;
using DragonBones;
using WFrame;
using DG.Tweening;

public class DinnerStoryController : BaseStoryView
{
    DinnerManager Manager;
    DinnerViewController viewController;
    DinnerUIController uiController;
    #region Anim Model

    [Space]
    public TalkingDragon talkSelena;
    public TalkingDragon talkJacob;
    public TalkingDragon talkBat;

    [Space]
    public GameObject layerModel;
    public GameObject layerDrinkPanel;

    public Transform bg1;
    public Transform bg2;
    public Transform bg3;

    #endregion

    Sequence seqRandomAnim;
    /// <summary>
    /// Indexed by a random number taken modulo 2, so it has to hold at least two entries.
    /// </summary>
    string[] strAnims = {
        "excite",
        "smile",
    };

    // ------------------------------------------------------------------------------------------

    void Start()
    {
        Manager = DinnerManager.Instance;
        uiController = Manager.uiController;
        viewController = Manager.viewController;

        // Set here and cleared in the second step, once the scripted talking takes over Selena's
        // animations.
        talkSelena.strAnimHuXi = "huxi";
    }

    public override void OnEnter()
    {
        if (Manager.showMenuInStoryView)
        {
            // The menu slides in during the story only when the manager's flag allows it;
            // otherwise the UI controller shows it later.
            uiController.kitMenu.StartItemStepIn(0.5f);
        }
        
        StartCoroutine(StartAnim());
    }

    public override void OnExit()
    {
    }

    protected override IEnumerator OnStartAnimFirst()
    {
        // The random idle loop first starts after a delay of 5 to 10 seconds; stopping the loop
        // also cancels this delayed start.
        float interval = UnityEngine.Random.Range(5f, 10f);
        seqRandomAnim = ActionKit.RunDelay(() => {
            RandomAnimStart();
        }, interval);

        yield return base.OnStartAnimFirst();
    }

    protected override IEnumerator OnFinishAnimFirst()
    {
        yield return new WaitForSeconds(0);

        // The first step's finish ends the story phase directly, so the manager reads nextStep to
        // choose between the view and the module end.
        Manager.OnStoryEnd();
    }

    void RandomAnimStart()
    {
        RandomAnimStop();

        seqRandomAnim = DOTween.Sequence();
        // Range(1f, 5f) is float-inclusive, so each idle wait lasts between 6 and 10 seconds.
        float time = 5 + UnityEngine.Random.Range(1f, 5f);
        seqRandomAnim.AppendInterval(time);
        seqRandomAnim.AppendCallback(() =>
        {
            // The integer Range excludes 10 and yields 1 to 9, and modulo 2 maps that to 0 or 1;
            // for example, 7 gives 1, which plays "smile", so odd rolls (5 of 9) pick "smile" and
            // even rolls (4 of 9) pick "excite".
            int type = UnityEngine.Random.Range(1, 10);
            type %= 2;
            talkSelena.PlayAnimation(strAnims[type]);

        });

        seqRandomAnim.AppendInterval(5);
        seqRandomAnim.AppendCallback(() =>
        {
            // RandomAnimStart kills the current sequence before building a new one, so only one
            // idle loop is ever live.
            RandomAnimStart();
        });
    }

    void RandomAnimStop()
    {
        if (null != seqRandomAnim)
        {
            // Passing false kills the sequence without completing it, so its pending callbacks
            // never fire.
            seqRandomAnim.Kill(false);
            seqRandomAnim = null;
        }
    }

    protected override IEnumerator OnStartAnimSecond()
    {
        RandomAnimStop();
        talkSelena.strAnimHuXi = string.Empty;

        yield return new WaitForSeconds(0.5f);
        talkSelena.PlayAnimation("talk_1");
        talkSelena.animModel.timeScale = 1;

        text = "It’s a beautiful night. Want to take a look?";
        effect = "anim/lv5/1";
        duration = 2;

        // The text, effect and duration fields are inherited; Jacob's line is shown while Selena
        // plays "talk_1".
        yield return talkJacob.ShowPanel(text, effect, duration);

        talkSelena.PlayAnimation("talk_2");

        text = "I'd love to.";
        effect = "anim/lv5/2";
        duration = 1;

        yield return talkSelena.ShowPanel(text, effect, duration);

        yield return base.OnStartAnimSecond();
    }

    protected override IEnumerator OnFinishAnimSecond()
    {
        yield return new WaitForSeconds(0);

        yield return base.OnFinishAnimSecond();
    }

    protected override IEnumerator OnStartAnimThird()
    {
        Transform tranWangYuanJing = viewController.tranWangYuanJing;
        tranWangYuanJing.gameObject.SetActive(true);

        // The object scales to 2.5x and moves over 0.5 s, matching the wait below, before the fade
        // starts.
        tranWangYuanJing.DOScale(Vector3.one * 2.5f, 0.5f);
        tranWangYuanJing.DOLocalMove(new Vector3(-1.11f, 1.04f, 0), 0.5f);

        yield return new WaitForSeconds(0.5f);

        // The whole scene swap happens inside the fade callback: the model and drink layers hide,
        // the object's transform resets, bg3 replaces bg2, Selena hides, and bg1 zooms linearly to
        // 2x.
        BlockLayer.TransitionFade(Color.black, () => 
        {
            layerModel.SetActive(false);
            layerDrinkPanel.SetActive(false);

            tranWangYuanJing.localScale = Vector3.one;
            tranWangYuanJing.localEulerAngles = Vector3.zero;
            tranWangYuanJing.localPosition = Vector3.zero;

            bg2.gameObject.SetActive(false);
            bg3.gameObject.SetActive(true);

            talkSelena.animModel.gameObject.SetActive(false);

            bg1.DOScale(Vector3.one * 2, 1).SetEase(Ease.Linear);
            bg1.DOLocalMove(new Vector3(-2.73f, -6.8f, 0), 1).SetEase(Ease.Linear);
        });

        yield return new WaitForSeconds(2f);

        talkBat.animModel.gameObject.SetActive(true);
        talkBat.PlayAnimation("newAnimation");
        AudioManager.Instance.PlaySoundEffect("effect/4007/Bat");

        yield return new WaitForSeconds(2f);
        // The second fade reverses every change of the first one (layers, bg1's transform, the
        // backgrounds and Selena) and hides the bat again.
        BlockLayer.TransitionFade(Color.black, ()=> 
        {
            layerModel.SetActive(true);
            layerDrinkPanel.SetActive(true);

            bg1.localScale = Vector3.one;
            bg1.localPosition = Vector3.zero;

            talkBat.animModel.gameObject.SetActive(false);

            bg2.gameObject.SetActive(true);
            bg3.gameObject.SetActive(false);

            talkSelena.animModel.gameObject.SetActive(true);
        });

        yield return new WaitForSeconds(1);

        yield return base.OnStartAnimThird();
    }

    protected override IEnumerator OnFinishAnimThird()
    {
        yield return base.OnFinishAnimThird();
    }

    protected override IEnumerator OnStartAnimFourth()
    {
        PlayStoryMusic();

        talkSelena.PlayAnimation("talk_3_4"); // talk_3_4
        AudioManager.Instance.PlaySoundEffect("anim/lv5/3");

        yield return new WaitForSeconds(1f);

        talkSelena.animModel.timeScale = 0.75f;

        text = "Jacob! Are you ok? You look sick.";
        effect = "anim/lv5/4";
        duration = 3;

        yield return talkSelena.ShowPanel(text, effect, duration);

        talkSelena.PlayAnimation("jacob_he_yao"); // jacob_he_yao
        talkSelena.animModel.timeScale = 1;
        yield return new WaitForSeconds(4.5f);

        talkSelena.PlayAnimation("talk_5"); // talk_5
        talkSelena.animModel.timeScale = 1;

        text = "I’m fine, Selena. I’m just so glad that you’re with me, finally.";
        effect = "anim/lv5/5";
        duration = 4;

        yield return talkJacob.ShowPanel(text, effect, duration);

        talkSelena.PlayAnimation("talk_6"); // talk_6
        
        // One 6-second span is split across two panels: the first gets 6 - 2.5 = 3.5 s and the
        // second gets 2.5 s.
        float second = 2.5f;

        text = "It looks like you have a lot of secrets that didn’t tell me about.";
        effect = "anim/lv5/6";
        duration = 6 - second;

        yield return talkSelena.ShowPanel(text, effect, duration, false);

        text = "Don’t worry, I’m not going anywhere.";
        effect = string.Empty;
        duration = second;

        yield return talkSelena.ShowPanel(text, effect, duration);

        yield return new WaitForSeconds(1);

        yield return base.OnStartAnimFourth();
    }

    protected override IEnumerator OnFinishAnimFourth()
    {
        yield return base.OnFinishAnimFourth();
    }

    protected override IEnumerator OnFinishStory()
    {
        yield return new WaitForSeconds(0);

        // Ends the story phase the same way the first step's finish does.
        Manager.OnStoryEnd();
    }
}
