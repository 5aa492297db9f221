/*
 * Handles the dressup level's play area. It reacts when bench tools are dropped on or hovered over
 * the model, and reports finished tools to uiController.SetToolDone by name. ToolPaoPao turns into
 * ToolPaoPao_TiXuDao after its first use, and the YaoShui popup opens only once that second tool
 * is done. Repeated hovering with the hair tool steps through the hair stages and fills a progress
 * bar. Dress and shoe drops swap sprites with a scale tween. ShowViewMakeup and ShowViewDressup
 * zoom the panel in and out.
 */
using UnityEngine;
using System.Collections;
using WFrame;
using DG.Tweening;
using UnityEngine.UI;

public class DressupViewController : BaseView
{
    DressupManager Manager;
    DressupUIController uiController;

    [Space]
    public WFrame.ActionKit kitModel;
    public Transform layerViewPanel;
    public RenderTexturePainter painterHuZi;
    public RenderTexturePainter painterPaoPao;

    [Space]
    [Header("头发部分")]
    public Transform[] hairs;
    public ProgressBar proBar;
    /// <summary>
    /// Counts hover events since the last hair change. Every 10 hovers advance one stage.
    /// </summary>
    int m_hoverHairTick;
    /// <summary>
    /// Index of the visible entry in hairs. It starts at 0, so hairs[0] is the initial hair.
    /// </summary>
    int m_hairShowIndex;

    // 裙子部分
    [Space]
    public SpriteRenderer dressDefault;
    public SpriteRenderer dressClone;

    // 鞋子部分
    public SpriteRenderer shoeDefault;
    public SpriteRenderer shoeClone;

    // 胭脂水部分
    public GameObject toolYaoShui;
    public GameObject toolYaoShuiOK;
    public Image imgWaterYaoShui;
    public Transform tranWaterYaoShui;
    /// <summary>
    /// Tracks the zoom state so each Show method tweens only on a real change.
    /// </summary>
    bool isViewMakeup;
    [Space]
    public GameObject lipItem1;
    public GameObject lipItem2;
    int countMabu;
    /// <summary>
    /// Ensures sound "lv4/5" plays only on the first successful click.
    /// </summary>
    bool effectYaoShuiPlayed;

    /// <summary>
    /// The running lip sequence, or null. LipAnimEnd kills and clears it.
    /// </summary>
    Sequence seqLips;
    

    // Use this for initialization
    void Start ()
    {
        Manager = DressupManager.Instance;
        uiController = Manager.uiController;

        isViewMakeup = false;
    }

    public void OnEnter()
    {
        // The painters are initialised each time the view is entered.
        painterHuZi.Init();
        painterPaoPao.Init();

        // Input stays blocked until the model's move-in completes.
        BlockLayer.Show("BlockLayer2");
        kitModel.MoveIn(1, () =>
        {
            BlockLayer.Remove();
            AudioManager.Instance.PlaySoundEffect("lv4/1");
        });
    }

    public void OnExit()
    {
       
    }

    public void ShowViewMakeup()
    {
        if (isViewMakeup) return;
        isViewMakeup = true;

        // Kills any running zoom tween so a switch mid-tween does not mix the two targets.
        layerViewPanel.DOKill();
        // The makeup view moves the panel to y -5.6 at scale 2.1 over 0.5 s. ShowViewDressup
        // restores y 0 at scale 1.
        layerViewPanel.DOLocalMoveY(-5.6f, 0.5f);
        layerViewPanel.DOScale(Vector3.one * 2.1f, 0.5f);
    }

    public void ShowViewDressup()
    {
        if (!isViewMakeup) return;
        isViewMakeup = false;

        layerViewPanel.DOKill();
        layerViewPanel.DOLocalMoveY(0, 0.5f);
        layerViewPanel.DOScale(Vector3.one, 0.5f);
    }

    // 泡泡
    #region 泡泡

    public void OnToolPaoPaoComplete(CollisionTriggerTool tool)
    {
        // Removing before adding keeps exactly one subscription even if the drop fires repeatedly.
        tool.drager.OnTweenOverAction -= OnToolPaoPaoBack;
        tool.drager.OnTweenOverAction += OnToolPaoPaoBack;

        GamePageManager.PlayParticle(EGameParticle.TOGETHER, painterPaoPao.transform.position);
    }

    void OnToolPaoPaoBack(UGUIDrag drager)
    {
        // Unsubscribes inside the handler, so it runs once per drop.
        drager.OnTweenOverAction -= OnToolPaoPaoBack;

        BenchKit _kitBench = uiController.kitBench;

        // Hides ToolPaoPao and shows ToolPaoPao_TiXuDao in its place, then jumps the new tool.
        GameObject _toolOLD = _kitBench.GetItem("ToolPaoPao");
        _toolOLD.SetActive(false);

        GameObject _toolNew = _kitBench.GetItem("ToolPaoPao_TiXuDao");
        _toolNew.SetActive(true);
        _kitBench.JumpItem(_toolNew, 0.25f);

    }

