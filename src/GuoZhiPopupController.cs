using UnityEngine;
using WFrame;

/// <summary>
/// The juice popup of the dinner: the user picks a juice for the bottle.
/// </summary>
public class GuoZhiPopupController : BasePopUp
{
    public Color[] colors = new Color[0];

    public void OnClickJuice(int index)
    {
        AudioManager.Instance.PlaySoundEffect("UI/button_common");
        DinnerManager.Instance.viewController.FinishToolGuoZhi(colors[index]);
        Close();
    }
}
