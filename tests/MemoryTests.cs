/*
 * Plays level 3 from behind its lock by placing the five books, opening the boxes and dusting with
 * the towel. It also finishes through the second bench, and checks that the crayon tool opens its
 * own popup while other sidebar tools open their sidebar.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class MemoryTests
    {
        [Fact]
        public void MemoryLevelPlaysThroughBehindItsLock()
        {
            Host.Start("SceneLevel3");
            Host.Run("wait 5.2");
            Host.BehindLock();
            Host.Run("wait 2.5");
            Assert.True(Host.Find("sound lv3/1") >= 0);
            for (int i = 1; i <= 5; i++)
            {
                // BoxSmall is clicked before the third book, yet the open-box effect must not
                // print until the box is clicked again after the cabinet opens.
                if (i == 3) Host.Run("click BoxSmall");
                Host.Run($"drag Book{i} Slot{i}", "wait 1.5");
                Assert.NotNull(GameObject.Find("BookPlaced" + i));
            }
            Assert.Equal(-1, Host.Find("effect/4007/openbox"));
            Host.Run("wait 2.5");
            Host.InOrder("effect/4007/book", "effect/4007/cabinet_open", "sound lv3/2");
            Assert.NotNull(GameObject.Find("DoorFrame3"));
            Host.Run("click BoxSmall", "wait 1.2", "click BoxBig", "wait 1.5");
            Host.InOrder("sound lv3/2", "effect/4007/openbox", "sound lv3/3");

            Host.Run("drag Towel Dust", "wait 0.5");
            // Dragging the towel onto the dust only shows the hand hint, and the rub that follows
            // does the dusting.
            Assert.True(GameObject.Find("HandTips").activeSelf);
            Host.Run("rub Towel Dust", "wait 60");
            Host.InOrder("sound lv3/3", "anim/lv3/1", "anim/lv3/2", "anim/lv3/3", "anim/lv3/4", "anim/lv3/5", "anim/lv3/6", "sound UI/MagicWand");
            Assert.Equal(4, PlayerPrefs.GetInt("UnlockedMap"));
            Assert.NotNull(GameObject.Find("PresentPopup(Clone)"));
            Host.NoErrors();
        }

        [Fact]
        public void FinishingTheSecondBenchEndsTheView()
        {
            Host.Start("SceneLevel3");
            Host.Run("wait 5.2");
            Host.BehindLock();
            // Finishing the first bench and clicking Next removes the books, so the frame bench
            // that follows is the second and last one.
            Host.Run("wait 2.5", "drag Sticker Slot1", "wait 0.5", "click Sticker1", "click SidebarDone", "wait 1", "click Next", "wait 3");
            Assert.Null(GameObject.Find("Book1"));
            Host.Run("drag Frame Wall", "wait 0.5", "click Frame1", "click SidebarDone", "wait 10");
            Assert.True(GameObject.Find("Frames1").activeSelf);
            Assert.Equal(4, PlayerPrefs.GetInt("UnlockedMap"));
            Assert.NotNull(GameObject.Find("PresentPopup(Clone)"));
            Host.NoErrors();
        }

        [Fact]
        public void CrayonOpensItsPopupAndOtherSidebarToolsTheirSidebar()
        {
            Host.Start("SceneLevel3");
            Host.Run("wait 5.2");
            Host.BehindLock();
            Host.Run("wait 2.5", "drag Crayon Slot1", "wait 0.5");
            Host.Run("rub PopupCrayon CrayonPicture", "wait 0.5");
            Assert.Null(GameObject.Find("MemoryCrayonPopup(Clone)"));
            // The crayon popup closes after the rub and leaves the crayon tinted away from white.
            Assert.NotEqual(Color.white, GameObject.Find("Crayon").GetComponent<Image>().color);
            Host.Run("drag Sticker Slot1", "wait 0.5", "click Sticker1");
            Assert.NotNull(GameObject.Find("Stickers1"));
            Host.NoErrors();
        }
    }
}
