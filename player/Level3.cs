// The host's part: SceneLevel3 (memory) as its scripts read it.
using UnityEngine;
using WFrame;

namespace Player
{
    public static partial class Scenes
    {
        /// <summary>
        /// Builds the memory scene: Jacob and a narration panel, the door and boxes, a five-slot
        /// shelf with draggable books and stickers, a photo cleaned with a towel painter, and four
        /// picture kits.
        /// </summary>
        static void Level3()
        {
            var (canvas, story, view, ui) = Level<MemoryManager, MemoryStoryController, MemoryViewController, MemoryUIController>(out var manager);
            manager.storyController = story; manager.viewController = view; manager.uiController = ui;
            // The view and model roots sit at the scene root, outside the canvas.
            view.view = Stage.Go("ViewRoot").transform;
            view.model = Stage.Go("ModelRoot").transform;
            view.animPlayer = Armature("Player", view.model, 2, -1);
            // Sets lengths of 4 and 2 for the player armature's two talk clips.
            view.animPlayer.clipLengths["j_talk_1"] = 4f;
            view.animPlayer.clipLengths["j_talk_2"] = 2f;
            // This Jacob is added by Stage.Add rather than Talker, so it has no ActionKit or
            // posIn/posOut. It speaks through the player armature.
            view.talkJacob = Stage.Add<TalkingDragon>("Jacob", view.model);
            view.talkJacob.animModel = view.animPlayer;
            // Jacob's panel sits at the top of the canvas (y 280) and the narration panel at the
            // bottom (y -280).
            view.talkJacob.kitTalk = TalkPanel("JacobTalk", canvas, 0, 280);
            view.talkText = TalkPanel("ChaHuaTalk", canvas, 0, -280);

            view.door = Stage.Go("Door", view.view, -2, 0).transform;
            // Three door frames share one spot, and only DoorFrame1 starts shown, because i == 0
            // holds only for the first.
            for (int i = 0; i < 3; i++) Stage.Go("DoorFrame" + (i + 1), view.door, 0, 0, i == 0).AddComponent<SpriteRenderer>();
            view.btnBoxSmall = Stage.Sprite("BoxSmall", view.view, -2, -0.5f).gameObject.AddComponent<SpriteTouch>();
            view.btnBoxSmall.onClick.AddListener(view.OnClickBoxSmall);
            // The big box root starts hidden and at 0.2 scale. Its clickable sprite inside is also
            // created hidden.
            view.boxBig = Stage.Go("BoxBigRoot", view.view, -2, -1.5f, false).transform;
            view.boxBig.localScale = Vector3.one * 0.2f;
            Stage.Go("BoxBigClosed", view.boxBig).AddComponent<SpriteRenderer>();
            view.btnBoxBig = Stage.Sprite("BoxBig", view.boxBig, 0, 0, 2, 2, false).gameObject.AddComponent<SpriteTouch>();
            view.btnBoxBig.onClick.AddListener(view.OnClickBoxBig);

            var shelf = Stage.Go("Shelf", view.view, 1.5f, 1.5f).transform;
            // Filled by the loop below, one renderer per shelf place.
            view.itemBookTips = new SpriteRenderer[5];
            var bench = Bench("LayerBench", canvas);
            ui.layerBench = ui.benchFirst = bench.gameObject;
            var second = Bench("LayerBenchSec", canvas);
            ui.benchSecond = second.gameObject;
            for (int i = 0; i < 5; i++)
            {
                // The five places sit under the shelf at x -1.2, -0.6, 0, 0.6 and 1.2.
                var place = Stage.Go("Place" + (i + 1), shelf, -1.2f + 0.6f * i).transform;
                // The placed-book sprite starts hidden under each place.
                Stage.Go("BookPlaced" + (i + 1), place, 0, 0, false).AddComponent<SpriteRenderer>();
                var slot = Stage.Sprite("Slot" + (i + 1), place, 0, 0, 0.5f, 0.8f);
                view.itemBookTips[i] = Stage.Go("BookTip" + (i + 1), place).AddComponent<SpriteRenderer>();
                // Book i lies on the first bench at x -400 + 130i (for example, -400 and then
                // -270) and is dragged onto its own slot. Every book reports hover to
                // OnHoverOneBook.
                Drag(Stage.Image("Book" + (i + 1), bench.transform, -400 + 130 * i, 0, 110, 110, true).gameObject, slot)
                    .onHover.AddListener(view.OnHoverOneBook);
            }
            var sticker = Node("Stickers", view.view, 0, 2.5f, 3);
            // The sticker and crayon tools both target whichever Collider2D GetComponentInChildren
            // finds first on or under the shelf.
            SidebarTool("Sticker", bench, 250, shelf.GetComponentInChildren<Collider2D>(), sticker, "Sticker1", "Sticker2", "Sticker3");
            Drag(Stage.Image("Crayon", bench.transform, 380, 0, 110, 110, true).gameObject, shelf.GetComponentInChildren<Collider2D>()).isSidebarTool = true;
            // The Frame tool is on the second bench. Its target wall sprite and its three-frame
            // node are created inline at the same spot, (-2, 1.5).
            SidebarTool("Frame", second, 0, Stage.Sprite("Wall", view.view, -2, 1.5f, 1.5f, 1), Node("Frames", view.view, -2, 1.5f, 3), "Frame1", "Frame2", "Frame3");
            ui.kitNext = MenuButton("Next", canvas, ui.kitMenu, MenuType.FORWARD, 300);
            // The drawing kit's in position is the canvas centre and its out position is y -800.
            view.kitDrawing = Kit("Drawing", canvas, Vector3.zero, new Vector3(0, -800));

            view.layerPhoto = Stage.Go("LayerPhoto", canvas, 0, 0, false);
            view.itemPhoto = Stage.Image("Photo", view.layerPhoto.transform, 0, 0, 600, 400).transform;
            view.itemPhoto.localScale = Vector3.one * 0.3f;
            var dust = Stage.Go("Dust", view.itemPhoto);
            // The collider and the painter both match the photo's 600 by 400 size, so the towel
            // can wipe the whole image.
            dust.AddComponent<BoxCollider2D>().size = new Vector2(600, 400);
            view.painterDust = dust.AddComponent<RenderTexturePainter>();
            view.painterDust.size = new Vector2(600, 400);
            view.itemTowelImage = Stage.Image("TowelImage", view.layerPhoto.transform, 0, 0, 200, 200, false, false).gameObject;
            // The towel's drop target is the dust collider. Giving it the dust painter lets
            // dragging paint that texture, and start, end and completion are routed to the view.
            var towel = Drag(Stage.Image("Towel", view.layerPhoto.transform, 400, -250, 110, 110, true).gameObject, dust.GetComponent<BoxCollider2D>());
            towel.painter = view.painterDust;
            towel.onDragStart.AddListener(view.OnToolTowelStart);
            towel.onDragEnd.AddListener(view.OnToolTowelEnd);
            // The completion argument is dropped because OnToolTowelFinish takes none.
            towel.onComplete.AddListener(t => view.OnToolTowelFinish());
            // The hand tip image starts hidden.
            view.tranHandTips = Stage.Image("HandTips", canvas, 0, 0, 80, 80, false, false).rectTransform;

            view.layerChaHua = Stage.Go("LayerChaHua", canvas, 0, 0, false);
            view.itemChaHua = Stage.Go("ChaHua", view.layerChaHua.transform).transform;
            for (int i = 0; i < 4; i++)
            {
                // Each picture kit's in position is the local origin and its out position is x
                // 1200. Its image is nested as kit, item, content, SceneN.
                var kit = Kit("Picture" + (i + 1), view.itemChaHua, Vector3.zero, new Vector3(1200, 0));
                var content = Stage.Go("content", Stage.Go("item", kit.transform).transform).transform;
                Stage.Image("Scene" + (i + 1), content, 0, 0, 800, 500);
            }
        }
    }
}
