/*
 * Scene side of level 2. It pans the panel held by kitPanel between fixed points and switches the
 * light armature. OnEnter plays a sound, slides the panel to the right point, waits 1 s, then
 * slides it to the left point and shows the bench. Tool clicks move the panel to a fixed local x
 * for each tool index, and PartyStoryController calls MoveToFinish for the final pan.
 */
using DG.Tweening;
using WFrame;
using UnityEngine;
using DragonBones;

public class PartyViewController : BaseView
{
    PartyManager Manager;
    PartyUIController uiController;

    [Space(10)]
    public ActionKit kitPanel;
    public UnityArmatureComponent animLight;

    [Space(10)]
    public Transform anchorRight;
    public Transform anchorLeft;

    public Transform layerPanelRight;
    public Transform layerRightPoint;

    public Transform layerPanelLeft;
    public Transform layerLeftPoint;

    /// <summary>
    /// Index of the light animation now playing. It starts at 0, so choosing index 0 first does
    /// nothing.
    /// </summary>
    int curIndexLight = 0;

    Transform tranPanel;

    /// <summary>
    /// Local x targets for the panel: tools 1 and 2 share -0.6, tool 3 uses -5.2 and MoveToFinish
    /// uses -7.68.
    /// </summary>
    float posxTool1 = -0.6f;
    float posxTool2 = -0.6f;
    float posxTool3 = -5.2f;
    float posxTool4 = -7.68f;

    void Start()
    {
        Manager = PartyManager.Instance;
        uiController = Manager.uiController;
        tranPanel = kitPanel.transform;
    }

    #region 传入场景动作指令接口

    public void OnEnter()
    {
        AudioManager.Instance.PlaySoundEffect("lv2/1");
        MoveToRight(() =>
       {
           ActionKit.RunDelay(() =>
            {
                MoveToLeft(uiController.ShowBenchIn);
            }, 1);
       });
    }

    public void OnExit()
    {

    }

    protected override void OnSidebarToolBack(UGUIDrag drager)
    {
        if (drager.name == "Lipstick")
        {
            // dragger target object is dragger own reward item
            BasePopUp.Show<LisptickPopupController>("PartyMouthPopup", drager.dragTarget);
        }
        else
        {
            SidebarData data = drager.gameObject.GetComponent<SidebarData>();
            uiController.SwitchToSidebar(true);
            uiController.ReloadSidebar(data);
        }
    }

    public void ShowNextPanel(System.Action callback = null)
    {
        kitPanel.MoveOut(0, callback);
    }

    public void ChangeLightIndex(int index)
    {
        // A repeated index is ignored so the animation does not restart. Index 3, for example,
        // plays the animation named "3".
        if (curIndexLight == index) return;

        curIndexLight = index;

        string animName = curIndexLight.ToString();
        // A playTimes of 0 makes DragonBones loop the light animation until another index is
        // chosen.
        animLight.animation.Play(animName, 0);
    }

    public void OnClickToolIndex(int index)
    {
        float duration = 1f;

        // Indices outside 1 to 4 leave the panel where it is. Index 4 pans to the right point
        // instead of to a fixed x.
        switch (index)
        {
            case 1:
                tranPanel.DOLocalMoveX(posxTool1, duration);
                break;
            case 2:
                tranPanel.DOLocalMoveX(posxTool2, duration);
                break;
            case 3:
                tranPanel.DOLocalMoveX(posxTool3, duration);
                break;
            case 4:
                MoveToRight();
                break;
        }
    }

    public void MoveToFinish(System.Action callback = null)
    {
        tranPanel.DOLocalMoveX(posxTool4, 1).SetEase(Ease.Linear).OnComplete(() =>
        {
            if (callback != null) callback();
        });
    }

    public void MoveToLeft(System.Action callback = null)
    {
        // The left layer is first placed on its anchor, then the panel moves in world x to
        // layerLeftPoint at a linear pace over 1 s.
        layerPanelLeft.position = anchorLeft.position;

        tranPanel.DOMoveX(layerLeftPoint.position.x, 1).SetEase(Ease.Linear).OnComplete(() =>
        {
            if (callback != null) callback();
        });

    }

    public void MoveToRight(System.Action callback = null)
    {
        // Same as MoveToLeft, but using the right layer, its anchor and layerRightPoint.
        layerPanelRight.position = anchorRight.position;

        tranPanel.DOMoveX(layerRightPoint.position.x, 1).SetEase(Ease.Linear).OnComplete(() =>
        {
            if (callback != null) callback();
        });
    }
    #endregion

}
