/*
 * Drives the game through the Host script runner to check purchase and ad gating in level 2, and
 * the page's sound and particle helpers in level 1. Each test starts a scene with Host.Start,
 * feeds timed waits, clicks and drags to Host.Run, then checks objects found by name and log lines
 * found with Host.Find. Grants go in through PluginManager test hooks between two tries, so each
 * test checks the ungranted outcome before the granted one. Passing reset: false restarts a scene
 * with its saved state, which is how the tests check that unlocks persist.
 */
using System.Linq;
using DragonBones;
using UnityEngine;
using WFrame;
using WFrame.PlugIn;
using Xunit;

namespace Game.Tests
{
    public class PurchaseTests
    {
        [Fact]
        public void SceneLockStaysUnpaidAndLiftsOnAGrantedPurchase()
        {
            Host.Start("SceneLevel2");
            Host.Run("wait 5.2", "click BuyButton", "wait 1");
            Assert.NotNull(GameObject.Find("LockPanel"));
            // Host.Find gives -1 when no log line matches, so the level's sound has not played
            // while the lock is shown.
            Assert.Equal(-1, Host.Find("sound lv2/1"));

            // Once all_level is granted, the same buy click removes the lock, plays the level
            // sound and also unlocks level 3 on the map.
            PluginManager.Instance.GrantProductForTest(UnlockManager.all_level);
            Host.Run("click BuyButton", "wait 2");
            Assert.Null(GameObject.Find("SceneLocked(Clone)"));
            Assert.True(Host.Find("sound lv2/1") >= 0);
            Assert.True(UnlockManager.instance.GetMapSceneUnlockStatus("SceneLevel3"));
        }

        /// <summary>Level 2 behind its lock, with the lights' sidebar open (Light1 free, Light2 video, Light3 shop).</summary>
        static void OpenLights()
        {
            Host.Run("wait 5.2");
            Host.BehindLock();
            Host.Run("wait 4", "drag DengShi Ceiling", "wait 0.5");
        }

        /// <summary>
        /// An icon counts as locked while it still has a lockImg child; a missing icon makes
        /// GameObject.Find return null, so this throws instead of returning false.
        /// </summary>
        static bool Locked(string icon) => GameObject.Find(icon).transform.Find("lockImg") != null;

        [Fact]
        public void VideoIconUnlocksOnlyAfterAGrantedAdAndStaysUnlocked()
        {
            Host.Start("SceneLevel2");
            OpenLights();
            Assert.False(Locked("Light1"));
            Host.Run("click Light2", "wait 1.5");
            Assert.True(Locked("Light2"));
            Assert.Equal(-1, Host.Find("UI/KeyUnlock"));

            PluginManager.Instance.GrantAdsForTest();
            Host.Run("click Light2");
            // Time is frozen while the granted ad plays and is expected back at 1 after the 1.25
            // seconds of waits.
            Assert.Equal(0f, Time.timeScale);
            Host.Run("wait 1", "wait 0.25");
            Assert.Equal(1f, Time.timeScale);
            Assert.False(Locked("Light2"));
            Assert.True(Host.Find("sound UI/KeyUnlock") >= 0);
            Assert.NotNull(GameObject.Find("Light2").transform.Find("IconParticle(Clone)"));
            Host.Run("click Light2", "wait 0.1");
            // With Light2 unlocked, clicking it again is expected to switch the Light armature to
            // its animation named 1.
            Assert.Equal("1", GameObject.Find("Light").GetComponent<UnityArmatureComponent>().animation.lastAnimationName);

            // Without a reset the video unlock survives the restart, while the shop icon Light3
            // stays locked.
            Host.Start("SceneLevel2", reset: false);
            OpenLights();
            Assert.False(Locked("Light2"));
            Assert.True(Locked("Light3"));
        }

        [Fact]
        public void ShopIconSellsTheFullVersionOnlyWhenTheStoreGrantsIt()
        {
            Host.Start("SceneLevel2");
            OpenLights();
            Host.Run("click Light3", "click BuyFull");
            // The purchase popup is expected to sit directly under the Canvas-tagged object.
            Assert.Equal(GameObject.FindWithTag("Canvas").transform, GameObject.Find("IapPopUp(Clone)").transform.parent);

            PluginManager.Instance.GrantProductForTest(UnlockManager.all_level);
            // Owning all_level alone leaves the sidebar icons locked; only the full_version grant
            // below opens them.
            UnlockManager.instance.Purchase(UnlockManager.all_level, null);
            Host.Run("wait 0.1");
            Assert.True(Locked("Light2"));

            PluginManager.Instance.GrantProductForTest(UnlockManager.full_version);
            Host.Run("click BuyFull", "wait 0.1");
            Assert.Null(GameObject.Find("IapPopUp(Clone)"));
            Assert.False(Locked("Light2") || Locked("Light3"));
            Assert.True(UnlockManager.instance.GetSideIconUnlockStatus(GameObject.Find("Light2").GetComponent<ToolIconButton>()));
        }

        [Fact]
        public void PageSoundsAndParticles()
        {
            Host.Start("SceneLevel1");
            Host.Run("wait 0.1");
            var page = GamePageManager.gamePageInstance;
            page.SetSounds(new[] { "snd/a", "snd/b" });
            int Count() => Host.Lines.Count(l => l.Contains("sound snd/"));
            var played = new System.Collections.Generic.List<int>();
            // With two clips, playback is expected on calls 1, 4 and 7 only, every third call, and
            // never the same clip twice in a row.
            for (int call = 1; call <= 7; call++)
            {
                int before = Count();
                page.PlayRandomSound();
                if (Count() > before) played.Add(call);
            }
            Assert.Equal(new[] { 1, 4, 7 }, played);
            var sounds = Host.Lines.Where(l => l.Contains("sound snd/")).Select(l => l.Substring(l.IndexOf("snd/"))).ToList();
            Assert.NotEqual(sounds[0], sounds[1]);
            Assert.NotEqual(sounds[1], sounds[2]);
            // After the count is reset, the very next call plays again, taking the total from 3 to
            // 4.
            page.ResetSoundRandCount();
            page.PlayRandomSound();
            Assert.Equal(4, Count());

            page.PlayAudio("snd/voice");
            var source = page.GetComponent<AudioSource>();
            Assert.True(source.isPlaying);
            page.StopSound();
            Assert.False(source.isPlaying);

            var target = new Vector3(1, 2, 0);
            GamePageManager.PlayParticle(EGameParticle.TOGETHER, target);
            Assert.True(page.togetherParticle.isPlaying);
            Assert.Equal(target, page.togetherParticle.transform.position);
            Assert.True(Host.Find("sound UI/shiny") >= 0);
            // With isNew: true a separate LevelFinishParticle clone plays with the given sound,
            // leaving the page's own levelfinishParticle idle.
            GamePageManager.PlayParticle(EGameParticle.LEVELFINISH, target, "snd/own", isNew: true);
            Assert.True(Host.Find("sound snd/own") >= 0);
            var clone = GameObject.Find("LevelFinishParticle(Clone)");
            Assert.True(clone.GetComponent<ParticleSystem>().isPlaying);
            Assert.False(page.levelfinishParticle.isPlaying);
            Host.Run("wait 5.1");
            // Unity's bool conversion is false for a destroyed object, so this checks that the
            // clone is gone after 5.1 seconds.
            Assert.False(clone);
        }
    }
}
