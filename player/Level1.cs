// The host's part: SceneLevel1 (make-up) as its scripts read it.
using UnityEngine;

namespace Player
{
    public static partial class Scenes
    {
        /// <summary>
        /// Builds the make-up scene: its two story pages with talkers, the model holding the mouth
        /// target, and one bench with the lipstick.
        /// </summary>
        static void Level1()
        {
            // Level returns the canvas and the story, view and UI controllers. It leaves the
            // manager's controller fields unset, so the next line has to fill them.
            var (canvas, story, view, ui) = Level<MakeupManager, MakeupStoryController, MakeupViewController, MakeupUIController>(out var manager);
            manager.storyController = story; manager.viewController = view; manager.uiController = ui;
            var panel = story.storyPanel.transform;
            story.layerPage1 = Stage.Go("Page1", panel);
            // The trailing false makes Page2 start hidden. Inside it, Page2Item1 starts shown and
            // Page2Item2 starts hidden.
            story.layerPage2 = Stage.Go("Page2", panel, 0, 0, false);
            story.layerPage2Item1 = Stage.Go("Page2Item1", story.layerPage2.transform);
            story.layerPage2Item2 = Stage.Go("Page2Item2", story.layerPage2.transform, 0, 0, false);
            // Talker leaves each character at its posOut, which is x -9 for a negative x and 9
            // otherwise. It places the talk panel at x times 100, so -200 and 200 here.
            story.talkSelena = Talker("Selena", story.layerPage1.transform, canvas, -2, 0);
            story.talkHeidi = Talker("Heidi", story.layerPage1.transform, canvas, 2, 0);
            story.talkTeacher = Talker("Teacher", story.layerPage2Item1.transform, canvas, -2, 0);
            story.talkJacob = Talker("Jacob", story.layerPage2Item1.transform, canvas, 2, 0);
            story.talkSelena2 = Talker("Selena2", story.layerPage2Item2.transform, canvas, -2, 0);
            story.talkHeidi2 = Talker("Heidi2", story.layerPage2Item2.transform, canvas, 2, 0);
            // The page 2 talkers are moved to their posIn now, so they already stand in place when
            // their hidden layer is shown.
            foreach (var t in new[] { story.talkTeacher, story.talkJacob, story.talkSelena2, story.talkHeidi2 })
                t.transform.localPosition = t.kitModel.posIn;

            // The model kit has no parent, so it sits at the scene root outside the canvas. Its in
            // position is the origin and its out position is x -9.
            view.kitModel = Kit("Model", null, Vector3.zero, new Vector3(-9, 0));
            view.layerLipPanel = Stage.Go("LipPanel", view.kitModel.transform, 0, 0.5f).transform;
            // The mouth collider is the drop target that the lipstick's trigger checks.
            var mouth = Stage.Sprite("Mouth", view.kitModel.transform, 0, 0.5f, 1.2f, 0.6f);

            var bench = Bench("LayerBench", canvas);
            ui.layerBench = ui.benchFirst = bench.gameObject;
            // The second bench here is a plain hidden object, not a BenchKit.
            ui.benchSecond = Stage.Go("LayerMakeup", canvas, 0, 0, false);
            var lipstick = Drag(Tool("Lipstick", bench, 0), mouth);
            lipstick.isSidebarTool = true;
        }
    }
}
