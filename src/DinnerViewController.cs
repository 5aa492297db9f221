/*
 * Handles the dinner scene's drag-and-drop tools. CollisionTriggerTool hover callbacks tween the
 * dragged item through the collider's child points, play effects, and return the tool to its slot,
 * blocking input with BlockLayer while they run. Completion is reported through
 * uiController.SetToolDone, either when a tool's return tween ends or when a popup's Finish method
 * applies its result. countDrink counts the poured drinks across separate drags.
 */
using UnityEngine;
using System.Collections;
using WFrame;
using DG.Tweening;
using DragonBones;

public class DinnerViewController : BaseView
{
    DinnerManager Manager;
    DinnerUIController uiController;

    [Space]
    public UnityArmatureComponent animModel;
    public Transform tranHeZi;
    public Transform tranHeZiItems;
    public Transform tranWangYuanJing;

    [Space]
    public TargetNode targetHuaPing;
    public UnityEngine.UI.Image imgColorWater;
    public JuiceBottle bottleDrink;

    /// <summary>
    /// Goes up once per completed pour; the tool counts as done only when it reaches exactly 2.
    /// </summary>
    int countDrink;
    /// <summary>
    /// Makes the vase sound play on the first landing only.
    /// </summary>
    bool effectHuaPingPlayed = false;

    // ------------------------------------------------------------------------------------------

    void Start()
    {
        Manager = DinnerManager.Instance;
        uiController = Manager.uiController;
    }

    public void OnEnter()
    {
    }

    public void OnExit()
    {
    }

    protected override void OnHoverSidebarNodeHandler(CollisionTriggerTool tool)
    {
        UGUIDrag drag = tool.drager;

        switch (drag.name)
        {
            case "ToolHuaPing":
                // The jump runs only while the shadow target is still hidden, so repeated hovers
                // don't restart it.
                if (!targetHuaPing.gameObject.activeSelf)
                {
                    Transform shadow = targetHuaPing.transform;
                    shadow.gameObject.SetActive(true);
                    shadow.
                        DOJump(tool.currentCollider.transform.position, 1, 1, 0.5f).
                        SetEase(Ease.Linear).
                        OnComplete(()=> 
                        {
                            if (effectHuaPingPlayed == false)
                            {
                                effectHuaPingPlayed = true;
                                AudioManager.Instance.PlaySoundEffect("lv5/5");
                            }
                        });
                }
                break;

            case "ToolWangYuanJing":
                OnClickToolWangYuanJing(tool.transform);
                break;
        }
    }

    protected override void OnSidebarToolBack(UGUIDrag drager)
    {
		// This tool is not reloaded into the sidebar when it returns.
		if (drager.name == "ToolWangYuanJing"){return ;}

        SidebarData sidedata = drager.gameObject.GetComponent<SidebarData>();

        uiController.SwitchToSidebar(true);
        uiController.ReloadSidebar(sidedata);
    }
        
    public void OnHoverYeCanHe(CollisionTriggerTool tool)
    {
        BlockLayer.Show("BlockLayer2");

        // Both the trigger and dragging are disabled so no second hover can start while the
        // sequence runs; they are not re-enabled here.
        tool.enabled = false;
        tool.SetDragEnable(false);

        Transform col = tool.currentCollider.transform;
        Transform trans = tool.drager.dragTarget;
        float duration = 0.4f;

        Sequence seq = DOTween.Sequence();
        // The item follows the collider's children only when there are at least two; with one
        // child or none it jumps straight to the box. The drag offset keeps the trigger point over
        // each child.
        if (col.childCount >= 2)
        {
            for (int i = 0; i < col.childCount; ++i)
            {
                seq.Append(trans.DOMove(col.GetChild(i).position + tool.drager.originToTriggerOffset, duration));
            }
        }
        seq.Append(trans.DOJump(tranHeZi.position, 1, 1, 0.5f).SetEase(Ease.Linear));
        seq.Play();
        seq.OnComplete(()=> 
        {
            trans.gameObject.SetActive(false);
            tranHeZi.gameObject.SetActive(true);

            // After the items have jumped, the return tween starts; remove-then-add keeps exactly
            // one OnTweenOverAction handler, which reports completion when the tool lands.
            StartCoroutine(OnHoverYeCanHeHandle(()=> 
            {
                tool.drager.OnTweenOverAction -= OnHoverYeCanHeBack;
                tool.drager.OnTweenOverAction += OnHoverYeCanHeBack;

                tool.drager.BackPosition();

                BlockLayer.Remove();
            }));
        });
    }

