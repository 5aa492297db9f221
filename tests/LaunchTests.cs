/*
 * Launches with the audio preference at 0 and expects the home scene after the network check, with
 * the listener muted and no current Loading left.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class LaunchTests
    {
        [Fact]
        public void LaunchWithAudioOffLoadsHomeSilent()
        {
            Host.Reset();
            PlayerPrefs.SetInt("audio", 0);
            Host.Start("SceneLaunch", reset: false);
            Host.Run("wait 5");
            Host.InOrder("scene SceneLaunch loaded", "network msg", "scene SceneHome loaded");
            Assert.Equal(0f, AudioListener.volume);
            Assert.Null(WFrame.Loading.current);
            Host.NoErrors();
        }
    }
}
