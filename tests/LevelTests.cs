/*
 * Plays level 1, the makeup story, from the scene start through the lipstick choice to the map,
 * and checks that finishing never lowers a stored UnlockedMap.
 */
using UnityEngine;
using WFrame;
using Xunit;

namespace Game.Tests
{
    public class LevelTests
    {
        [Fact]
        public void MakeupLevelPlaysThroughToTheMap()
        {
            // Reset runs first and Start is told not to reset, so the saved LvCompleteCount of 4
            // survives into the scene. Finishing raises it to 5.
            Host.Reset();
            PlayerPrefs.SetInt("LvCompleteCount", 4);
            Host.Start("SceneLevel1", reset: false);
            Host.Run("wait 6.9");
            // The storyboard popup is up at 6.9 seconds and gone by 7.1.
            Assert.NotNull(GameObject.Find("StoryBoardPopup(Clone)"));
            Host.Run("wait 0.2");
            Assert.Null(GameObject.Find("StoryBoardPopup(Clone)"));
            Host.Run("wait 21");
            // The "text:" line is a subtitle, printed when an active Text is given a non-empty
            // string.
            Host.InOrder("module story_core_lv1_dressup", "sound storyboard/1", "text: Heidi? What’s up?", "anim/lv1/A/1",
                "anim/lv1/A/2", "anim/lv1/A/3", "anim/lv1/A/4", "anim/lv1/A/5", "anim/lv1/A/6", "sound lv1/1");
            Assert.Null(GameObject.Find("SceneLocked(Clone)"));
            Host.Run("drag Lipstick Mouth", "wait 0.5", "click Color1", "click Confirm", "wait 0.3");
            Assert.Equal(Color.red, GameObject.Find("LipPanel").GetComponentInChildren<SpriteRenderer>().color);
            Assert.True(GameObject.Find("Lipstick").GetComponent<BenchTool>().IsDone);
            Host.Run("wait 45");
            Host.InOrder("sound lv1/3", "anim/lv1/B/1", "anim/lv1/B/10", "sound UI/MagicWand");
            Assert.Equal(2, PlayerPrefs.GetInt("UnlockedMap"));
            Assert.Equal(5, PlayerPrefs.GetInt("LvCompleteCount"));
            Host.Run("click PresentButton", "wait 1");
            Assert.True(Host.Find("scene SceneMap loaded") >= 0);
            Host.NoErrors();
        }

        [Fact]
        public void FinishingKeepsAHigherUnlockedMap()
        {
            Host.Reset();
            // A stored UnlockedMap of 9 is above the 2 this level unlocks, and it must stay 9.
            PlayerPrefs.SetInt("UnlockedMap", 9);
            Host.Start("SceneLevel1", reset: false);
            Host.Run("wait 29", "drag Lipstick Mouth", "wait 0.5", "click Color2", "click Confirm", "wait 45");
            Assert.True(Host.Find("sound UI/MagicWand") >= 0);
            Assert.Equal(9, PlayerPrefs.GetInt("UnlockedMap"));
        }
    }
}
