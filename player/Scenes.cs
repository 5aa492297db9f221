// The host's part: each scene built with the objects, names, children, colliders and event wiring
// its scripts read, as Unity would load them from scene data.
using DragonBones;
using UnityEngine;
using UnityEngine.SceneManagement;
using WFrame;

namespace Player
{
    public static partial class Scenes
    {
        /// <summary>
        /// Each scene name is paired with the method that builds that scene's objects.
        /// </summary>
        public static void Register()
        {
            SceneManager.Register("SceneLaunch", Launch);
            SceneManager.Register("SceneHome", Home);
            SceneManager.Register("SceneLevel1", Level1);
            SceneManager.Register("SceneLevel2", Level2);
            SceneManager.Register("SceneLevel3", Level3);
            SceneManager.Register("SceneLevel4", Level4);
            SceneManager.Register("SceneLevel5", Level5);
            SceneManager.Register("SceneLevel6", Level6);
        }

        /// <summary>
        /// Armature objects are placed in local units under parent, or in the world when parent is
        /// null.
        /// </summary>
        static UnityArmatureComponent Armature(string name, Transform parent = null, float x = 0, float y = 0, bool active = true) =>
            Stage.Add<UnityArmatureComponent>(name, parent, x, y, active);

        /// <summary>
        /// The kit starts at posOut unless startIn is set, so a later move in slides it into view.
        /// For the title, that is from (0,600) down to (0,250).
        /// </summary>
        static ActionKit Kit(string name, Transform parent, Vector3 posIn, Vector3 posOut, float duration = 0.5f, bool startIn = false)
        {
            var kit = Stage.Add<ActionKit>(name, parent, 0, 0);
            kit.posIn = posIn; kit.posOut = posOut; kit.duration = duration;
            kit.transform.localPosition = startIn ? posIn : posOut;
            return kit;
        }

        static void Launch()
        {
            // The canvas is built first, so the camera, event system and canvas exist before UI
            // objects are parented under it.
            var canvas = Stage.Canvas();
            var ui = Stage.Add<LaunchUIController>("LaunchUI");
            ui.launchPanel = Stage.Image("LaunchPanel", canvas, 0, 0, 1024, 768).transform;
            ui.animLaunch = Armature("AnimLaunch", ui.launchPanel);
            ui.layerMenu = Stage.Go("LayerMenu", canvas);
            // The Camera button sits at (450,330) canvas units and calls ui.OnClickCamera.
            Stage.Button("Camera", canvas, 450, 330, ui.OnClickCamera);
            var launch = Stage.Add<LaunchManager>("LaunchManager");
            launch.uiController = ui;
            // The launch manager is handed the four product id strings that UnlockManager uses as
            // its PlayerPrefs keys.
            launch.ios_full_version = UnlockManager.full_version;
            launch.ios_all_content = UnlockManager.all_content;
            launch.ios_all_level = UnlockManager.all_level;
            launch.ios_no_ads = UnlockManager.no_ads;
        }

        static void Home()
        {
            var canvas = Stage.Canvas();
            var manager = Stage.Add<HomeManager>("HomeManager");
            var view = Stage.Add<HomeViewController>("HomeView");
            manager.viewController = view;
            Stage.Add<HomeUIController>("HomeUI");
            // Model and Men stand mirrored at x −2.5 and 2.5 in world units. BianFu starts
            // inactive, high at y 2.5.
            view.animModel = Armature("Model", null, -2.5f, -0.5f);
            view.animMen = Armature("Men", null, 2.5f, -0.5f);
            view.animBianFu = Armature("BianFu", null, 0, 2.5f, false);
            // The BianFu armature's "newAnimation" clip is given a length of 3 seconds.
            view.animBianFu.clipLengths["newAnimation"] = 3f;
            view.kitTitle = Kit("Title", canvas, new Vector3(0, 250, 0), new Vector3(0, 600, 0));
            // The title gets a 500×150 image and a button so that clicks on it reach
            // view.OnClickTitle.
            view.kitTitle.gameObject.AddComponent<UnityEngine.UI.Image>().rectTransform.sizeDelta = new Vector2(500, 150);
            view.kitTitle.gameObject.AddComponent<UnityEngine.UI.Button>().onClick.AddListener(view.OnClickTitle);
            Stage.Button("Play", canvas, 0, -250, view.OnClickPlay);
            Stage.Sprite("MoreGame", null, 4, -3, 1.5f, 1).gameObject.AddComponent<MoreGameAnim>();
            // The eye follower sits at the model's x with radii of 0.2 by 0.1 world units.
            var eye = Stage.Add<EyeFollowMouse>("Eye", null, -2.5f, 1.2f);
            eye.radiusX = 0.2f; eye.radiusY = 0.1f;
        }
    }
}
