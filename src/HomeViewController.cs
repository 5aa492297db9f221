/*
 * Runs the home screen's intro and exit animations with three DragonBones armatures and a title
 * ActionKit. Start freezes animMen and animModel on a single play of "newAnimation" by setting
 * their time scale to zero. OnEnter later unfreezes the model and slides the title in. OnClickPlay
 * unfreezes animMen, starts animBianFu a second later and arms a two-second timer. The scene can
 * then end from that timer or from animBianFu's COMPLETE event, and isViewDone lets only the first
 * of these reach HomeManager.OnSceneEnd.
 */
using System;
using System.Collections;
using DragonBones;
using UnityEngine;
using Random = UnityEngine.Random;
using DG.Tweening;
using WFrame;
public class HomeViewController : BaseView
{
    private HomeManager Manager;
    private HomeUIController uiController;

    [Space]
    public WFrame.ActionKit kitTitle;
    public UnityArmatureComponent animMen;

    public UnityArmatureComponent animBianFu;
    public UnityArmatureComponent animModel;

    [HideInInspector]
    public float titleEffectDuration = 3f;

    /// <summary>
    /// Set by the first OnViewEnd call, so the timer and the armature event cannot both start the
    /// fade.
    /// </summary>
    private bool isViewDone = false;

    void Start()
    {
        Manager = HomeManager.Instance;
        animMen.AddEventListener(EventObject.COMPLETE, OnMenEventHandle);
        animBianFu.AddEventListener(EventObject.COMPLETE, OnBianFuEventHandle);
        animModel.AddEventListener(EventObject.COMPLETE, OnModelEventHandle);

        // With playTimes 1 and timeScale 0, the armature holds its first frame until
        // OnMenAnimationStart sets the scale back to 1.
        animMen.animation.Play("newAnimation", 1);
        animMen.animation.timeScale = 0f;

        animModel.animation.Play("newAnimation", 1);
        animModel.animation.timeScale = 0f;
    }

    public void OnEnter()
    {
        StartCoroutine(StartStepIn());       
    }

    public void OnExit()
    {
        
    }

    /// <summary>
    /// The model starts after 0.5 s by default and the title moves in 2 s after that, so the title
    /// appears at about 2.5 s.
    /// </summary>
    IEnumerator StartStepIn(float delay = 0.5f)
    {
        yield return new WaitForSeconds(delay);
        OnModelAnimationStart();

        yield return new WaitForSeconds(2);
        kitTitle.MoveIn();

        yield return new WaitForSeconds(0.2f);

        yield return new WaitForSeconds(titleEffectDuration);
    }

    #region event
    public void OnClickTitle()
    {
        AudioManager.Instance.PlaySoundEffect("home/1");
    }
    public void OnClickPlay()
    {
        // A BlockLayer is shown so no more input is taken while the exit sequence runs; OnViewEnd
        // removes it before the fade.
        AudioManager.Instance.PlaySoundEffect("effect/play_magic");
        OnMenAnimationStart();
        BlockLayer.Show("BlockLayer2");        
    }
    #endregion event

    #region armature event
    void OnMenEventHandle(string type, DragonBones.EventObject eventObject)
    {
        switch (type)
        {
            case EventObject.COMPLETE:
                // The listener is removed on the first COMPLETE, so a later completion of this
                // armature is not handled again.
                animMen.RemoveEventListener(EventObject.COMPLETE, OnMenEventHandle);
                break;
            default:
                break;
        }
        Debug.Log("MEN EVENT: " + type);
    }


    void OnBianFuEventHandle(string type, DragonBones.EventObject eventObject)
    {
        switch (type)
        {
            case EventObject.COMPLETE:
                // This is one of two routes to OnViewEnd; the other is the 2 s timer set in
                // OnBianFuAnimationStart.
                OnViewEnd();
                animBianFu.RemoveEventListener(EventObject.COMPLETE, OnBianFuEventHandle);
                break;
            default:
                break;
        }
        Debug.Log("BIANFU EVENT: " + type);
    }

    void OnModelEventHandle(string type, DragonBones.EventObject eventObject)
    {
        switch (type)
        {
            case EventObject.COMPLETE:
                // Only the end of the single "newAnimation" play is handled; it switches to
                // "newAnimation_1" with playTimes 0, which DragonBones treats as an endless loop.
                if (animModel.animation.lastAnimationName == "newAnimation")
                {
                    animModel.animation.Play("newAnimation_1", 0);
                    animModel.RemoveEventListener(EventObject.COMPLETE, OnModelEventHandle);
                }
                break;
            default:
                break;
        }
        Debug.Log("MODEL EVENT: " + type);
    }
    #endregion armature event

    #region animation
    private void OnMenAnimationStart()
    {
        animMen.animation.timeScale = 1f;
        // animBianFu starts one second after animMen is unfrozen.
        WFrame.ActionKit.RunDelay(() =>
        {
            OnBianFuAnimationStart();
        }, 1f);
    }

    private void OnBianFuAnimationStart()
    {
        AudioManager.Instance.PlaySoundEffect("effect/4007/Bat");
        animBianFu.gameObject.SetActive(true);

        animBianFu.animation.Play("newAnimation", 1);
        animBianFu.animation.timeScale = 1f;

        // Fallback exit, two seconds after animBianFu starts, in case its COMPLETE event has not
        // ended the view yet.
        WFrame.ActionKit.RunDelay(()=> 
        {
            OnViewEnd();
        },2f);
    }

    private void OnModelAnimationStart()
    {
        animModel.animation.timeScale = 1f;
    }
    #endregion animation

    #region call manager event
    private void OnViewEnd()
    {
        // A second call, from either the timer or the COMPLETE handler, returns here without
        // another fade.
        if (isViewDone)
        {
            return;
        }
        isViewDone = true;
        BlockLayer.Remove();
        // Fades to black over 1 second and hands control to the manager through the first
        // callback; the second callback is empty.
        BlockLayer.TransitionFade(Color.black, () =>
        {
            Manager.OnSceneEnd();
        }, () => { }, 1f);
    }
    #endregion call manager event
}
