/*
 * Runs the dressup level as a sequence of story and play views. On loading it enters the module,
 * optionally shows a storyboard popup, and then preloads the story controller before starting the
 * story. OnStoryStart and OnViewStart switch between the story controller and the UI and view
 * controllers. After each part, storyController.nextStep decides whether the next step is the
 * other part or the end of the module. The end marks the next map level as unlocked, plays the
 * completion effect and opens either the present popup or the map.
 */
using System.Collections;
using System.Collections.Generic;
using WFrame;
using DG.Tweening;

using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Events;
public class MakeupManager : GamePageManager
{
    /// <summary>
    /// Set in Awake. The story and UI controllers read it in their Start, which Unity runs after
    /// every Awake.
    /// </summary>
    public static MakeupManager Instance;

    [Space]
    public MakeupStoryController storyController;
    public MakeupViewController viewController;
    public MakeupUIController uiController;
    private bool showStoryBoardEnd = false;
    [Space]
    public bool showMenuInStoryView = true;

    private bool showPresentPopup = true;
    /// <summary>
    /// Only set to 1 in this class, so storyboard paths use "1", the scene lock branch below is
    /// skipped and completion unlocks level 2.
    /// </summary>
    private int currentLevel = 1;

    #region Unity cycle


    void Awake()
    {
        Instance = this;
    }
    #endregion Unity cycle

    #region , 加锁的场景，重写父类方法
    protected override void Init()
    {
    }
    protected override void OnLoadingRemoved()
    {
        // Raw APK debug builds skip module registration; the name is the studio prefix plus
        // "core_lv1_dressup".
        if (!GameKit.DEBUG.BUILD_RAW_APK)
            ModuleManager.Instance.EnterModule(GameKit.STUDIONAME + "core_lv1_dressup");

        if (GameKit.DEBUG.NO_STORY_BOARD)
        {
            this.OnModuleStart();
            return;
        }
        else
        {
            // The popup uses the level number in its image and sound paths, for example
            // "storyboard/1.png" for level 1, with a 7-second time.
            StoryBoardPopup storyPopup = StoryBoardPopup.ShowStoryBoard(string.Format("Assets/Preloads/Texture/storyboard/{0}.png", currentLevel),
                "Assets/Preloads/Texture/storyboard/text.png",
                string.Format("storyboard/{0}", currentLevel),
                7f);
            storyPopup.onCloseEvent.AddListener(() => 
            {
                // Levels after the first show the scene lock before the module starts; level 1
                // goes straight to OnModuleStart.
                if (currentLevel > 1)
                {
                    ShowSceneLock(UnlockManager.GetSceneLevelName(currentLevel), () =>
                    {
                        this.OnModuleStart();
                    });
                }
                else
                {
                    this.OnModuleStart();
                }
            });
        }
    }
    #endregion , 加锁的场景，重写父类方法

    #region module control

    /// <summary>
    /// Modules the start.
    /// </summary>
    public void OnModuleStart()
    {
        if (GameKit.DEBUG.NO_STORY)
        {
            this.OnViewStart();
            return;
        }
        else
        {
            BlockLayer.Show("BlockLayer2");
            // Input is blocked while the story preloads. The handler clears the block, initialises
            // the controller and then starts the story, so Init always runs after preloading.
            storyController.OnPreloaded += () =>
            {
                BlockLayer.Remove();
                storyController.Init();
                this.OnStoryStart();
            };
            storyController.StartPreLoad();
        }

    }

    /// <summary>
    /// Raises the story start event.
    /// </summary>
    public void OnStoryStart()
    {
        // The UI and view controllers are exited before the story enters, so only one part is
        // active at a time.
        uiController.OnExit();
        viewController.OnExit();

        storyController.OnEnter();
    }

    /// <summary>
    /// Raises the view start event.
    /// </summary>
    public void OnViewStart()
    {
        storyController.OnExit();

        uiController.OnEnter();
        viewController.OnEnter();
    }
    /// <summary>
    /// Raises the story end event.
    /// </summary>
    public void OnStoryEnd()
    {
        switch (storyController.nextStep)
        {
            // MAX ends the module; any other next step returns to the play view.
            case BaseStoryView.EStoryStep.MAX:
                this.OnModuleEnd();
                break;
            default:
                this.OnViewStart();
                break;
        }
    }

    public void OnViewEnd()
    {
        switch (storyController.nextStep)
        {
            // SECOND sends the flow back to the story for its second part; any other step ends the
            // module.
            case BaseStoryView.EStoryStep.SECOND:
                this.OnStoryStart();
                break;
            default:
                this.OnModuleEnd();
                break;
        }
    }

    public void OnViewEnd(bool fade)
    {
        if (fade)
        {
            // With fade, the chosen end handler runs from the black transition's first callback;
            // no second callback is given.
            BlockLayer.TransitionFade(Color.black,
                                       () =>
            {
                this.OnViewEnd();
            }, null);
        }
        else
        {
            this.OnViewEnd();
        }
    }

    public void OnStoryEnd(bool fade)
    {
        if (fade)
        {
            BlockLayer.TransitionFade(Color.black,
                                       () =>
            {
                this.OnStoryEnd();
            }, null);
        }
        else
        {
            this.OnStoryEnd();
        }
    }

    /// <summary>
    /// Modules the end.
    /// </summary>
    public void OnModuleEnd()
    {
        StartCoroutine(ShowLevelComplete());
    }

    IEnumerator ShowLevelComplete()
    {
        // Only a higher level is saved. If the stored map level is 1, it becomes 2; if it is
        // already 3, it stays at 3. The completion count is saved either way.
        int nextLevel = currentLevel + 1;
        if (UnlockManager.instance.GetUnlockMapLevel() < nextLevel)
        {
            // unlock next level
            GameData.SharedData["UnlockedMap"] = nextLevel;
            UnlockManager.instance.SetMapLevel(nextLevel);
        }
        UnlockManager.instance.SaveLvCompleteCount();
        AudioManager.Instance.PlaySoundEffect("UI/MagicWand");
        levelfinishParticle.Play();
        // Input is blocked for the 2 s while the sound and particles play.
        BlockLayer.Show("BlockLayer2");
        yield return new WaitForSeconds(2f);
        BlockLayer.Remove();
        // showStoryBoardEnd starts false and this class only ever sets it to false.
        if (showStoryBoardEnd)
        {
            StoryBoardPopup storyPopup = StoryBoardPopup.ShowStoryBoardEnd(string.Format("Assets/Preloads/Texture/storyboardend/{0}.png", currentLevel),
                "Assets/Preloads/Texture/storyboardend/text.png",
                string.Format("storyboardend/{0}", currentLevel),
                5f);
            // The end storyboard keeps its window on close and reports back through onCloseEvent,
            // which clears the flag before the completion step.
            storyPopup.keepWindowsOnClose = true;
            storyPopup.onCloseEvent.AddListener(() => 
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

    private void OnShowLevelComplete()
    {
        // showPresentPopup is initialised true and not changed in this class, so the present popup
        // opens here instead of going to the map.
        if (showPresentPopup)
        {
            BasePopUp.Show<PresentPopupController>("PresentPopup");
        }
        else
        {
            uiController.kitMenu.GotoMap();
        }
    }
    #endregion module control

    protected override void OnUnlockContents()
    {
        Debug.Log("OnUnlockContents");
        // Content unlock opens the sidebar tools, while level unlock opens the bench tools.
        uiController.UnlockAllSidebarTool();
    }

    protected override void OnUnlockLevels()
    {
        Debug.Log("OnUnlockLevels");
        uiController.UnlockAllBenchTool();
    }
}
