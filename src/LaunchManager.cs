/*
 * Sets up the app at launch and then loads the home scene. Start fixes the frame rate, turns
 * multi-touch off, and copies the in-app purchase ids into UnlockManager's static fields. It uses
 * the iOS set by default and the Google Play or Amazon set on Android builds. After restoring the
 * audio settings, it plays the launch animation and waits for the network check callback, which
 * always goes on to OnFinishLaunch and a Loading of "SceneHome".
 */
using System.Collections;
using WFrame;
using WFrame.PlugIn;
using UnityEngine;
using UnityEngine.SceneManagement;

using DG.Tweening;
public class LaunchManager : MonoBehaviour
{
    #region editor

    public LaunchUIController uiController;
    [Header("ios iap id")]
    public string ios_full_version = string.Empty;
    public string ios_all_content = string.Empty;
    public string ios_all_level = string.Empty;
    public string ios_no_ads = string.Empty;
    [Header("google play iap id")]
    public string gp_full_version = string.Empty;
    public string gp_all_content = string.Empty;
    public string gp_all_level = string.Empty;
    public string gp_no_ads = string.Empty;
    [Header("amazon iap id")]
    public string amazon_full_version = string.Empty;
    public string amazon_all_content = string.Empty;
    public string amazon_all_level = string.Empty;
    public string amazon_no_ads = string.Empty;
    [Header("Other")]
    [Range(0.1f, 1.0f)]
    public float bgVolume = 1.0f;
    #endregion editor

    IEnumerator Start()
    {
        Application.targetFrameRate = 60;
        Input.multiTouchEnabled = false;

        // The iOS ids are assigned and Init is called before the platform check, so on Android the
        // store ids below overwrite these static fields after Init has run.
        UnlockManager.full_version = ios_full_version.Trim();
        UnlockManager.all_content = ios_all_content.Trim();
        UnlockManager.all_level = ios_all_level.Trim();
        UnlockManager.no_ads = ios_no_ads.Trim();
        UnlockManager.instance.Init();

        if (Application.platform == RuntimePlatform.Android && !GameKit.DEBUG.BUILD_RAW_APK)
        {
            // The platform code comes from a static field on the Android IAP object; 32 selects
            // the Google Play ids and any other value selects the Amazon ids.
            int version = AndroidHelper.getIapManagerAndroidObject().GetStatic<int>("platformCode");
            if (version == 32) // google play
            {
                UnlockManager.full_version = gp_full_version.Trim();
                UnlockManager.all_content = gp_all_content.Trim();
                UnlockManager.all_level = gp_all_level.Trim();
                UnlockManager.no_ads = gp_no_ads.Trim();
            }
            else // amazon
            {
                UnlockManager.full_version = amazon_full_version.Trim();
                UnlockManager.all_content = amazon_all_content.Trim();
                UnlockManager.all_level = amazon_all_level.Trim();
                UnlockManager.no_ads = amazon_no_ads.Trim();
            }
        }

        yield return new WaitForSeconds(0f);
        // A missing "audio" key reads as 1, full volume, and a stored 0 mutes all audio.
        AudioListener.volume = PlayerPrefs.GetInt("audio", 1);
        AudioManager.Instance.bgMusicVolume = bgVolume;

        if (GameKit.isEditor)
        {
            // In the editor, launch holds here while the debug menu flag is set.
            // LaunchUIController.Awake forces the flag to false outside the editor.
            yield return new WaitUntil(()=> !uiController.debugLaunch);
        }

        uiController.PlayLaunchAnim();
        // start check network status
        PluginManager.Instance.AddNetworkCheckCallBack((string msg) =>
        {
            if(!string.IsNullOrEmpty(msg))
            {
                Debug.Log("network msg:" + msg);
            }
            else
            {
                Debug.Log("network msg: null");
            }
            // The launch continues whether or not a message came back; the message is only logged.
            StartCoroutine(OnFinishLaunch());
        });
    }

    IEnumerator OnFinishLaunch()
    {
        // Loading is created one frame later, at end of frame, rather than inside the callback
        // itself.
        yield return new WaitForEndOfFrame();
        var loading = Loading.Create("SceneHome", 0);
        loading.isLaunchLoading = true;
    }
}
