using WFrame;

/// <summary>
/// The level's reward; its button goes to the map.
/// </summary>
public class PresentPopupController : BasePopUp
{
    public void OnClickOk()
    {
        AudioManager.Instance.PlaySoundEffect("UI/button_common");
        FindObjectOfType<MenuKit>().GotoMap();
        Close();
    }
}
