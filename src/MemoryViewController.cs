/*
 * Runs the scene side of level 3 as a fixed chain of steps. Entering zooms the view in and shows
 * the bench and the pulsing book tips. Each book dropped on its slot is counted, and the fifth
 * zooms out and opens the door frame by frame. Tapping the small box and then the big box brings
 * up the photo, which the towel tool wipes. A black fade then leads into the first armature talk,
 * a row of illustrated panels with narration, the second talk and finally MemoryManager.OnViewEnd.
 * Armature COMPLETE events, matched by animation name, move the chain on after each talk.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using DragonBones;
using UnityEngine;
using UnityEngine.UI;
using WFrame;

public partial class MemoryViewController : BaseView
{

    MemoryManager Manager;
    MemoryUIController uiController;

    [Space]
    public Transform view;
    public Transform model;

    public Transform door;
    public UnityArmatureComponent animPlayer;

    [Space]
    public SpriteTouch btnBoxSmall;
    public SpriteTouch btnBoxBig;
    public Transform boxBig;

    [Space]
    public bool isTestPhoto = true;
    public GameObject layerPhoto;
    public Transform itemPhoto;
    public RenderTexturePainter painterDust;
    public GameObject itemTowelImage;

    public SpriteRenderer[] itemBookTips ;

    [Space]
    public GameObject layerChaHua;
    public Transform itemChaHua;

    [Space]
    public TalkingDragon talkJacob;
    public TalkingKit talkText;
    public RectTransform tranHandTips;

    /// <summary>
    /// These are the names of the animations played on animPlayer. OnEventHandle compares
    /// lastAnimationName with them to tell which talk has finished.
    /// </summary>
    string strTalk1 = "j_talk_1";
    string strTalk2 = "j_talk_2";

    /// <summary>
    /// Duration in seconds shared by every zoom tween.
    /// </summary>
    float dZoom = 1.0f;

    /// <summary>
    /// Counts the books placed so far; the door step starts when it reaches 5.
    /// </summary>
    int countBook = 0;
    /// <summary>
    /// doingPhoto is set once wiping has finished. donePhoto is set once the photo step has closed,
    /// and after that towel ends do nothing more.
    /// </summary>
    bool donePhoto = false;
    bool doingPhoto = false;

    //text
    string[] itemText = new string [] {
        "Christina and I, we were so much in love.",
        "Until one day, she disappeared. People told me she was last seen with a witch.",
        "That clue didn\u2019t help. I never saw her again.",
        "Without Christina, my life had no purpose. I decided to end my life, but...it turns out I cannot die because I'm a vampire."
    };

    /// <summary>
    /// OnFinishTalk1 reads itemText, itemEffect and itemDuration by index, one entry for each
    /// illustration child. Entry i gives the narration text, the sound name under anim/lv3/ and the
    /// hold time in seconds.
    /// </summary>
    string[] itemEffect = new string[] {
        "2", "3", "4", "5"
    };

    float[] itemDuration = new float[] {
        3f, 5f, 3f, 9f
    };

    /// <summary>
    /// Holds the looping hand hint, so it can be killed before a new one starts or when the hint is
    /// hidden.
    /// </summary>
    Sequence seqHandTips;

    // Use this for initialization
    void Start()
    {
        Manager = MemoryManager.Instance;
        uiController = Manager.uiController;

        // Listening for COMPLETE lets the end of each talk animation start the next step.
        animPlayer.AddEventListener(EventObject.COMPLETE, OnEventHandle);

        // The tips start faded out, and both box buttons stay disabled until the door has opened.
        ShowBookTips(false);
        btnBoxSmall.enabled = false;
        btnBoxBig.enabled = false;

        // Outside the editor, the photo test shortcut is always off.
        if (!GameKit.isEditor)
        {
            isTestPhoto = false;
        }
    }

    public void OnEnter()
    {
        // Test path: after 0.5 s jump to the photo step, skipping the zoom, the bench and the
        // books.
        if (isTestPhoto)
        {
            ActionKit.RunDelay(() =>
            {
                ShowLayerPhoto();
            }, 0.5f);
            return;
        }
        ZoomInView(()=> {
            uiController.ShowBenchIn();
            ShowBookTips();
            ActionKit.RunDelay(() =>
            {
                AudioManager.Instance.PlaySoundEffect("lv3/1");
            }, 0.5f);
        });
    }

    public void OnExit()
    {
    }

    #region AnimPlayer Callback

    private void OnEventHandle(string type, EventObject eventObject)
    {
        switch (type)
        {
            case EventObject.COMPLETE:
                if (animPlayer.animation.lastAnimationName == strTalk1)
                {
                    FinishTalk1();
                }
                else if (animPlayer.animation.lastAnimationName == strTalk2)
                {
                    FinishTalk2();
                }
                break;

            default:

                break;
        }

        Debug.Log("EVENT: " + type);
    }
    #endregion

    #region ZoomIn  & ZoomOut
    void ZoomInView(System.Action callback = null)
    {
        // Zooms to 1.5 times while moving the view and the model. All three tweens last dZoom, so
        // they end together, and only the view's move fires the callback.
        float endScale = 1.5f;
        view.DOScale(Vector3.one * endScale, dZoom);
        view.DOLocalMove(new Vector3(-0.8f, -1f, 0), dZoom).OnComplete(() => {
            if (callback!=null) {
                callback();
            }
        });
        model.DOLocalMove(new Vector3(-2f, -7f, 0f), dZoom);

    }

    void ZoomOutView(System.Action callback = null)
    {
        float endValue = 1.0f;
        // Restores the view's scale and position. The model keeps its zoomed offset until
        // ZoomOutModel resets it.
        view.DOScale(Vector3.one * endValue, dZoom);
        view.DOLocalMove(Vector3.zero, dZoom).OnComplete(() => {
            if (callback != null)
            {
                callback();
            }
        });
    }

    void ZoomOutModel(System.Action callback = null)
    {
        model.DOLocalMove(Vector3.zero, 0.1f).OnComplete(() =>
        {
            if (callback != null)
            {
                callback();
            }
        });
    }


    #endregion

    #region Layer BookTips
    public void ShowOneBookTips(SpriteRenderer item, bool visible)
    {
        // Inactive tips are skipped and left untouched.
        if (!item.gameObject.activeSelf)
        {
            return;
        }
        if (visible)
        {
            // Running tweens are killed first, so an earlier endless fade loop cannot fight the
            // new fade.
            item.DOKill();
            item.DOFade(1, 1f).SetEase(Ease.Linear).OnComplete(() =>
            {
                // After a 1 s fade-in, the alpha loops between 1 and 0 forever until it is killed.
                item.DOFade(0, 1f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
            });
        }
        else
        {
            item.DOKill();
            item.DOFade(0, 0.2f);
        }

    }

    public void ShowBookTips(bool visible = true, int index = -1)
    {
        // An index of -1 applies to every tip. Any other index must lie within itemBookTips.
        if (index == -1)
        {
            for (int i = 0; i < itemBookTips.Length; i++)
            {
                ShowOneBookTips(itemBookTips[i], visible);
            }
            return;
        }

        ShowOneBookTips(itemBookTips[index], visible);
    }
    #endregion

    public void OnHoverOneBook(CollisionTriggerTool tool)
    {
        // The block layer stops input for the whole placement animation and is removed in the
        // completion callback.
        BlockLayer.Show("BlockLayer2");

        tool.enabled = false;
        tool.SetDragEnable(false);
        var col = tool.currentCollider.transform;
        var target = tool.drager.dragTarget;

        float dtime = 0.4f;
        Sequence seq = DOTween.Sequence();
        // With two or more children under the slot collider, the target first visits each child's
        // position plus originToTriggerOffset, 0.4 s for each. For example, three children add 1.2
        // s before the shrink.
        if (col.childCount >=2)
        {
            for (int i = 0; i < col.childCount; i++)
            {
                seq.Append(target.DOMove(col.GetChild(i).position + tool.drager.originToTriggerOffset, dtime));
            }
        }

        // It then squashes to 0.1 by 0.5 while moving onto the collider, both over the same 0.5 s.
        seq.Append(target.DOScale(new Vector3(0.1f,0.5f,0), 0.5f).SetEase(Ease.OutSine));
        seq.Join(target.DOMove(col.position, 0.5f));
        seq.Play();

        seq.OnComplete(() => {
            AudioManager.Instance.PlaySoundEffect("effect/4007/book");

            target.gameObject.SetActive(false);
            tool.gameObject.SetActive(false);
            var tran = col.parent.GetChild(0);
            tran.gameObject.SetActive(true);
            col.gameObject.SetActive(false);

            BlockLayer.Remove();

            OnHoverOneBookBack(tool.drager);
        });
    }

    void OnHoverOneBookBack(UGUIDrag drager)
    {
        drager.OnTweenOverAction -= OnHoverOneBookBack;
        // The fifth completed placement hides the bench, and 0.5 s later the view zooms out and
        // the door opens.
        countBook++;
        if (countBook == 5)
        {
            uiController.HideBench();
            ActionKit.RunDelay(() => {
                ZoomOutView(()=> {
                    OpenDoor();
                });
            }, 0.5f);
        }
    }

    #region Layer Door

    void ShowItem(Transform layer,int index)
    {
        for (int i = 0; i < layer.childCount; i++)
        {
            Transform item = layer.GetChild(i);
            // Only the child at index is active. An index out of range hides every child.
            bool visible = index == i;
            item.gameObject.SetActive(visible);
        }
    }

    void OpenDoor()
    {
        StartCoroutine(OnOpenDoor());
    }

    IEnumerator OnOpenDoor()
    {
        AudioManager.Instance.PlaySoundEffect("effect/4007/cabinet_open");
        // Children are shown one at a time, 0.25 s apart, like frames. The last child stays
        // visible.
        for (int i = 0; i < door.childCount; i++)
        {
            ShowItem(door, i);
            yield return new WaitForSeconds(0.25f);
        }
        // The small box accepts taps only from this point, and a hand hint points at it.
        btnBoxSmall.enabled = true;
        uiController.ScaleHandTip(btnBoxSmall.transform.position);
        AudioManager.Instance.PlaySoundEffect("lv3/2");
    }
    #endregion

    #region Layer Box

    public void OnClickBoxSmall()
    {
        uiController.HideHandTip();
        btnBoxSmall.gameObject.SetActive(false);
        boxBig.gameObject.SetActive(true);

        // boxBig grows and moves to its local origin over 1 s. After that, child 1 is the only one
        // shown and the big box button is enabled.
        var tran = boxBig;
        float dTime = 1f;

        tran.DOScale(Vector3.one, dTime);
        tran.DOLocalMove(Vector3.zero, dTime).OnComplete(() =>
        {
            ShowItem(boxBig, 1);
            AudioManager.Instance.PlaySoundEffect("effect/4007/openbox");
            uiController.ScaleHandTip(btnBoxBig.transform.position + new Vector3(1,-1,0));
            btnBoxBig.enabled = true;
        });
    }

    #endregion

    public void OnClickBoxBig()
    {
        uiController.HideHandTip();
        // Disabling the button stops a second tap from starting the photo step again.
        btnBoxBig.enabled = false;
        ShowLayerPhoto();
    }

    #region Photo Effect

    void ShowLayerPhoto()
    {
        boxBig.gameObject.SetActive(false);
        layerPhoto.SetActive(true);
        AudioManager.Instance.PlaySoundEffect("effect/4007/picture");
        // painterDust is initialised before the photo flies in, so it is ready for the towel.
        painterDust.Init();

        itemPhoto.DOLocalMove(Vector3.zero, 1f);
        itemPhoto.DOLocalRotate(Vector3.zero, 1f);
        itemPhoto.DOScale(Vector3.one, 1f).SetEase(Ease.OutBounce).OnComplete(()=> {
            uiController.HideHandTip();
            ShowHandTips();
            AudioManager.Instance.PlaySoundEffect("lv3/3");
        });
    }

    #region HandTips
    void ShowHandTips()
    {
        // Any running hint sequence is killed first, so only one loop exists at a time.
        if (seqHandTips != null)
        {
            seqHandTips.Kill();
            seqHandTips = null;
        }

        var tran = tranHandTips;

        seqHandTips = DOTween.Sequence();

        // Three 0.5 s moves form a 1.5 s zigzag that repeats forever. OnStart shows the hand and
        // resets it to (-150, 200) first.
        seqHandTips.Append(tran.DOAnchorPos(new Vector2(150f, 100f), 0.5f));
        seqHandTips.Append(tran.DOAnchorPos(new Vector2(-150f, 0f), 0.5f));
        seqHandTips.Append(tran.DOAnchorPos(new Vector2(150f, -100f), 0.5f));

        seqHandTips.SetLoops(-1);

        seqHandTips.OnStart(() =>
        {
            tranHandTips.gameObject.SetActive(true);
            tranHandTips.anchoredPosition = new Vector2(-150, 200f);
        });

        seqHandTips.Play();

    }

    void HideHandTip()
    {
        if (seqHandTips != null)
        {
            seqHandTips.Kill();
            seqHandTips = null;
        }
        tranHandTips.gameObject.SetActive(false);
    }
    #endregion

    public void OnToolTowelStart()
    {
        itemTowelImage.SetActive(true);
        HideHandTip();
    }

    public void OnToolTowelEnd()
    {
        itemTowelImage.SetActive(false);

        // Once the photo step has closed, a towel end only hides the towel image.
        if (donePhoto)
        {
            return;
        }

        // If wiping finished during this drag, the photo step completes; otherwise the hint comes
        // back.
        if (doingPhoto)
        {
            donePhoto = true;
            StartCoroutine(OnFinishPhoto());
        }
        else
        {
            ShowHandTips();
        }
        
    }

    public void OnToolTowelFinish()
    {
        // This only marks wiping as finished. The step closes when the current towel drag ends in
        // OnToolTowelEnd.
        doingPhoto = true;
        GamePageManager.PlayParticle(EGameParticle.QUANPINGSMALL, itemPhoto.position);
    }

    IEnumerator OnFinishPhoto()
    {
        yield return new WaitForSeconds(1f);
        // Behind a black fade, the photo layer closes, the model slides back to its origin and
        // talk1 plays once with its line. Its COMPLETE event leads to FinishTalk1.
        BlockLayer.TransitionFade(Color.black, () =>
        {
            layerPhoto.SetActive(false);
            ZoomOutModel(()=> {
                animPlayer.animation.Play(strTalk1, 1);
                StartCoroutine(talkJacob.ShowPanel("My Christina, looks exactly the same as that girl, Selena.", "anim/lv3/1", 4f));
            });
        });
    }

    void FinishTalk1()
    {
        // 1.5 s after talk1 ends, a fade swaps the model for the illustration layer.
        ActionKit.RunDelay(()=> {
            BlockLayer.TransitionFade(Color.black, () =>
            {
                layerChaHua.SetActive(true);
                model.gameObject.SetActive(false);
                StartCoroutine(OnFinishTalk1());
            });
        }, 1.5f);
    }

    //talk dialog
    IEnumerator OnFinishTalk1()
    {
        // Each illustration child needs an ActionKit, and each of the three arrays needs at least
        // as many entries as there are children.
        for (int i = 0; i < itemChaHua.childCount; i++)
        {
            ActionKit kit = itemChaHua.GetChild(i).GetComponent<ActionKit>();
            kit.MoveIn();
            AudioManager.Instance.PlaySoundEffect("effect/4007/picture");
            // For each panel: move it in, wait kit.duration, start the narration, hold
            // itemDuration[i] + 0.5 s, hide the dialog and move the panel out, then wait 2 s. For
            // example, panel 0 holds for 3.5 s after its text starts.
            yield return new WaitForSeconds(kit.duration);

            //talk
            AudioManager.Instance.PlaySoundEffect("anim/lv3/" + itemEffect[i]);
            StartCoroutine(talkText.ShowText(itemText[i]));
            // On the last panel only, 0.5 s after the narration starts, the content drifts to x
            // 410 over 8 s and the text bobs. This needs an item/content child path.
            if (i == itemChaHua.childCount - 1)
            {
                ActionKit.RunDelay(()=> {
                   Transform tran = kit.transform.Find("item");
                   Transform imageTran = tran.Find("content");
                   Transform textTran = imageTran.GetChild(0);

                    imageTran.DOLocalMoveX(410, 8f);
                    textTran.DOLocalMoveY(20f, 0.5f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
                }, 0.5f);
            }

            yield return new WaitForSeconds(itemDuration[i]);

            //hide dialog
            yield return new WaitForSeconds(0.5f);
            talkText.kitPanel.gameObject.SetActive(false);
            kit.MoveOut();

            yield return new WaitForSeconds(2f);
        }

        // After every panel, a fade brings the model back and plays talk2. Its COMPLETE event
        // calls FinishTalk2, which waits 3 s and ends the view.
        BlockLayer.TransitionFade(Color.black, () =>
        {
            layerChaHua.SetActive(false);
            model.gameObject.SetActive(true);
            animPlayer.animation.Play(strTalk2, 1);
            StartCoroutine(talkJacob.ShowPanel("But now, it's time to move on.", "anim/lv3/6", 2f));
        });
    }

    void FinishTalk2()
    {
        StartCoroutine(OnFinishTalk2());
    }

    IEnumerator OnFinishTalk2()
    {
        yield return new WaitForSeconds(3f);
        Manager.OnViewEnd();
    }

    #endregion
}
