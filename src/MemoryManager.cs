/*
 * Drives level 3 through a row of phases. After loading it can show a storyboard popup and a scene
 * lock, then preloads and plays the story, then hands over to the interactive view, and at the end
 * records progress and shows the reward. Awake publishes the instance as Instance, and the story,
 * UI and view controllers read it in their Start. A phase is switched by calling OnExit on one
 * side and OnEnter on the other. End events arrive through OnStoryEnd or OnViewEnd, which can wait
 * behind a fade. Flags in GameKit.DEBUG skip the module entry, the storyboard or the story.
 */
using UnityEngine;
using System.Collections;
using WFrame;

public class MemoryManager : GamePageManager
{

    public static MemoryManager Instance;

    [Space(10)]
    public MemoryStoryController storyController;
    public MemoryViewController viewController;
    public MemoryUIController uiController;

    private bool showStoryBoardEnd = false;  // 是否在关卡完成时显示插画
    [Space(10)]
    public bool showMenuInStoryView = true;  // 是否要在播放剧情时就显示出菜单
    private bool showPresentPopup = true;    // 完成所有任务后是否显示礼物弹窗
    /// <summary>
    /// currentLevel picks the storyboard assets and the scene lock. Completing the level unlocks
    /// currentLevel + 1, which is 4 here.
    /// </summary>
    private int currentLevel = 3; // 游戏所在关卡索引，1开始

    void Awake()
    {
        Instance = this;
    }

    protected override void Init()
    {
    }

    protected override void OnLoadingRemoved()
    {
        if (!GameKit.DEBUG.BUILD_RAW_APK)
        {
            ModuleManager.Instance.EnterModule(GameKit.STUDIONAME + "core_lv3_story");
        }
        if (GameKit.DEBUG.NO_STORY_BOARD)
        {
            OnModuleStart();
        }
        else
        {
            StoryBoardPopup storyPopup = StoryBoardPopup.ShowStoryBoard(
                string.Format("Assets/Preloads/Texture/storyboard/{0}.png", currentLevel),
                "Assets/Preloads/Texture/storyboard/text.png",
                string.Format("storyboard/{0}", currentLevel), 5f);
            storyPopup.onCloseEvent.AddListener(() =>
            {
                // Levels above the first show a scene lock before the module starts. With
                // currentLevel at 3, this branch is always taken.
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

            BlockLayer.Show("BlockLayer2");
            // Once preloading finishes, this handler removes the block layer shown above,
            // initialises the story and starts it.
            storyController.OnPreloaded += delegate()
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

    /// <summary>
    /// In this level, the end of the story always leads into the view phase.
    /// </summary>
    public void OnStoryEnd()
    {
        OnViewStart();
    }

    public void OnViewEnd()
    {
        OnModuleEnd();
    }

    /// <summary>
    /// With fade true, the end handler runs as the callback of a black TransitionFade instead of
    /// running at once.
    /// </summary>
    public void OnViewEnd(bool fade)
    {
        if (fade)
        {
            BlockLayer.TransitionFade(Color.black, OnViewEnd);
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
            BlockLayer.TransitionFade(Color.black, OnStoryEnd);
        }
        else
        {
            OnStoryEnd();
        }
    }

    //所有动作游戏结束
    public void OnModuleEnd()
    {
        StartCoroutine(ShowLevelComplete());
    }

    IEnumerator ShowLevelComplete()
    {
        int nextLevel = currentLevel + 1;

        // Map progress only moves forward. A saved level of 2 becomes nextLevel 4, while a saved 5
        // is left alone.
        if (UnlockManager.instance.GetUnlockMapLevel() < nextLevel)
        {
            GameData.SharedData["UnlockedMap"] = nextLevel;
            UnlockManager.instance.SetMapLevel(nextLevel);
        }
        UnlockManager.instance.SaveLvCompleteCount();

        AudioManager.Instance.PlaySoundEffect("UI/MagicWand");
        levelfinishParticle.Play();

        // The block layer holds off input during the 2-second wait while the sound and the
        // particle play.
        BlockLayer.Show("BlockLayer2");
        yield return new WaitForSeconds(2f);
        BlockLayer.Remove();
        if (showStoryBoardEnd)
        {
            StoryBoardPopup storyPopup = StoryBoardPopup.ShowStoryBoardEnd(
                string.Format("Assets/Preloads/Texture/storyboardend/{0}.png", currentLevel),
                "Assets/Preloads/Texture/storyboardend/text.png",
                string.Format("storyboardend/{0}", currentLevel), 5f);
            storyPopup.keepWindowsOnClose = true;
            storyPopup.onCloseEvent.AddListener(() =>
            {

                // Clearing the flag means a later call skips the end storyboard and goes straight
                // to OnShowLevelComplete.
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
        // showPresentPopup decides whether the level ends on the present popup or goes straight
        // back to the map.
        if (showPresentPopup)
            BasePopUp.Show<PresentPopupController>("PresentPopup");
        else
            uiController.kitMenu.GotoMap();
    }

    protected override void OnUnlockContents()
    {
        Debug.Log("OnUnlockContents");
        // Unlock hooks from the page manager are passed to the UI: unlocking contents opens the
        // sidebar tools, and unlocking levels opens the bench tools.
        uiController.UnlockAllSidebarTool();
    }

    protected override void OnUnlockLevels()
    {
        Debug.Log("OnUnlockLevels");

        uiController.UnlockAllBenchTool();
    }

}
