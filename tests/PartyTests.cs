/*
 * Plays level 2 behind its lock through the lamp, flower and cake benches, and checks where the
 * two talking models stand while the closing story runs.
 */
using UnityEngine;
using WFrame;
using Xunit;

namespace Game.Tests
{
    public class PartyTests
    {
        [Fact]
        public void PartyLevelPlaysThroughBehindItsLock()
        {
            Host.Start("SceneLevel2");
            // With no product granted for the test, the buy click must leave LockPanel up and the
            // level's first sound unplayed.
            Host.Run("wait 5.2", "click BuyButton", "wait 1");
            Assert.NotNull(GameObject.Find("LockPanel"));
            Assert.Equal(-1, Host.Find("sound lv2/1"));
            Host.BehindLock();
            Host.Run("wait 4");
            Assert.True(Host.Find("sound lv2/1") >= 0);
            // DengShi is clicked before it is dragged, and the light choice marks the tool done
            // even before SidebarDone.
            Host.Run("click DengShi", "drag DengShi Ceiling", "wait 0.5", "click Light1", "wait 0.1");
            Assert.True(Object.FindObjectOfType<PartyUIController>().kitBench.GetTool("DengShi").IsDone);
            Host.Run("click SidebarDone", "drag Flower Table", "wait 0.5", "click Flower1", "click SidebarDone", "wait 1");
            Assert.True(GameObject.Find("Flowers1").activeInHierarchy);
            Host.Run("click Next", "wait 3", "drag Cake Table", "wait 0.5", "click Cake1", "click SidebarDone", "wait 1", "click Done", "wait 5");
            Host.Run("wait 10");
            var story = Object.FindObjectOfType<PartyStoryController>();
            // Ten seconds into the story Selena stands at her model's in position and Heidi at her
            // out position. Thirty seconds later Selena is out too.
            Assert.Equal(story.talkSelena.kitModel.posIn, story.talkSelena.transform.localPosition);
            Assert.Equal(story.talkHeidi.kitModel.posOut, story.talkHeidi.transform.localPosition);
            Host.Run("wait 30");
            Assert.Equal(story.talkSelena.kitModel.posOut, story.talkSelena.transform.localPosition);
            Host.InOrder("sound lv2/1", "sound lv2/6", "anim/lv2/1", "anim/lv2/5", "anim/lv2/9", "sound UI/MagicWand");
            Assert.Equal(3, PlayerPrefs.GetInt("UnlockedMap"));
            Assert.NotNull(GameObject.Find("PresentPopup(Clone)"));
            Host.NoErrors();
        }
    }
}