    public void OnToolTiXuDaoComplete(CollisionTriggerTool tool)
    {
        tool.drager.OnTweenOverAction -= OnToolTiXuDaoBack;
        tool.drager.OnTweenOverAction += OnToolTiXuDaoBack;

        AudioManager.Instance.PlaySoundEffect("lv4/2");
        GamePageManager.PlayParticle(EGameParticle.TOGETHER, painterPaoPao.transform.position);
    }

    void OnToolTiXuDaoBack(UGUIDrag drager)
    {
        drager.OnTweenOverAction -= OnToolTiXuDaoBack;

        // Marking this tool done is what CheckHuZiDone requires before the YaoShui popup can open.
        uiController.SetToolDone("ToolPaoPao_TiXuDao");
    }
    #endregion 泡泡

    //-------换头发------
    public void ShowProgress(bool visible)
    {
        if (proBar.gameObject.activeSelf != visible)
        {
            proBar.gameObject.SetActive(visible);
        }
    }
    public void OnHoverHair(CollisionTriggerTool tool)
    {
        // Once the last hair is shown, hovering returns early without touching the bar or the
        // counter.
        if (m_hairShowIndex < hairs.Length - 1)
        {
            ShowProgress(true);
        }
        else
        {
            return;
        }

        // With 4 hairs, the 10th hover moves the index to 1 and the progress to 1/3. After 30
        // hovers the index is 3 and the progress is 1.
        if (m_hoverHairTick > 10) return;
        m_hoverHairTick += 1;
        if (m_hoverHairTick == 10)
        {
            m_hairShowIndex += 1;
            m_hoverHairTick = 0;
            if (m_hairShowIndex <= hairs.Length - 1)
            {
                GamePageManager.PlayParticle(EGameParticle.QUANPINGSMALL, hairs[0].position);
                proBar.progress = (float)m_hairShowIndex / (hairs.Length - 1);
                // Hides the previous stage and shows the next one.
                hairs[m_hairShowIndex - 1].gameObject.SetActive(false);
                hairs[m_hairShowIndex].gameObject.SetActive(true);

                // At the final stage, the back handler is attached so the tool is marked done once
                // it returns. The drag voice is also cleared.
                if (m_hairShowIndex == hairs.Length - 1)
                {
                    tool.drager.OnTweenOverAction -= OnToolHairBack;
                    tool.drager.OnTweenOverAction += OnToolHairBack;
                    tool.startDragVoicePath = null;
                }
            }
        }
    }

    void OnToolHairBack(UGUIDrag drager)
    {
        drager.OnTweenOverAction -= OnToolHairBack;
        
        uiController.SetToolDone("ToolHair");
    }

    //---decorationStu换装--
    public void OnHoverDress(CollisionTriggerTool tool)
    {
        uiController.HideHandTip();

        // Disables the tool and sends it back, so the dress swap happens once.
        tool.enabled = false;
        tool.SetDragEnable(false);
        tool.drager.BackPosition();

        AudioManager.Instance.PlaySoundEffect("UI/button");

        dressDefault.gameObject.SetActive(false);
        dressClone.gameObject.SetActive(true);

        Sequence _seq = DOTween.Sequence();
        // The clone scales to 1 over 0.5 s from whatever scale it has in the scene.
        _seq.Append(dressClone.transform.DOScale(1f, 0.5f));
        _seq.OnComplete(() =>
        {
            GamePageManager.PlayParticle(EGameParticle.TOGETHER, dressDefault.transform.position + Vector3.up * 1.25f);
            // The tool is reported done 1 s after the particle plays.
            StartCoroutine(OnDressToolFinish());
        });
        _seq.Play();
    }

    void OnDressToolBack(UGUIDrag drager)
    {
        drager.OnTweenOverAction -= OnDressToolBack;
    }

    IEnumerator OnDressToolFinish()
    {
        yield return new WaitForSeconds(1f);
        uiController.SetToolDone("ToolDress");
    }

    //---decorationStu鞋子换装--
    public void OnHoverShoe(CollisionTriggerTool tool)
    {
        Manager.uiController.HideHandTip();

        tool.enabled = false;
        tool.SetDragEnable(false);
        tool.drager.BackPosition();

        AudioManager.Instance.PlaySoundEffect("UI/button");

        shoeDefault.gameObject.SetActive(false);
        shoeClone.gameObject.SetActive(true);

        Sequence _seq = DOTween.Sequence();
        _seq.Append(shoeClone.transform.DOScale(1f, 0.5f));
        _seq.OnComplete(() =>
        {
            // Plays two particles, one on each side of the shoes.
            GamePageManager.PlayParticle(EGameParticle.TOGETHER, shoeDefault.transform.position + Vector3.left);
            GamePageManager.PlayParticle(EGameParticle.TOGETHER, shoeDefault.transform.position + Vector3.right, null, true);
            StartCoroutine(OnShoeToolFinish());
        });
        _seq.Play();
    }

    void OnShoeToolBack(UGUIDrag drager)
    {
        drager.OnTweenOverAction -= OnShoeToolBack;
    }

