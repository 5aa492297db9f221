/*
 * Runs a level's flow after loading: it may enter a module, shows a storyboard and, above level 1,
 * a scene lock, then passes control between the story controller and the view and UI controllers.
 * Each phase reports back through OnStoryEnd or OnViewEnd, which read storyController.nextStep to
 * pick the next phase or the level end. Ending the module raises the saved map unlock level, plays
 * a short celebration, may show an ending storyboard, and then opens either the present popup or
 * the map. Debug flags can skip the module entry, the storyboard or the whole story.
 */
using UnityEngine;
using System.Collections;
using WFrame;
using UnityEngine.Events;
using System.Collections.Generic;

public class DialogueManager : GamePageManager
{
    /// <summary>
    /// Assigned in Awake, so it is only valid once this component has woken, and a second manager
    /// would overwrite it.
    /// </summary>
    public static DialogueManager Instance;

    [Space]
    public DialogueStoryController storyController;
    public DialogueViewController viewController;
    public DialogueUIController uiController;
	/// <summary>
	/// Defaults to false, so ShowLevelComplete goes straight to OnShowLevelComplete unless this is
	/// set; it is cleared when the ending storyboard closes, so that storyboard shows at most once.
	/// </summary>
	bool showStoryBoardEnd;

    [Space]
    public bool showMenuInStoryView = true;
    bool showPresentPopup = true;
    /// <summary>
    /// Drives the storyboard asset paths and text keys and the next unlock level; with 6 the paths
    /// end in "6.png" and the level to unlock is 7.
    /// </summary>
    int currentLevel = 6;

    // ------------------------------------------------------------

    void Awake()
    {
        Instance = this;
    }

    protected override void Init()
    {
    }

    protected override void OnLoadingRemoved()
    {
        if (GameKit.DEBUG.BUILD_RAW_APK == false)
        {
            // The module id is the studio name prefix joined with this level's key, and it is
            // entered only when the build is not a raw APK.
            ModuleManager.Instance.EnterModule(GameKit.STUDIONAME + "core_lv6_spellcasting");
        }

        if (GameKit.DEBUG.NO_STORY_BOARD)
        {
            OnModuleStart();
            return;
        }
        
        // The image path and text key both come from currentLevel, so level 6 loads
        // ".../storyboard/6.png" with the key "storyboard/6"; the module starts only when the
        // popup closes.
        StoryBoardPopup.ShowStoryBoard(string.Format("Assets/Preloads/Texture/storyboard/{0}.png", currentLevel), "Assets/Preloads/Texture/storyboard/text.png", string.Format("storyboard/{0}", currentLevel), 3).onCloseEvent.AddListener(()=> 
        {
            // Level 1 has no scene lock, so it starts the module straight away.
            if(currentLevel > 1)
            {
                ShowSceneLock(UnlockManager.GetSceneLevelName(currentLevel), ()=> 
                {
                    OnModuleStart();
                });
            }
            else{
                OnModuleStart();
            }
        });
    }

    #region API

    public void OnModuleStart()
    {
        if (GameKit.DEBUG.NO_STORY)
        {
            OnViewStart();
            return;
        }

        // Input stays blocked from here until the preload callback removes the layer.
        BlockLayer.Show("BlockLayer2");

        // The handler is subscribed before StartPreLoad so that it is in place when preloading
        // completes; Init runs only after the preload, and the story phase begins after it.
        storyController.OnPreloaded += () =>
        {
            BlockLayer.Remove();
            storyController.Init();
            OnStoryStart();
        };
        storyController.StartPreLoad();
    }

    public void OnStoryStart()
    {
        // Story and view are exclusive, so the UI and view exit before the story enters;
        // OnViewStart does the reverse.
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
        // Every step other than MAX returns to the view phase; MAX ends the module.
        switch (storyController.nextStep)
        {
            default:
                OnViewStart();
                break;

            case BaseStoryView.EStoryStep.MAX:
                OnModuleEnd();
                break;
        }
    }

    public void OnViewEnd()
    {
        // Only SECOND goes back into the story; every other step ends the module.
        switch (storyController.nextStep)
        {
            case BaseStoryView.EStoryStep.SECOND:
                OnStoryStart();
                break;

            default:
                OnModuleEnd();
                break;
        }
    }

    public void OnViewEnd(bool fade)
    {
        if (fade)
        {
            // The plain overload runs inside the fade's callback, so the phase switch waits for
            // the black transition.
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
        // The unlock level is only raised, never lowered: with a stored unlock of 9, finishing
        // level 6 leaves it at 9, but with a stored unlock of 5 it becomes 7 in both the shared
        // data and the unlock manager.
        int nextLevel = currentLevel + 1;
        if (UnlockManager.instance.GetUnlockMapLevel() < nextLevel)
        {
            GameData.SharedData["UnlockedMap"] = nextLevel;
            UnlockManager.instance.SetMapLevel(nextLevel);
        }
        UnlockManager.instance.SaveLvCompleteCount();
        AudioManager.Instance.PlaySoundEffect("UI/MagicWand");
        levelfinishParticle.Play();
        // Input is blocked for the 2-second celebration so nothing can be tapped before the
        // follow-up popup appears.
        BlockLayer.Show("BlockLayer2");
        yield return new WaitForSeconds(2);
        BlockLayer.Remove(0);
		if (showStoryBoardEnd)
		{
			var storyBoardEnd = StoryBoardPopup.ShowStoryBoardEnd(string.Format("Assets/Preloads/Texture/storyboardend/{0}.png", currentLevel), "Assets/Preloads/Texture/storyboardend/text.png", string.Format("storyboardend/{0}", currentLevel), 5);
			storyBoardEnd.keepWindowsOnClose = true;
			storyBoardEnd.onCloseEvent.AddListener (()=>
				{
					showStoryBoardEnd = false;
					OnShowLevelComplete();
				});
		} else
		{
			OnShowLevelComplete ();
		}
    }

	void OnShowLevelComplete()
	{
		// When the flag is set the present popup opens; otherwise the menu kit navigates to the
		// map.
		if (showPresentPopup){BasePopUp.Show<PresentPopupController> ("PresentPopup");}
		else {uiController.kitMenu.GotoMap ();}
	}

    #endregion

    protected override void OnUnlockContents()
    {
        Debug.Log("OnUnlockContents");
        uiController.UnlockAllSidebarTool();
    }

    protected override void OnUnlockLevels()
    {
        Debug.Log("OnUnlockLevels");
        uiController.UnlockAllBenchTool();
    }
}
