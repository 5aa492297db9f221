// The host's part: SceneLevel4 (dress-up) as its scripts read it.
using UnityEngine;
using UnityEngine.UI;
using WFrame;

namespace Player
{
    public static partial class Scenes
    {
        /// <summary>
        /// Builds the dress-up scene: two talkers, a model with beard, hair, dress, shoe and lip
        /// targets, and a bench whose tools switch the view between make-up and dress-up when
        /// dragged.
        /// </summary>
        static void Level4()
        {
            var (canvas, story, view, ui) = Level<DressupManager, DressupStoryController, DressupViewController, DressupUIController>(out var manager);
            manager.storyController = story; manager.viewController = view; manager.uiController = ui;
            story.talkJacob = Talker("Jacob", story.storyPanel.transform, canvas, -2, 0);
            story.talkSelena = Talker("Selena", story.storyPanel.transform, canvas, 2, 0);

            view.layerViewPanel = Stage.Go("ViewPanel").transform;
            // The model kit's in position is the origin and its out position is x -9. It sits
            // under a view panel at the scene root.
            view.kitModel = Kit("Model", view.layerViewPanel, Vector3.zero, new Vector3(-9, 0), 1f);
            var model = view.kitModel.transform;
            var beard = Stage.Sprite("Beard", model, 0, 1.8f, 0.8f, 0.4f);
            // The beard painter sits on the beard sprite, and the foam painter is a separate
            // object at the same spot. Both are sized to the beard's 0.8 by 0.4 with a 0.1 brush.
            view.painterHuZi = beard.gameObject.AddComponent<RenderTexturePainter>();
            view.painterPaoPao = Stage.Add<RenderTexturePainter>("BeardFoam", model, 0, 1.8f);
            view.painterHuZi.size = view.painterPaoPao.size = new Vector2(0.8f, 0.4f);
            view.painterHuZi.brushRadius = view.painterPaoPao.brushRadius = 0.1f;
            var hairZone = Stage.Sprite("HairZone", model, 0, 2.6f, 1.2f, 0.6f);
            view.hairs = new Transform[4];
            // Four hair objects share one point, and only Hair1 starts shown.
            for (int i = 0; i < 4; i++) view.hairs[i] = Stage.Go("Hair" + (i + 1), model, 0, 2.6f, i == 0).transform;
            // The progress bar starts hidden at y 330, with its fill at 0.
            view.proBar = Stage.Add<ProgressBar>("ProgressBar", canvas, 0, 330, false);
            view.proBar.bar = Stage.Image("ProgressFill", view.proBar.transform, 0, 0, 300, 30);
            view.proBar.bar.fillAmount = 0;
            var body = Stage.Sprite("Body", model, 0, 0, 1.5f, 1.5f);
            view.dressDefault = Stage.Go("DressDefault", model).AddComponent<SpriteRenderer>();
            // The clone renderers start hidden and at zero scale.
            view.dressClone = Stage.Go("DressClone", model, 0, 0, false).AddComponent<SpriteRenderer>();
            view.dressClone.transform.localScale = Vector3.zero;
            var feet = Stage.Sprite("Feet", model, 0, -1.6f, 1.2f, 0.4f);
            view.shoeDefault = Stage.Go("ShoeDefault", model, 0, -1.6f).AddComponent<SpriteRenderer>();
            view.shoeClone = Stage.Go("ShoeClone", model, 0, -1.6f, false).AddComponent<SpriteRenderer>();
            view.shoeClone.transform.localScale = Vector3.zero;
            var lips = Stage.Sprite("Lips", model, 0, 1.5f, 0.6f, 0.3f);
            // Both lip items start hidden under the lips collider.
            view.lipItem1 = Stage.Go("Lip1", lips.transform, 0, 0, false);
            view.lipItem2 = Stage.Go("Lip2", lips.transform, 0, 0, false);
            // The lotion water image starts hidden on the canvas.
            view.imgWaterYaoShui = Stage.Image("Water", canvas, 0, 0, 60, 200, false, false);
            view.tranWaterYaoShui = view.imgWaterYaoShui.transform;

            var bench = Bench("LayerBench", canvas);
            ui.layerBench = ui.benchFirst = bench.gameObject;
            // The second bench here is a plain hidden object, not a BenchKit.
            ui.benchSecond = Stage.Go("LayerDressup", canvas, 0, 0, false);
            // A local helper that makes a draggable bench tool, sets whether it starts shown, and
            // on drag start shows the make-up or dress-up view.
            CollisionTriggerTool Use(string name, float x, Collider2D target, bool makeup, bool active = true)
            {
                var t = Drag(Tool(name, bench, x), target);
                t.gameObject.SetActive(active);
                t.onDragStart.AddListener(makeup ? view.ShowViewMakeup : view.ShowViewDressup);
                return t;
            }
            var foam = Use("ToolPaoPao", -400, beard, true);
            foam.painter = view.painterPaoPao;
            foam.onComplete.AddListener(view.OnToolPaoPaoComplete);
            // The shaver starts hidden at the foam's own x of -400. It paints the beard layer,
            // while the foam paints the foam layer.
            var shaver = Use("ToolPaoPao_TiXuDao", -400, beard, true, false);
            shaver.painter = view.painterHuZi;
            shaver.onComplete.AddListener(view.OnToolTiXuDaoComplete);
            Use("ToolHair", -260, hairZone, true).onHover.AddListener(view.OnHoverHair);
            Use("ToolDress", -120, body, false).onHover.AddListener(view.OnHoverDress);
            Use("ToolShoe", 20, feet, false).onHover.AddListener(view.OnHoverShoe);
            // The lotion icon only takes clicks. Its draggable counterpart starts hidden at the
            // same x of 160 and targets the lips.
            view.toolYaoShui = Tool("ToolYaoShui", bench, 160);
            view.toolYaoShui.AddComponent<ToolIconButton>().onClickEvent.AddListener(view.OnClickToolYaoShui);
            var lotion = Use("ToolYaoShui_OK", 160, lips, true, false);
            lotion.onHover.AddListener(view.OnHoverYaoShuiAndModel);
            // The view keeps this object so it can show it later.
            view.toolYaoShuiOK = lotion.gameObject;
        }
    }
}