    IEnumerator OnShoeToolFinish()
    {
        yield return new WaitForSeconds(1f);
        uiController.SetToolDone("ToolShoe");
    }

    //--------液体处理------
    bool CheckHuZiDone()
    {
        // Returns true only when ToolPaoPao is hidden and ToolPaoPao_TiXuDao is done. Otherwise it
        // jumps whichever of the two tools is still pending.
        bool done = false;
        BenchKit _kitBench = uiController.kitBench;

        GameObject _toolOLD = _kitBench.GetItem("ToolPaoPao");
        if (_toolOLD.activeSelf)
        {
            _kitBench.JumpItem(_toolOLD, 0.25f);
        }
        else
        {
            BenchTool _tool = _kitBench.GetTool("ToolPaoPao_TiXuDao");
            if (_tool.IsDone)
            {
                done = true;
            }
            else
            {
                _kitBench.JumpItem(_tool.gameObject, 0.25f);
            }
        }
        
        return done;
    }

    public void OnClickToolYaoShui()
    {
        if (CheckHuZiDone())
        {
            // The popup opens only after the check passes and receives toolYaoShui's transform.
            BasePopUp.Show<JuicePopupController>("YaoShuiPopup", toolYaoShui.transform);
            if (!effectYaoShuiPlayed)
            {
                effectYaoShuiPlayed = true;
                AudioManager.Instance.PlaySoundEffect("lv4/5");
            }
        }
    }

    public void FinishToolYaoShui(Color color)
    {
        // Swaps the bottle for the OK tool and jumps it with duration 0.
        toolYaoShui.SetActive(false);
        toolYaoShuiOK.SetActive(true);

        BenchKit _kitBench = uiController.kitBench;
        _kitBench.JumpItem(toolYaoShuiOK, 0f);
    }

    public void OnHoverYaoShuiAndModel(CollisionTriggerTool tool)
    {
        BlockLayer.Show("BlockLayer2");
        tool.enabled = false;
        tool.SetDragEnable(false);

        // If the hit collider has two or more children, the tool visits each child's position plus
        // originToTriggerOffset, then col.position plus down, at 0.4 s per move. With 3 children
        // that is 4 moves, or 1.6 s.
        Transform col = tool.currentCollider.transform;
        RectTransform target = tool.drager.dragTarget;
        float duration = 0.4f;
        Sequence _seq = DOTween.Sequence();
        if (col.childCount >= 2)
        {
            for (int i = 0; i < col.childCount; i++)
            {
                _seq.Append(target.DOMove(col.GetChild(i).position + tool.drager.originToTriggerOffset, duration));
            }
        }
        _seq.Append(target.DOMove(col.position + Vector3.down, duration));
        _seq.Play();

        // After the path completes, the fluid starts at the tool, moves to the collider and drains
        // its fill over 1 s while the lips animate. At 1.2 s it flattens in Z and the lips stop.
        // At 2 s the fluid hides, the back handler is attached, the tool returns and input is
        // unblocked.
        _seq.OnComplete(() =>
        {
            tranWaterYaoShui.position = target.position;
            tranWaterYaoShui.gameObject.SetActive(true);

            tranWaterYaoShui.DOMove(col.position, 1f);
            imgWaterYaoShui.DOFillAmount(0f, 1f);

            LipAnimStart();

            ActionKit.RunDelay(() =>
            {
                tranWaterYaoShui.DOScaleZ(0f, 0.5f).OnComplete(() =>
                {
                    LipAnimEnd();
                });
            }, 1.2f);

            ActionKit.RunDelay(() =>
            {
                tranWaterYaoShui.gameObject.SetActive(false);
                tool.drager.OnTweenOverAction -= OnHoverYaoShuiAndModelBack;
                tool.drager.OnTweenOverAction += OnHoverYaoShuiAndModelBack;
                tool.drager.BackPosition();
                BlockLayer.Remove();
            }, 2f);

        });
    }

    void OnHoverYaoShuiAndModelBack(UGUIDrag drager)
    {
        drager.OnTweenOverAction -= OnHoverYaoShuiAndModelBack;

        uiController.SetToolDone("ToolYaoShui_OK");
    }

    //唇部动画开始
    void LipAnimStart()
    {
        // Clears any running lip sequence and hides both items before starting again.
        LipAnimEnd();

        // Shows lipItem2 for 0.5 s, then lipItem1, then holds for 1 s.
        seqLips = DOTween.Sequence();
        seqLips.AppendCallback(() =>
        {
            lipItem2.SetActive(true);
            lipItem1.SetActive(false);
        });
        seqLips.AppendInterval(0.5f);

        seqLips.AppendCallback(() =>
        {
            lipItem2.SetActive(false);
            lipItem1.SetActive(true);
        });

        seqLips.AppendInterval(1f);
        seqLips.Play();
    }

    //唇部动画关闭
    void LipAnimEnd()
    {
        // The null check lets this run safely when no lip sequence is active, as it does from
        // LipAnimStart.
        if (seqLips != null)
        {
            seqLips.Kill();
            seqLips = null;
        }

        lipItem1.SetActive(false);
        lipItem2.SetActive(false);
    }
}