    IEnumerator OnHoverYeCanHeHandle(System.Action callback = null)
    {
        // The loop walks the items in reverse, and each item's first child jumps to the position
        // of its second child; with 5 items (i = 4 down to 0) the food sound plays at 4, 2 and 0,
        // and the loop waits 1.25 s before the final sound.
        for (int i = tranHeZiItems.childCount - 1; i >= 0; --i)
        {
            Transform item = tranHeZiItems.GetChild(i);

            Transform child = item.GetChild(0);
            SpriteRenderer sprite = child.GetComponent<SpriteRenderer>();
            sprite.sortingOrder += 10;

            child.DOJump(item.GetChild(1).position, 1, 1, 0.5f);

            if (i % 2 == 0)
                AudioManager.Instance.PlaySoundEffect("effect/4007/food");

            yield return new WaitForSeconds(0.25f);
        }
        AudioManager.Instance.PlaySoundEffect("lv5/3");

        yield return new WaitForSeconds(0.5f);

        if (callback != null)
        { callback(); }
    }

    void OnHoverYeCanHeBack(UGUIDrag drager)
    {
        drager.OnTweenOverAction -= OnHoverYeCanHeBack;

        // Reshows the drag target that was hidden when it reached the box.
        drager.dragTarget.gameObject.SetActive(true);

        uiController.SetToolDone("ToolYeCanHe");
    }

    public void OnClickToolGuoZhi(Transform tool)
    {
        BasePopUp.Show<GuoZhiPopupController>("GuoZhiPopup", tool);
    }

    public void FinishToolGuoZhi(Color color)
    {
        BenchKit benchKit = uiController.layerBench.GetComponent<BenchKit>();

        GameObject goGuoZhi = benchKit.GetItem("ToolGuoZhi");
        goGuoZhi.SetActive(false);

        GameObject goGuoZhiOK = benchKit.GetItem("ToolGuoZhi_OK");
        goGuoZhiOK.SetActive(true);

        benchKit.JumpItem(goGuoZhiOK, 0);

        imgColorWater.color = color;

        // The panel's water image takes the color at once, while the bottle updates 0.5 s later.
        ActionKit.RunDelay(() => 
        {
            bottleDrink.UpdateWaterColor(color);
        }, 0.5f);
    }

    public void OnHOverDrinkTool(CollisionTriggerTool tool)
    {
        BlockLayer.Show("BlockLayer2");

        // Unlike the box tool, this tool is re-enabled once the particle callback fires, so it can
        // pour again.
        tool.enabled = false;
        tool.SetDragEnable(false);

        Transform col = tool.currentCollider.transform;
        RectTransform tran = tool.drager.dragTarget;
        float duration = 0.4f;

        Sequence seq = DOTween.Sequence();
        if (col.childCount >= 2)
        {
            for (int i = 0; i < col.childCount; ++i)
            {
                seq.Append(tran.DOMove(col.GetChild(i).position + tool.drager.originToTriggerOffset, duration));
            }
        }
        seq.Play();
        seq.OnComplete(()=> 
        {
            // The collider's parent must have a child named "water", whose fill and optional
            // "shadow" fill rise to full over 2 seconds.
            col.gameObject.SetActive(false);

            JuiceBottle bottle = tool.GetComponent<JuiceBottle>();

            // The pour position sits 0.5 left of and 1 above the collider; for example, (2, 0, 0)
            // becomes (1.5, 1, 0).
            Vector3 pos = col.position;
            pos.x -= 0.5f;
            pos.y += 1;

            tool.drager.dragTarget.DOMove(pos, 0.2f).OnComplete(()=> 
            {
                Transform waterTran = col.parent.Find("water");
                UnityEngine.UI.Image imgWater =
                    waterTran.GetComponent<UnityEngine.UI.Image>();
                imgWater.DOFillAmount(1, 2f);

                Transform shadowTran = imgWater.transform.Find("shadow");
                if (null != shadowTran)
                {
                    UnityEngine.UI.Image imgShadow =
                        shadowTran.GetComponent<UnityEngine.UI.Image>();
                    imgShadow.DOFillAmount(1, 2f);
                }
            });

            // The bottle's particle callback drives the unblock, the return tween and the
            // re-enabling.
            bottle.OnShowParticleWater(()=> 
            {
                BlockLayer.Remove();

                tool.drager.OnTweenOverAction -= OnHoverDrinkToolBack;
                tool.drager.OnTweenOverAction += OnHoverDrinkToolBack;

                tool.drager.BackPosition();

                tool.SetDragEnable(true);
                tool.enabled = true;

                GamePageManager.PlayParticle(EGameParticle.TOGETHER, col.position);
            });
        });
    }

    void OnHoverDrinkToolBack(UGUIDrag drager)
    {
        drager.OnTweenOverAction -= OnHoverDrinkToolBack;

        ++countDrink;
        // Exact equality means only the second pour marks the tool done; later pours do not report
        // again.
        if (countDrink == 2)
        {
            uiController.SetToolDone("ToolGuoZhi_OK");
        }
    }

    public void OnClickToolWangYuanJing(Transform tool)
    {
        BasePopUp.Show<WangYuanJingPopupController>("WangYuanJingPopup", tool);
    }

    public void FinishToolWangYuanJing()
    {
        // Activates the object that the story's third step later zooms and resets.
        tranWangYuanJing.gameObject.SetActive(true);

        uiController.SetToolDone("ToolWangYuanJing");
    }
}
