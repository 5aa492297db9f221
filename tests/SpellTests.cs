/*
 * Plays level 6 through its storyboard, the lock and the wand and spell book clicks, then checks
 * that finishing raises UnlockedMap to 7 but does not lower a higher saved value.
 */
using UnityEngine;
using WFrame;
using Xunit;

namespace Game.Tests
{
    public class SpellTests
    {
        static void PlayThrough()
        {
            Host.Run("wait 2.9");
            Assert.NotNull(GameObject.Find("StoryBoardPopup(Clone)"));
            Host.Run("wait 0.2");
            Host.BehindLock();
            Host.Run("wait 1.5", "click ToolWand");
            Assert.True(GameObject.Find("LayerBench").GetComponent<BenchKit>().GetTool("ToolWand").IsDone);
            Host.Run("click ToolSpellBook", "wait 5");
        }

        [Fact]
        public void SpellLevelPlaysThroughBehindItsLockAndKeepsAHigherMap()
        {
            Host.Start("SceneLevel6");
            PlayThrough();
            Host.InOrder("sound storyboard/6", "sound UI/MagicWand");
            Assert.Null(GameObject.Find("LayerBench"));
            Assert.Equal(7, PlayerPrefs.GetInt("UnlockedMap"));
            Assert.NotNull(GameObject.Find("PresentPopup(Clone)"));

            // Saving 9 before a replay without reset checks that finishing level 6 keeps the
            // larger map index.
            PlayerPrefs.SetInt("UnlockedMap", 9);
            Host.Start("SceneLevel6", reset: false);
            PlayThrough();
            Assert.Equal(9, PlayerPrefs.GetInt("UnlockedMap"));
            Host.NoErrors();
        }
    }
}
