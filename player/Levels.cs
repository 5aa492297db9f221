// The host's part: what every level scene holds (camera, canvas, particles, menu, benches,
// sidebar, hand tip, talking characters), built as Unity would load it from scene data.
using UnityEngine;
using UnityEngine.UI;
using WFrame;

namespace Player
{
    public static partial class Scenes
    {
        /// <summary>The canvas, the page manager with its particles, and its story, view and UI controllers.</summary>
        static (Transform canvas, TS story, TV view, TU ui) Level<TM, TS, TV, TU>(out TM manager)
            where TM : GamePageManager where TS : BaseStoryView where TV : BaseView where TU : BaseLayerWidget
        {
            var canvas = Stage.Canvas();
            manager = Stage.Add<TM>("Manager");
            manager.levelfinishParticle = Stage.Particle("LevelFinishParticle", null);
            manager.togetherParticle = Stage.Particle("TogetherParticle", null);
            manager.quanpingParticle = Stage.Particle("QuanPingParticle", null);
            manager.quanpingsmallParticle = Stage.Particle("QuanPingSmallParticle", null);
            var story = Stage.Add<TS>("Story");
            story.storyPanel = Stage.Go("StoryPanel");
            var ui = Stage.Add<TU>("UI");
            var menu = Stage.Add<MenuKit>("Menu", canvas);
            menu.items = new[] { Kit("MenuHome", menu.transform, new Vector3(-450, 330), new Vector3(-650, 330)) };
            menu.items[0].gameObject.AddComponent<Button>().onClick.AddListener(menu.GotoMap);
            ui.kitMenu = menu;
            ui.layerSidebar = Stage.Image("LayerSidebar", canvas, 420, 0, 180, 700, true, false).gameObject;
            ui.sidebarContent = Stage.Go("SidebarContent", ui.layerSidebar.transform).transform;
            Stage.Button("SidebarDone", ui.layerSidebar.transform, 0, -300, ui.OnClickSidebarDone);
            ui.handTip = Stage.Image("HandTip", canvas, 0, 0, 80, 80, false, false).rectTransform;
            return (canvas, story, Stage.Add<TV>("View"), ui);
        }

        /// <summary>A bench of the level, hidden until the UI shows it.</summary>
        static BenchKit Bench(string name, Transform canvas) => Stage.Add<BenchKit>(name, canvas, 0, -300, false);

        /// <summary>A bench tool: a clickable icon marked done through its BenchTool.</summary>
        static GameObject Tool(string name, BenchKit bench, float x)
        {
            var go = Stage.Image(name, bench.transform, x, 0, 110, 110, true).gameObject;
            go.AddComponent<BenchTool>();
            return go;
        }

        /// <summary>Makes a tool draggable onto world targets.</summary>
        static CollisionTriggerTool Drag(GameObject tool, params Collider2D[] targets)
        {
            var drag = tool.AddComponent<UGUIDrag>();
            drag.dragTarget = (RectTransform)tool.transform;
            var trigger = tool.AddComponent<CollisionTriggerTool>();
            trigger.drager = drag;
            trigger.targets = targets;
            return trigger;
        }

        /// <summary>
        /// A sidebar icon prefab: an icon with a ToolIconButton, laid out at its place in the list.
        /// The second icon is locked behind a rewarded video, the third behind the shop.
        /// </summary>
        static GameObject Icon(string name, int index) => Engine.BuildAsset(() =>
        {
            var go = Stage.Image(name, null, 0, 250 - 120 * index, 100, 100, true).gameObject;
            var icon = go.AddComponent<ToolIconButton>();
            icon.id = name;
            if (index == 1) { icon.lockType = ToolIconButton.LockType.Video; icon.adUnlockSprite = new Sprite(); }
            if (index == 2) { icon.lockType = ToolIconButton.LockType.Iap; icon.iapUnlockSprite = new Sprite(); }
            return go;
        });

        /// <summary>A character that talks: its armature moves in with its kit, its lines show on a panel.</summary>
        static TalkingDragon Talker(string name, Transform parent, Transform canvas, float x, float y)
        {
            var talk = Armature(name, parent).gameObject.AddComponent<TalkingDragon>();
            talk.animModel = talk.GetComponent<DragonBones.UnityArmatureComponent>();
            talk.kitModel = talk.gameObject.AddComponent<ActionKit>();
            talk.kitModel.posIn = new Vector3(x, y);
            talk.kitModel.posOut = new Vector3(x < 0 ? -9 : 9, y);
            talk.transform.localPosition = talk.kitModel.posOut;
            talk.kitTalk = TalkPanel(name + "Talk", canvas, x * 100, 280);
            return talk;
        }

        static TalkingKit TalkPanel(string name, Transform canvas, float x, float y)
        {
            var kit = Stage.Add<TalkingKit>(name, canvas);
            kit.kitPanel = Stage.Image(name + "Panel", kit.transform, x, y, 400, 120, false, false).transform;
            kit.text = Stage.Text(name + "Text", kit.kitPanel);
            return kit;
        }
    }
}
