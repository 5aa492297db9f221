// The host's part: SceneLevel5 (dinner) as its scripts read it.
using UnityEngine;
using UnityEngine.UI;
using WFrame;

namespace Player
{
    public static partial class Scenes
    {
        /// <summary>
        /// Builds the dinner scene: three talkers, a table with vase shadows, a picnic box and two
        /// cups, and a bench of sidebar, drag and click tools including a juice bottle that pours.
        /// </summary>
        static void Level5()
        {
            var (canvas, story, view, ui) = Level<DinnerManager, DinnerStoryController, DinnerViewController, DinnerUIController>(out var manager);
            manager.storyController = story; manager.viewController = view; manager.uiController = ui;
            // The resource path of the level's music.
            story.storyMusic = "music/lv5";
            story.bg1 = Stage.Go("Bg1").transform;
            story.bg2 = Stage.Go("Bg2").transform;
            // Bg3 starts hidden, while Bg1 and Bg2 start shown.
            story.bg3 = Stage.Go("Bg3", null, 0, 0, false).transform;
            story.layerModel = Stage.Go("LayerModel");
            story.layerDrinkPanel = Stage.Go("LayerDrinkPanel");
            story.talkSelena = Talker("Selena", story.layerModel.transform, canvas, -2, 0);
            story.talkJacob = Talker("Jacob", story.layerModel.transform, canvas, 2, 0);
            story.talkBat = Talker("Bat", story.bg1, canvas, 0, 2.5f);
            // All three talkers are moved to their posIn. The bat's posIn is (0, 2.5) on Bg1, and
            // it is then hidden.
            foreach (var t in new[] { story.talkSelena, story.talkJacob, story.talkBat }) t.transform.localPosition = t.kitModel.posIn;
            story.talkBat.gameObject.SetActive(false);

            var table = story.layerDrinkPanel.transform;
            view.animModel = Armature("Couple", story.layerModel.transform);
            // The telescope has no parent and starts hidden.
            view.tranWangYuanJing = Stage.Go("Telescope", null, 3, 1, false).transform;
            // The vase node is hidden and holds the children VaseShadow1 to VaseShadow3.
            view.targetHuaPing = Node("VaseShadow", table, 0, 0, 3);
            // The picnic box starts hidden, and the food items sit at the same spot.
            view.tranHeZi = Stage.Go("PicnicBox", table, -3, -1.5f, false).transform;
            view.tranHeZiItems = Stage.Go("PicnicItems", table, -3, -1.5f).transform;
            for (int i = 0; i < 4; i++)
            {
                var item = Stage.Go("Food" + (i + 1), view.tranHeZiItems).transform;
                Stage.Go("FoodSprite" + (i + 1), item).AddComponent<SpriteRenderer>();
                // Food place i sits at x 1 + 0.6i and y 1 inside its item, so x runs 1, 1.6, 2.2,
                // 2.8.
                Stage.Go("FoodPlace" + (i + 1), item, 1 + 0.6f * i, 1);
            }
            view.imgColorWater = Stage.Image("ColorWater", canvas, -300, 200, 60, 60, false);
            // The two cups sit at x 1 and 2.5. Their colliders are collected so that one pouring
            // tool can target both cups.
            var cups = new Collider2D[2];
            for (int i = 0; i < 2; i++)
            {
                var cup = Stage.Go("Cup" + (i + 1), table, 1 + 1.5f * i, -1).transform;
                cups[i] = Stage.Sprite("Cup" + (i + 1) + "Collider", cup, 0, 0, 0.6f, 0.8f);
                // Each cup's water image starts empty, with fillAmount 0.
                Stage.Add<Image>("water", cup).fillAmount = 0;
            }

            var tableTop = Stage.Sprite("Table", table, 0, -0.5f, 3, 1);
            var spot = Stage.Sprite("Spot", table, -3, -1.5f, 1, 1);
            var telescopeNode = Stage.Sprite("TelescopeNode", null, 3, 1, 1, 1);
            var ceiling = Stage.Sprite("Ceiling", null, 0, 3, 4, 1);
            var bench = Bench("LayerBench", canvas);
            ui.layerBench = ui.benchFirst = bench.gameObject;
            ui.benchSecond = Bench("LayerBenchSec", canvas).gameObject;
            ui.kitNext = MenuButton("Next", canvas, ui.kitMenu, MenuType.FORWARD, 300);
            // Next is shown at its posIn straight away, unlike the hidden state MenuButton leaves
            // it in.
            ui.kitNext.gameObject.SetActive(true);
            ui.kitNext.transform.localPosition = ui.kitNext.posIn;
            SidebarTool("ToolHuaPing", bench, -400, tableTop, view.targetHuaPing, "Vase1", "Vase2", "Vase3");
            // The telescope tool has no node and no icons, so its SidebarData.icons is an empty
            // array.
            SidebarTool("ToolWangYuanJing", bench, -250, telescopeNode, null);
            Drag(Tool("ToolYeCanHe", bench, -100), spot).onHover.AddListener(view.OnHoverYeCanHe);
            var juice = Tool("ToolGuoZhi", bench, 50);
            // The click handler receives the juice icon's transform.
            juice.AddComponent<ToolIconButton>().onClickEvent.AddListener(() => view.OnClickToolGuoZhi(juice.transform));
            // The pouring bottle sits at the juice icon's x of 50 and targets both cups. It gets a
            // JuiceBottle with a water image and a pour particle lasting 1.5, and starts hidden.
            var pour = Drag(Tool("ToolGuoZhi_OK", bench, 50), cups);
            pour.onHover.AddListener(view.OnHOverDrinkTool);
            view.bottleDrink = pour.gameObject.AddComponent<JuiceBottle>();
            view.bottleDrink.water = Stage.Image("BottleWater", pour.transform, 0, 0, 60, 80);
            view.bottleDrink.particleWater = Stage.Particle("PourParticle", pour.transform);
            view.bottleDrink.particleWater.duration = 1.5f;
            pour.gameObject.SetActive(false);
            // The lamp node has no parent, so it sits at the scene root beside the ceiling target.
            SidebarTool("DengShi", bench, 200, ceiling, Node("Lamps", null, 0, 3, 3), "Lamp1", "Lamp2", "Lamp3");
        }
    }
}
