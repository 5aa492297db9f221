// The host's part: SceneLevel2 (party) as its scripts read it.
using UnityEngine;
using UnityEngine.UI;
using WFrame;

namespace Player
{
    public static partial class Scenes
    {
        /// <summary>A sidebar tool: dragged onto its target it comes back and opens its sidebar of icons.</summary>
        static GameObject SidebarTool(string name, BenchKit bench, float x, Collider2D target, TargetNode node, params string[] icons)
        {
            // Tool puts a 110-wide icon on the bench at x and adds a BenchTool. Drag then adds a
            // UGUIDrag and a CollisionTriggerTool aimed at the target collider.
            var tool = Tool(name, bench, x);
            Drag(tool, target).isSidebarTool = true;
            // SidebarData carries the node that a chosen icon applies to, and the icon prefabs the
            // sidebar lists.
            var data = tool.AddComponent<SidebarData>();
            data.targetNode = node;
            data.icons = new GameObject[icons.Length];
            // The loop index sets both layout and lock. Icon 0 sits at y 250 with no lock, icon 1
            // at y 130 is locked behind a video, and icon 2 at y 10 is locked behind the shop.
            for (int i = 0; i < icons.Length; i++) data.icons[i] = Icon(icons[i], i);
            return tool;
        }

        /// <summary>
        /// Creates a hidden TargetNode with hidden children named name plus 1 to children, each
        /// holding an empty SpriteRenderer. For example, Node("Flowers", …, 3) yields Flowers1,
        /// Flowers2 and Flowers3.
        /// </summary>
        static TargetNode Node(string name, Transform parent, float x, float y, int children)
        {
            var node = Stage.Add<TargetNode>(name, parent, x, y, false);
            for (int i = 1; i <= children; i++) Stage.Go(name + i, node.transform, 0, 0, false).AddComponent<SpriteRenderer>();
            return node;
        }

        /// <summary>A menu kit button (Next, Done) that reports its MenuType to the menu.</summary>
        static ActionKit MenuButton(string name, Transform canvas, MenuKit menu, MenuType type, float x)
        {
            // The kit's in position is y -150 and its out position is y -600, below the canvas
            // view.
            var kit = Kit(name, canvas, new Vector3(x, -150), new Vector3(x, -600));
            kit.gameObject.SetActive(false);
            kit.gameObject.AddComponent<Image>().rectTransform.sizeDelta = new Vector2(120, 80);
            // The lambda captures type, so each button reports its own MenuType to the menu.
            kit.gameObject.AddComponent<Button>().onClick.AddListener(() => menu.OnClickItem(type));
            return kit;
        }

        static void Level2()
        {
            var (canvas, story, view, ui) = Level<PartyManager, PartyStoryController, PartyViewController, PartyUIController>(out var manager);
            manager.storyController = story; manager.viewController = view; manager.uiController = ui;
            var party = story.storyPanel.transform;
            story.talkSelena = Talker("Selena", party, canvas, -2, 0);
            story.talkHeidi = Talker("Heidi", party, canvas, 0, 0);
            story.talkJacob = Talker("Jacob", party, canvas, 2, 0);
            // Only Jacob starts at posIn. Selena and Heidi stay at posOut; Heidi's x of 0 is not
            // negative, so her posOut is x 9.
            story.talkJacob.transform.localPosition = story.talkJacob.kitModel.posIn;
            // Two guest armatures stand at (-4, -1) and (4, -1).
            story.animNPC = new[] { Armature("Guest1", party, -4, -1), Armature("Guest2", party, 4, -1) };

            view.kitPanel = Kit("Panel", null, Vector3.zero, new Vector3(0, -9), 1f, true);
            var panel = view.kitPanel.transform;
            view.animLight = Armature("Light", panel, 0, 3);
            view.layerPanelRight = Stage.Go("PanelRight", panel, 8).transform;
            view.layerPanelLeft = Stage.Go("PanelLeft", panel, -8).transform;
            view.anchorRight = Stage.Go("AnchorRight", panel, 8).transform;
            view.anchorLeft = Stage.Go("AnchorLeft", panel, -8).transform;
            // RightPoint and LeftPoint have no parent, so they sit at the scene root rather than
            // under the panel.
            view.layerRightPoint = Stage.Go("RightPoint", null, -3).transform;
            view.layerLeftPoint = Stage.Go("LeftPoint", null, 0).transform;
            var ceiling = Stage.Sprite("Ceiling", panel, 0, 3, 4, 1);
            var table = Stage.Sprite("Table", panel, 0, -1.5f, 4, 1);
            var mouth = Stage.Sprite("Mouth", panel, 2, 0.5f, 1, 0.5f);

            var first = Bench("LayerBench", canvas);
            var second = Bench("LayerBenchSec", canvas);
            ui.layerBench = ui.benchFirst = first.gameObject;
            ui.benchSecond = second.gameObject;
            // Four tools are spread over two benches. The lamp's node is a TargetNode added to the
            // light armature itself, while the flowers and cakes get Node groups of three.
            var tools = new[]
            {
                SidebarTool("DengShi", first, -100, ceiling, view.animLight.gameObject.AddComponent<TargetNode>(), "Light1", "Light2", "Light3"),
                SidebarTool("Flower", first, 100, table, Node("Flowers", panel, 0, -1, 3), "Flower1", "Flower2", "Flower3"),
                SidebarTool("Cake", second, -100, table, Node("Cakes", panel, 0, -1.2f, 3), "Cake1", "Cake2", "Cake3"),
                Drag(Stage.Image("Lipstick", second.transform, 100, 0, 110, 110, true).gameObject, mouth).gameObject,
            };
            // Index 3 is the lipstick, which is flagged here because it did not pass through
            // SidebarTool.
            tools[3].GetComponent<CollisionTriggerTool>().isSidebarTool = true;
            for (int i = 0; i < tools.Length; i++)
            {
                // i is copied on each pass because the for variable is shared by all the lambdas.
                // Each listener therefore keeps its own 1-based number: DengShi 1, Flower 2, Cake
                // 3, Lipstick 4.
                int index = i + 1;
                tools[i].AddComponent<ToolIconButton>().onClickEvent.AddListener(() => view.OnClickToolIndex(index));
            }
            // Next and Done both sit at x 300, and MenuButton leaves each one hidden.
            ui.kitNext = MenuButton("Next", canvas, ui.kitMenu, MenuType.FORWARD, 300);
            ui.kitDone = MenuButton("Done", canvas, ui.kitMenu, MenuType.DONE, 300);
        }
    }
}
