using System;
using UnityEngine;
using WFrame;
using WFrame.PlugIn;

/// <summary>
/// Progress and purchases, kept in PlayerPrefs. Levels after the first need the full version or
/// all levels; lockable icons need the full version, all content, or their own saved unlock.
/// </summary>
public class UnlockManager
{
    public static string full_version = "full_version";
    public static string all_content = "all_content";
    public static string all_level = "all_level";
    public static string no_ads = "no_ads";

    private static UnlockManager m_instance;
    public static UnlockManager instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new UnlockManager();
            }
            return m_instance;
        }
    }

    /// <summary>
    /// Restores what the store has already sold here.
    /// </summary>
    public void Init()
    {
        PluginManager.Instance.RestorePurchases(SavePurchase);
    }

    private static bool IsBought(string productId)
    {
        return !string.IsNullOrEmpty(productId) && PlayerPrefs.GetInt("iap_" + productId, 0) == 1;
    }

    private void SavePurchase(string productId)
    {
        PlayerPrefs.SetInt("iap_" + productId, 1);
    }

    public bool GetMapSceneUnlockStatus(string sceneId)
    {
        return IsBought(full_version) || IsBought(all_level);
    }

    public bool GetSideIconUnlockStatus(ToolIconButton icon)
    {
        return IsBought(full_version) || IsBought(all_content) || PlayerPrefs.GetInt("icon_" + icon.id, 0) == 1;
    }

    public void SaveSideIconUnlock(ToolIconButton icon)
    {
        PlayerPrefs.SetInt("icon_" + icon.id, 1);
    }

    /// <summary>
    /// Buys a product; a granted purchase is kept and announced to the open page.
    /// </summary>
    public void Purchase(string productId, Action<bool> callback)
    {
        PluginManager.Instance.Purchase(productId, (id, ok) =>
        {
            if (ok)
            {
                SavePurchase(id);
                if (id == all_content || id == full_version)
                {
                    Messenger.Broadcast(GameManager.EVENT_UNLOCK_CONTENT);
                }
                if (id == all_level || id == full_version)
                {
                    Messenger.Broadcast(GameManager.EVENT_UNLOCK_LEVEL);
                }
            }
            if (callback != null)
            {
                callback(ok);
            }
        });
    }

    public int GetUnlockMapLevel()
    {
        return PlayerPrefs.GetInt("UnlockedMap", 1);
    }

    public void SetMapLevel(int level)
    {
        PlayerPrefs.SetInt("UnlockedMap", level);
    }

    public void SaveLvCompleteCount()
    {
        PlayerPrefs.SetInt("LvCompleteCount", PlayerPrefs.GetInt("LvCompleteCount", 0) + 1);
    }

    public static string GetSceneLevelName(int level)
    {
        return "SceneLevel" + level;
    }
}
