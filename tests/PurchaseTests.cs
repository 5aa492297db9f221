using System.Linq;
using UnityEngine;
using UnityEngine.UI;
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
            Assert.Equal(-1, Host.Find("sound lv2/1"));

            PluginManager.Instance.GrantProductForTest(UnlockManager.all_level);
            Host.Run("click BuyButton", "wait 2");
            Assert.Null(GameObject.Find("SceneLocked(Clone)"));
            Assert.True(Host.Find("sound lv2/1") >= 0);
            Assert.True(UnlockManager.instance.GetMapSceneUnlockStatus("SceneLevel3"));
        }

        static ToolIconButton Icon(string id, ToolIconButton.LockType lockType, Transform parent, bool toggle = false)
        {
            var go = new GameObject(id);
            go.transform.SetParent(parent, false);
            go.transform.localPosition = new Vector3(150 * parent.childCount, 0, 0);
            go.AddComponent<Image>();
            if (toggle) go.AddComponent<Toggle>();
            var icon = go.AddComponent<ToolIconButton>();
            icon.id = id; icon.lockType = lockType;
            icon.adUnlockSprite = new Sprite(); icon.iapUnlockSprite = new Sprite();
            return icon;
        }

        static bool Locked(ToolIconButton icon) => icon.transform.Find("lockImg") != null;

        [Fact]
        public void LockableIconsAskForAnAdOrTheShopAndUnlockedOnesClick()
        {
            Host.Start("SceneHome");
            var canvas = GameObject.FindWithTag("Canvas").transform;
            var video = Icon("ShellVideo", ToolIconButton.LockType.Video, canvas, toggle: true);
            var iap = Icon("ShellIap", ToolIconButton.LockType.Iap, canvas);
            var free = Icon("ShellFree", ToolIconButton.LockType.None, canvas);
            var toggled = Icon("ShellToggle", ToolIconButton.LockType.None, canvas, toggle: true);
            int clicks = 0, toggles = 0;
            free.onClickEvent.AddListener(() => clicks++);
            toggled.onClickEvent.AddListener(() => toggles++);
            Host.Run("wait 0.1");
            Assert.True(Locked(video));
            Assert.False(video.GetComponent<Toggle>().interactable);

            Host.Run("click ShellVideo", "wait 1.5");
            Assert.True(Locked(video));
            Assert.Equal(-1, Host.Find("UI/KeyUnlock"));

            PluginManager.Instance.GrantAdsForTest();
            Host.Run("click ShellVideo");
            Assert.Equal(0f, Time.timeScale);
            Host.Run("wait 1", "wait 0.25");
            Assert.Equal(1f, Time.timeScale);
            Assert.False(Locked(video));
            Assert.True(Host.Find("sound UI/KeyUnlock") >= 0);
            Assert.NotNull(video.transform.Find("IconParticle(Clone)"));
            Assert.True(video.transform.localScale.x > 1.1f);

            Host.Run("click ShellIap");
            Assert.Equal(canvas, GameObject.Find("IapPopUp(Clone)").transform.parent);

            Host.Run("click ShellFree", "click ShellToggle", "click ShellToggle", "click ShellToggle");
            Assert.Equal(1, clicks);
            Assert.Equal(2, toggles);

            Host.Start("SceneHome", reset: false);
            canvas = GameObject.FindWithTag("Canvas").transform;
            video = Icon("ShellVideo", ToolIconButton.LockType.Video, canvas);
            Host.Run("wait 0.1");
            Assert.False(Locked(video));
        }

        [Fact]
        public void ShopSellsTheFullVersionOnlyWhenTheStoreGrantsIt()
        {
            Host.Start("SceneHome");
            var icon = Icon("ShellIap", ToolIconButton.LockType.Iap, GameObject.FindWithTag("Canvas").transform);
            Host.Run("wait 0.1", "click ShellIap", "click BuyFull");
            Assert.NotNull(GameObject.Find("IapPopUp(Clone)"));

            PluginManager.Instance.GrantProductForTest(UnlockManager.all_content);
            UnlockManager.instance.Purchase(UnlockManager.all_content, null);
            Assert.True(UnlockManager.instance.GetSideIconUnlockStatus(icon));
            Assert.False(UnlockManager.instance.GetMapSceneUnlockStatus("SceneLevel2"));

            PluginManager.Instance.GrantProductForTest(UnlockManager.full_version);
            Host.Run("click BuyFull");
            Assert.Null(GameObject.Find("IapPopUp(Clone)"));
            Assert.True(UnlockManager.instance.GetMapSceneUnlockStatus("SceneLevel2"));
        }

        [Fact]
        public void ContentAndLevelPurchasesUnlockSidebarAndBenchIcons()
        {
            Host.Start("SceneLevel1");
            var ui = Object.FindObjectOfType<MakeupUIController>();
            ui.layerSidebar.SetActive(true);
            ui.benchFirst.SetActive(true);
            var sideIcon = Icon("SideIcon", ToolIconButton.LockType.Iap, ui.sidebarContent);
            var benchIcon = Icon("BenchIcon", ToolIconButton.LockType.Video, ui.benchFirst.transform);
            Host.Run("wait 0.2");
            Assert.True(Locked(sideIcon) && Locked(benchIcon));

            PluginManager.Instance.GrantProductForTest(UnlockManager.all_level);
            UnlockManager.instance.Purchase(UnlockManager.all_level, null);
            Host.Run("wait 0.1");
            Assert.False(Locked(benchIcon));
            Assert.True(Locked(sideIcon));

            UnlockManager.instance.Purchase(UnlockManager.all_content, null);
            Host.Run("wait 0.1");
            Assert.True(Locked(sideIcon));
            PluginManager.Instance.GrantProductForTest(UnlockManager.all_content);
            UnlockManager.instance.Purchase(UnlockManager.all_content, null);
            Host.Run("wait 0.1");
            Assert.False(Locked(sideIcon));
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
            GamePageManager.PlayParticle(EGameParticle.LEVELFINISH, target, "snd/own", isNew: true);
            Assert.True(Host.Find("sound snd/own") >= 0);
            var clone = GameObject.Find("LevelFinishParticle(Clone)");
            Assert.True(clone.GetComponent<ParticleSystem>().isPlaying);
            Assert.False(page.levelfinishParticle.isPlaying);
            Host.Run("wait 5.1");
            Assert.False(clone);
        }
    }
}
