/*
 * Runs one level's flow from loading to completion. When loading ends it may enter a module, then
 * shows a storyboard popup (unless a debug flag skips it), then a scene lock for levels above 1,
 * and finally starts the module. Story and view phases hand off to each other through
 * storyController.nextStep: SECOND switches to the other phase, and any other value ends the
 * level. Ending the level raises the unlocked map level, plays effects, may show an end
 * storyboard, then opens a present popup or returns to the map.
 */
using UnityEngine;
using System.Collections;
using WFrame;

public class DinnerManager : GamePageManager
{
    /// <summary>
    /// Assigned in Awake, so a second DinnerManager waking later replaces the first.
    /// </summary>
    public static DinnerManager Instance;

    [Space]
    public DinnerStoryController storyController;
    public DinnerViewController viewController;
    public DinnerUIController uiController;
    /// <summary>
    /// Gates the end storyboard in ShowLevelComplete and is reset to false when that popup closes.
    /// </summary>
    bool showStoryBoardEnd;

    [Space]
    public bool showMenuInStoryView = true;
    /// <summary>
    /// Chooses, in OnShowLevelComplete, between the present popup and going straight to the map.
    /// </summary>
    bool showPresentPopup = true;

    /// <summary>
    /// Builds the asset paths and keys, the scene lock name and the next map level. With 5 the path
    /// is "Assets/Preloads/Texture/storyboard/5.png" and the next level is 6.
    /// </summary>
    int currentLevel = 5;

    void Awake()
    {
        Instance = this;
    }

    protected override void Init()
    {
    }

    protected override void OnLoadingRemoved()
    {
        // 第一关不用锁屏
        if (!GameKit.DEBUG.BUILD_RAW_APK)
        {
            ModuleManager.Instance.EnterModule(GameKit.STUDIONAME + "core_lv5_picnic", false);
        }
        if (GameKit.DEBUG.NO_STORY_BOARD)
        {
            OnModuleStart();
        }
        else
        {
            // The module starts only from the close listener below, so it waits until the
            // storyboard is dismissed.
            StoryBoardPopup.ShowStoryBoard(string.Format("Assets/Preloads/Texture/storyboard/{0}.png", currentLevel),
            "Assets/Preloads/Texture/storyboard/text.png", string.Format("storyboard/{0}", currentLevel), 5f)
            .onCloseEvent.AddListener(() =>
            {
                // Level 1 skips the scene lock. At higher levels OnModuleStart runs only after the
                // lock's callback fires.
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
            // Input stays blocked during preloading. The block layer is removed in the OnPreloaded
            // handler, before Init and OnStoryStart.
            BlockLayer.Show("BlockLayer2");
            // The handler is attached before StartPreLoad, so it is in place even if preloading
            // finishes at once.
            storyController.OnPreloaded += () =>
            {
                BlockLayer.Remove();
                storyController.Init();
                OnStoryStart();
            };
            storyController.StartPreLoad();
        }
    }

    public void OnStoryStart()
    {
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
        // SECOND means the view phase is still pending. Any other step ends the level.
        switch (storyController.nextStep)
        {
            case BaseStoryView.EStoryStep.SECOND:
                {
                    OnViewStart();
                    break;
                }
            default:
                {
                    OnModuleEnd();
                    break;
                }
        }
    }

    public void OnViewEnd()
    {
        switch (storyController.nextStep)
        {
            case BaseStoryView.EStoryStep.SECOND:
                {
                    OnStoryStart();
                    break;
                }
            default:
                {
                    OnModuleEnd();
                    break;
                }
        }
    }

    /// <summary>
    /// With fade, the switch is passed as the callback of a 1-second black transition instead of
    /// running immediately.
    /// </summary>
    public void OnViewEnd(bool fade)
    {
        if (fade)
        {
            BlockLayer.TransitionFade(Color.black, () =>
            {
                OnViewEnd();
            }, null, 1f);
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
            }, null, 1f);
        }
        else
        {
            OnStoryEnd();
        }
    }

    // level over
    public void OnModuleEnd()
    {
        // Runs as a coroutine so the 2-second wait inside does not stall the frame.
        StartCoroutine(ShowLevelComplete());
    }

    IEnumerator ShowLevelComplete()
    {
        // With level 5 the next level is 6. It is written only when the stored unlock level is
        // lower, so replaying an earlier level never lowers progress.
        int nextLevel = currentLevel + 1;
        if (UnlockManager.instance.GetUnlockMapLevel() < nextLevel)
        {
            WFrame.GameData.SharedData["UnlockedMap"] = nextLevel;
            UnlockManager.instance.SetMapLevel(nextLevel);
        }
        // Runs on every completion, whether or not a new level was unlocked.
        UnlockManager.instance.SaveLvCompleteCount();
        AudioManager.Instance.PlaySoundEffect("UI/MagicWand");
        levelfinishParticle.Play();
        // Blocks input for the 2 seconds while the sound and particles play.
        BlockLayer.Show("BlockLayer2");
        yield return new WaitForSeconds(2f);
        BlockLayer.Remove();
        if (showStoryBoardEnd)
        {
            StoryBoardPopup keepPopup = StoryBoardPopup.ShowStoryBoardEnd(string.Format("Assets/Preloads/Texture/storyboardend/{0}.png", currentLevel),
                "Assets/Preloads/Texture/storyboardend/text.png", string.Format("storyboardend/{0}", currentLevel), 5f);
            keepPopup.keepWindowsOnClose = true;
            keepPopup.onCloseEvent.AddListener(() =>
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
        if (showPresentPopup)
        {
            BasePopUp.Show<PresentPopupController>("PresentPopup");
        }
        else
        {
            uiController.kitMenu.GotoMap();
        }
    }

    protected override void OnUnlockContents()
    {
        // 解锁道具
        Debug.Log("OnUnlockContents");
        // This override unlocks the sidebar tools, while OnUnlockLevels below unlocks the bench
        // tools.
        uiController.UnlockAllSidebarTool();
    }

    protected override void OnUnlockLevels()
    {
        // 解锁关卡
        Debug.Log("OnUnlockLevels");
        uiController.UnlockAllBenchTool();
    }
}
