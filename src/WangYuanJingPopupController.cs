using WFrame;

/// <summary>
/// The telescope popup: the user looks through it, and the telescope is set up in the scene.
/// </summary>
public class WangYuanJingPopupController : BasePopUp
{
    public void OnClickLook()
    {
        AudioManager.Instance.PlaySoundEffect("UI/button_common");
        DinnerManager.Instance.viewController.FinishToolWangYuanJing();
        Close();
    }
}
