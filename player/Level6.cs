// The host's part: SceneLevel6 (spell-casting) as its scripts read it.
using UnityEngine;

namespace Player
{
    public static partial class Scenes
    {
        /// <summary>
        /// Builds the spell-casting scene, whose only tools are a wand and a spell book that take
        /// clicks.
        /// </summary>
        static void Level6()
        {
            var (canvas, story, view, ui) = Level<DialogueManager, DialogueStoryController, DialogueViewController, DialogueUIController>(out var manager);
            manager.storyController = story; manager.viewController = view; manager.uiController = ui;
            var bench = Bench("LayerBench", canvas);
            // Only layerBench is set; benchFirst and benchSecond are left unset here.
            ui.layerBench = bench.gameObject;
            // Each pass deconstructs a fresh name, so each listener reports its own tool name to
            // SetToolDone.
            foreach (var (name, x) in new[] { ("ToolWand", -100f), ("ToolSpellBook", 100f) })
                Tool(name, bench, x).AddComponent<ToolIconButton>().onClickEvent.AddListener(() => ui.SetToolDone(name));
        }
    }
}
