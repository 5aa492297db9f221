using System;
using UnityEngine;
using WFrame;

/// <summary>
/// The lock over a level that is not bought. Enabled once its scene id and callback are set; it
/// offers all levels, and removes itself once the scene is unlocked.
/// </summary>
public class ScenLockedController : MonoBehaviour
{
    public GameObject lockPanel;
    [HideInInspector]
    public string unlockId;
    public Action removed;

    void OnEnable()
    {
        lockPanel.SetActive(true);
        Messenger.AddListener(GameManager.EVENT_UNLOCK_LEVEL, OnUnlockLevel);
    }

    void OnDisable()
    {
        Messenger.RemoveListener(GameManager.EVENT_UNLOCK_LEVEL, OnUnlockLevel);
    }

    public void OnClickBuy()
    {
        AudioManager.Instance.PlaySoundEffect("UI/button_common");
        UnlockManager.instance.Purchase(UnlockManager.all_level, null);
    }

    private void OnUnlockLevel()
    {
        if (UnlockManager.instance.GetMapSceneUnlockStatus(unlockId))
        {
            Destroy(gameObject);
            enabled = false;
            if (removed != null)
            {
                removed();
            }
        }
    }
}
