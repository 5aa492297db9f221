/*
 * Plays level 4 from behind its lock to the unlock of map 5. It works the shaving, hair, clothing
 * and lotion tools with click, rub and drag commands, and checks bench tool state, the progress
 * bar and the printed sounds.
 */
using UnityEngine;
using WFrame;
using Xunit;

namespace Game.Tests
{
    public class DressupTests
    {
        [Fact]
        public void DressupLevelPlaysThroughBehindItsLock()
        {
            Host.Start("SceneLevel4");
            Host.Run("wait 5.2");
            Host.BehindLock();
            Host.Run("wait 2.5");
            Assert.True(Host.Find("sound lv4/1") >= 0);
            var bench = GameObject.Find("LayerBench").GetComponent<BenchKit>();

            Host.Run("click ToolYaoShui", "wait 0.5");
            // At this point ToolYaoShui is expected to open no popup. Later, once the other tools
            // are done, the same click is followed by picking Lotion2.
            Assert.Null(GameObject.Find("YaoShuiPopup(Clone)"));
            Host.Run("rub ToolPaoPao Beard", "wait 1");
            // After the foam rub the foam tool is hidden, and the razor rub that follows is what
            // marks ToolPaoPao_TiXuDao done.
            Assert.False(bench.GetItem("ToolPaoPao").activeSelf);
            Host.Run("rub ToolPaoPao_TiXuDao Beard", "wait 1");
            Assert.True(bench.GetTool("ToolPaoPao_TiXuDao").IsDone);
            Assert.True(Host.Find("sound lv4/2") >= 0);

            Host.Run("rub ToolHair HairZone", "wait 1");
            Assert.Equal(1f, Object.FindObjectOfType<ProgressBar>().progress);
            Assert.True(GameObject.Find("Hair4").activeSelf);
            Assert.True(bench.GetTool("ToolHair").IsDone);

            Host.Run("drag ToolDress Body", "drag ToolShoe Feet", "wait 2");
            Assert.True(GameObject.Find("DressClone").activeSelf && GameObject.Find("ShoeClone").activeSelf);
            Assert.True(bench.GetTool("ToolDress").IsDone && bench.GetTool("ToolShoe").IsDone);

            Host.Run("click ToolYaoShui", "wait 0.5", "click Lotion2", "wait 0.5");
            Assert.True(Host.Find("sound lv4/5") >= 0);
            Host.Run("drag ToolYaoShui_OK Lips", "wait 4");
            Assert.True(bench.GetTool("ToolYaoShui_OK").IsDone);
            Host.Run("wait 40");
            Host.InOrder("sound lv4/6", "effect/4007/phone_ring", "anim/lv4/1", "anim/lv4/8", "sound UI/MagicWand");
            Assert.Equal(5, PlayerPrefs.GetInt("UnlockedMap"));
            Assert.NotNull(GameObject.Find("PresentPopup(Clone)"));
            Host.NoErrors();
        }
    }
}
