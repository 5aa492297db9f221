/*
 * Runs the makeup view. On entry the model kit slides in and a sound plays once the move finishes.
 * A sidebar tool dragged back either opens the lipstick popup for the Lipstick dragger or reloads
 * the sidebar from the dragger's SidebarData. After a lipstick choice, OnUpdateLipstick marks the
 * tool done and swaps the old lipstick layer for the clone held in GameData.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections;
using WFrame;

public class MakeupViewController : BaseView
{
    MakeupManager Manager;
    MakeupUIController uiController;

    [Space(10)]
    public ActionKit kitModel;
    public Transform layerLipPanel;
    public GameObject layerLipstick;

    void Start()
    {
        Manager = MakeupManager.Instance;
        uiController = Manager.uiController;
    }

    public void OnEnter()
    {
        kitModel.MoveIn(1, () =>
        {
            AudioManager.Instance.PlaySoundEffect("lv1/1");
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
            BasePopUp.Show<LisptickPopupController>("MakeupMouthPopup", drager.dragTarget);
        }
        else
        {
            SidebarData data = drager.gameObject.GetComponent<SidebarData>();
            uiController.SwitchToSidebar(true);
            uiController.ReloadSidebar(data);
        }
    }

    public void OnUpdateLipstick()
    {
        StartCoroutine(UpdateLipstick());
    }

    IEnumerator UpdateLipstick()
    {
        // The one-frame wait means the GameData lookup below runs only after the current frame's
        // work has finished.
        yield return new WaitForEndOfFrame();

        uiController.SetToolDone("Lipstick");

        // The previous layer is destroyed at once, so the old and the new lipstick never show
        // together.
        if (null != layerLipstick) GameObject.DestroyImmediate(layerLipstick);

        layerLipstick = GameData.Instance.GetObject(ModelInfo.CLONE_LAYER_LIPSTICK);

        if (null != layerLipstick)
        {
            // The clone is taken out of GameData and kept in layerLipstick, so the next update
            // destroys it above.
            GameData.Instance.RemoveObject(ModelInfo.CLONE_LAYER_LIPSTICK, false);

            Transform target = layerLipstick.transform;
            target.SetParent(layerLipPanel);

            // A fixed local offset and scale fit the clone inside layerLipPanel's space.
            target.localPosition = new Vector3(-0.037f, -0.055f, 0f);
            target.localScale = new Vector3(0.1996f, 0.1992f, 1);

            GamePageManager.PlayParticle(EGameParticle.TOGETHER, target.position);
        }
    }
}
