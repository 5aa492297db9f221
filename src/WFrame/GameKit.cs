using UnityEngine;

namespace WFrame
{
    /// <summary>
    /// Build-wide switches. The DEBUG flags keep their release values.
    /// </summary>
    public class GameKit
    {
        public const string STUDIONAME = "story_";

        public static bool isEditor
        {
            get { return Application.isEditor; }
        }

        public static class DEBUG
        {
            public const bool SCENE_NO_LOCK = false;
            public const bool BUILD_RAW_APK = false;
            public const bool NO_STORY_BOARD = false;
            public const bool NO_STORY = false;
        }
    }
}
