/*
 * Plays level 5 through from its scene start to the unlock of map 6. It enters past the lock with
 * Host.BehindLock, drives each bench tool with Host commands, and checks tool state, colours and
 * the printed trail of sounds and animations.
 */
using UnityEngine;
using UnityEngine.UI;
using WFrame;
using Xunit;

namespace Game.Tests
{
    public class DinnerTests
    {
        [Fact]
        public void DinnerLevelPlaysThroughBehindItsLock()
        {
            Host.Start("SceneLevel5");
            Host.Run("wait 5.2");
            // BehindLock asserts that a ScenLockedController exists, so the 5.2-second wait has to
            // let the scene put its lock up first.
            Host.BehindLock();
            Host.Run("wait 1.5");
            var bench = GameObject.Find("LayerBench").GetComponent<BenchKit>();

            Host.Run("drag ToolHuaPing Table", "wait 0.5", "click Vase1", "click SidebarDone");
            Assert.True(GameObject.Find("VaseShadow1").activeSelf);
            Assert.True(bench.GetTool("ToolHuaPing").IsDone);

            Host.Run("drag ToolYeCanHe Spot", "wait 3");
            Assert.True(bench.GetTool("ToolYeCanHe").IsDone);

            Host.Run("click ToolGuoZhi", "wait 0.3", "click Juice2", "wait 0.8");
            Assert.Equal(new Color(0.5f, 0, 0.5f), GameObject.Find("BottleWater").GetComponent<Image>().color);
            Host.Run("drag ToolGuoZhi_OK Cup1Collider", "wait 2.5");
            // Cup1 is the wrong target, so the tool stays undone until it is dragged onto Cup2,
            // which fills that cup's water image.
            Assert.False(bench.GetTool("ToolGuoZhi_OK").IsDone);
            Host.Run("drag ToolGuoZhi_OK Cup2Collider", "wait 2.5");
            Assert.True(bench.GetTool("ToolGuoZhi_OK").IsDone);
            Assert.Equal(1f, GameObject.Find("Cup2").transform.Find("water").GetComponent<Image>().fillAmount);

            Host.Run("drag ToolWangYuanJing TelescopeNode", "wait 0.5", "click Look", "wait 0.5");
            Assert.True(bench.GetTool("ToolWangYuanJing").IsDone);
            Host.Run("drag DengShi Ceiling", "wait 0.5", "click Lamp1", "click SidebarDone", "wait 40");
            // InOrder checks only the relative order of these prints, so other lines may come
            // between them.
            Host.InOrder("sound lv5/5", "effect/4007/food", "sound lv5/3", "anim/lv5/1", "anim/lv5/2", "effect/4007/Bat",
                "sound music/lv5", "anim/lv5/3", "anim/lv5/6", "sound UI/MagicWand");
            Assert.Equal(6, PlayerPrefs.GetInt("UnlockedMap"));
            Assert.NotNull(GameObject.Find("PresentPopup(Clone)"));
            Host.NoErrors();
        }
    }
}
