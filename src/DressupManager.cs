/*
 * Runs one dress-up level from its opening storyboard to the completion reward. After loading, it
 * can show a storyboard and a scene lock, then preloads and starts the story. The story and the
 * dressing view then hand off to each other: story and view switch back and forth until the
 * story's next step is no longer SECOND. At the end it raises the next map level, plays a
 * celebration and shows either an end storyboard, a present popup or the map.
 */
using UnityEngine;
using System.Collections;
using WFrame;

public class DressupManager : GamePageManager
{
    /// <summary>
    /// Assigned in Awake, so it is null until this component has awoken, and a later instance's
    /// Awake replaces it.
    /// </summary>
    public static DressupManager Instance;

    [Space]
    public DressupStoryController storyController;
    public DressupViewController viewController;
    public DressupUIController uiController;

    /// <summary>
    /// Cleared once the end storyboard closes, so a repeated completion goes straight to the
    /// reward.
    /// </summary>
    private bool showStoryBoardEnd = false;

    [Space]
    public bool showMenuInStoryView = true;
    private bool showPresentPopup = true;
    /// <summary>
    /// Drives the storyboard asset paths, the scene-lock name and the unlock target, which is level
    /// 5 for the value 4.
    /// </summary>
    private int currentLevel = 4;

    void Awake()
    {
        Instance = this;
    }

    protected override void Init()
    {
        
    }

    #region GameProcess
    protected override void OnLoadingRemoved()
    {
        if (!GameKit.DEBUG.BUILD_RAW_APK)
        {
            ModuleManager.Instance.EnterModule(GameKit.STUDIONAME + "core_lv4_dressup", false);
        }
        
        if (GameKit.DEBUG.NO_STORY_BOARD)
        {
            OnModuleStart();
        }
        else
        {
            // With currentLevel 4 this gives "Assets/Preloads/Texture/storyboard/4.png".
            var path = string.Format("Assets/Preloads/Texture/storyboard/{0}.png", currentLevel);
            var textPath = "Assets/Preloads/Texture/storyboard/text.png";

            StoryBoardPopup.ShowStoryBoard(path, textPath,
            string.Format("storyboard/{0}", currentLevel), 5f).onCloseEvent.AddListener(() =>
            {
          
                // Levels above 1 show their scene lock first; the module starts only from that
                // lock's callback.
                if (currentLevel > 1)
                {
                    ShowSceneLock(UnlockManager.GetSceneLevelName(currentLevel), () =>
                    {
                        OnModuleStart();
                    });
                }
                else
                {
                    OnModuleStart();
                }
            });
        }
    }

    public void OnModuleStart()
    {
        if (GameKit.DEBUG.NO_STORY)
        {
            OnViewStart();
        }
        else
        {
            // The block layer stays up until the preload callback removes it, which holds input
            // while the story loads.
            BlockLayer.Show("BlockLayer2");
            storyController.OnPreloaded+=(() => {

                BlockLayer.Remove();
                storyController.Init();
                OnStoryStart();
            });
            storyController.StartPreLoad();
        }
    }

    public void OnStoryStart()
    {
        // The UI and view exit before the story enters, so only one side is active.
        uiController.OnExit();
        viewController.OnExit();

        storyController.OnEnter();
    }

    public void OnViewStart()
    {
        storyController.OnExit();

        uiController.OnEnter();
        viewController.OnEnter();
    }

    public void OnStoryEnd()
    {
        // Only SECOND returns to the dressing view; any other step completes the module.
        switch (storyController.nextStep)
        {
            case BaseStoryView.EStoryStep.SECOND:
                OnViewStart();
                break;

            default:
                OnModuleEnd();
                break;
        }
    }

    public void OnViewEnd()
    {
        OnStoryStart();
    }
    /// <summary>
    /// With fade, the switch to the story waits until the black transition calls back.
    /// </summary>
    public void OnViewEnd(bool fade)
    {
        if (fade)
        {
            BlockLayer.TransitionFade(Color.black, () =>
            {
                OnViewEnd();
            });
        }
        else
        {
            OnViewEnd();
        }
    }
    public void OnStoryEnd(bool fade)
    {
        if (fade)
        {
            BlockLayer.TransitionFade(Color.black, () =>
            {
                OnStoryEnd();
            });
        }
        else
        {
            OnStoryEnd();
        }
    }

    public void OnModuleEnd()
    {
        StartCoroutine(ShowLevelComplete());
    }

    IEnumerator ShowLevelComplete()
    {
        // Example: level 4 gives 5, which is stored only when the unlocked map level is below 5,
        // so replaying never lowers progress.
        int nextLevel = currentLevel + 1;
        if (UnlockManager.instance.GetUnlockMapLevel() < nextLevel)
        {
            GameData.SharedData["UnlockedMap"] = nextLevel;
            UnlockManager.instance.SetMapLevel(nextLevel);
        }
        // The completion count is saved on every finish, new unlock or not.
        UnlockManager.instance.SaveLvCompleteCount();

        AudioManager.Instance.PlaySoundEffect("UI/MagicWand");
        levelfinishParticle.Play();

        // Input is blocked for the two-second celebration.
        BlockLayer.Show("BlockLayer2");
        yield return new WaitForSeconds(2.0f);
        BlockLayer.Remove();

        if (showStoryBoardEnd)
        {
            var path = string.Format("Assets/Preloads/Texture/storyboardend/{0}.png", currentLevel);
            var textPath = "Assets/Preloads/Texture/storyboardend/text.png";

            var storyboard = StoryBoardPopup.ShowStoryBoardEnd(path,
            textPath,
            string.Format("storyboardend/{0}", currentLevel), 5f);
            storyboard.keepWindowsOnClose = true;

            storyboard.onCloseEvent.AddListener(() =>
            {
                showStoryBoardEnd = false;
                OnShowLevelComplete();
            });
        }
        else
        {
            OnShowLevelComplete();
        }
    }

    void OnShowLevelComplete()
    {
        // If the popup is not shown, the player goes straight back to the map.
        if (showPresentPopup)
        {
            BasePopUp.Show<PresentPopupController>("PresentPopup");
        }
        else
        {
            uiController.kitMenu.GotoMap();
        }
    }

    #endregion

    #region Unlock System
    protected override void OnUnlockContents()
    {
        Debug.Log("OnUnlockContents");
        // Unlocking contents opens every sidebar tool, while unlocking levels opens the bench
        // tools below.
        uiController.UnlockAllSidebarTool();
    }

    protected override void OnUnlockLevels()
    {
        Debug.Log("OnUnlockLevels");
        uiController.UnlockAllBenchTool();
    }
    #endregion
}
