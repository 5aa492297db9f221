/*
 * Checks the home scene: when the title model's animation starts, that Play moves to the map once,
 * the camera button's PNG output with and without a CameraZone, the MoreGame pulse on a tap, and
 * the eye that follows a held press.
 */
using System.IO;
using System.Linq;
using DragonBones;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class HomeTests
    {
        static T Find<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();

        [Fact]
        public void HomeAnimatesTitleAndPlayGoesToMapOnce()
        {
            Host.Start("SceneHome");
            var model = Find<UnityArmatureComponent>("Model");
            Host.Run("wait 0.4");
            // The model's time scale is still 0 at 0.4 seconds and is 1 by 0.7 seconds, so its
            // animation starts between the two.
            Assert.Equal(0f, model.animation.timeScale);
            Host.Run("wait 0.3");
            Assert.Equal(1f, model.animation.timeScale);
            Host.Run("wait 2.5");
            Assert.Equal(250f, GameObject.Find("Title").transform.localPosition.y, 1);

            Host.Run("click Title", "click Play");
            Host.InOrder("sound home/1", "sound effect/play_magic");
            Assert.Equal(1f, Find<UnityArmatureComponent>("Men").animation.timeScale);
            Host.Run("wait 0.9");
            Assert.Equal(-1, Host.Find("effect/4007/Bat"));
            Host.Run("wait 0.2");
            Assert.True(Host.Find("effect/4007/Bat") >= 0);
            Host.Run("wait 5");
            // Exactly one map load must be printed, so Play leads to SceneMap only once.
            Assert.Single(Host.Lines, l => l.Contains("scene SceneMap loaded"));
            Host.NoErrors();
        }

        /// <summary>
        /// Reads two big-endian 32-bit values from bytes 16 to 19 and 20 to 23, where a PNG stores
        /// its width and height. For example, bytes 0, 0, 4, 0 give 1024.
        /// </summary>
        static (int w, int h) PngSize(byte[] png) =>
            ((png[16] << 24) | (png[17] << 16) | (png[18] << 8) | png[19], (png[20] << 24) | (png[21] << 16) | (png[22] << 8) | png[23]);

        [Fact]
        public void CameraWritesScreenOrZonePng()
        {
            Host.Start("SceneLaunch");
            var path = Path.Combine(Application.persistentDataPath, "screenshot.png");
            Host.Run("click Camera", "wait 0.3");
            var png = File.ReadAllBytes(path);
            Assert.Equal(new byte[] { 137, 80, 78, 71 }, png.Take(4).ToArray());
            Assert.Equal((1024, 768), PngSize(png));
            Assert.Equal(100f, GameObject.FindWithTag("Canvas").GetComponent<Canvas>().planeDistance);

            Host.Start("SceneLaunch");
            var zone = new GameObject("Zone") { tag = "CameraZone" };
            new GameObject("TopLeft").transform.SetParent(zone.transform);
            new GameObject("BottomRight").transform.SetParent(zone.transform);
            zone.transform.GetChild(0).position = new Vector3(-2, 1, 0);
            zone.transform.GetChild(1).position = new Vector3(2, -1, 0);
            Host.Run("click Camera", "wait 0.3");
            // The zone's corners span 4 by 2 world units, and the capture is expected at 400 by
            // 200 pixels, cropped to the zone instead of the full 1024 by 768 screen.
            Assert.Equal((400, 200), PngSize(File.ReadAllBytes(Path.Combine(Application.persistentDataPath, "screenshot.png"))));
            Host.NoErrors();
        }

        [Fact]
        public void MoreGameTapPulsesOnlyOnItself()
        {
            Host.Start("SceneHome");
            var more = GameObject.Find("MoreGame").transform;
            // A tap away from the button must print no button sound. The tap at 912, 84 is
            // expected to land on MoreGame.
            Host.Run("wait 3", "tap 300 300", "wait 0.1");
            Assert.Equal(-1, Host.Find("UI/button_common"));
            Host.Run("tap 912 84", "wait 0.15");
            Assert.True(Host.Find("sound UI/button_common") >= 0);
            // 0.15 seconds after the tap the button is mid-pulse at scale 1.07, and 0.25 seconds
            // later it is back at 1.
            Assert.Equal(1.07f, more.localScale.x, 2);
            Host.Run("wait 0.25");
            Assert.Equal(1f, more.localScale.x, 3);
        }

        [Fact]
        public void EyeFollowsPressWithinRadiusAndReturns()
        {
            Host.Start("SceneHome");
            var eye = Find<EyeFollowMouse>("Eye");
            Host.Run("wait 0.1");
            var home = eye.transform.localPosition;
            Host.Run("press 1000 760", "wait 2");
            var moved = eye.transform.localPosition;
            Assert.True(moved.x > home.x + 0.1f && moved.y > home.y + 0.05f);
            // The eye moves toward the press at the top right, but no farther than its radii from
            // its rest position, with 1e-4 allowed for float error.
            Assert.True(moved.x <= home.x + eye.radiusX + 1e-4f && moved.y <= home.y + eye.radiusY + 1e-4f);
            Host.Run("release", "wait 2");
            Assert.Equal(home.x, eye.transform.localPosition.x, 2);
        }
    }
}
