using UnityEngine;
using WFrame;

/// <summary>
/// The lotion popup of the dress-up: the user picks a colour for the lotion.
/// </summary>
public class JuicePopupController : BasePopUp
{
    public Color[] colors = new Color[0];

    public void OnClickColor(int index)
    {
        AudioManager.Instance.PlaySoundEffect("UI/button_common");
        DressupManager.Instance.viewController.FinishToolYaoShui(colors[index]);
        Close();
    }
}
