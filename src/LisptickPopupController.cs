using UnityEngine;
using WFrame;

/// <summary>
/// The mouth popup: the user picks a lipstick colour and confirms. The coloured lipstick layer is
/// left in GameData.Retains for the scene's view, which then runs OnUpdateLipstick.
/// </summary>
public class LisptickPopupController : BasePopUp
{
    public SpriteRenderer layerLipstick;
    public Color[] colors = new Color[0];

    private bool m_picked;

    public void OnClickColor(int index)
    {
        AudioManager.Instance.PlaySoundEffect("UI/button_common");
        layerLipstick.gameObject.SetActive(true);
        layerLipstick.color = colors[index];
        m_picked = true;
    }

    public void OnClickConfirm()
    {
        if (!m_picked)
        {
            return;
        }
        GameObject clone = Instantiate(layerLipstick.gameObject);
        GameData.Instance.RemoveObject(ModelInfo.CLONE_LAYER_LIPSTICK);
        GameData.Instance.Retains[ModelInfo.CLONE_LAYER_LIPSTICK] = clone;
        foreach (BaseView view in FindObjectsOfType<BaseView>())
        {
            view.SendMessage("OnUpdateLipstick", SendMessageOptions.DontRequireReceiver);
        }
        Close();
    }
}
