using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>Starts a scene in a fresh world with its own saved data, and keeps what was printed.</summary>
    public static class Host
    {
        public static readonly List<string> Lines = new List<string>();

        public static void Reset()
        {
            Engine.Reset();
            Lines.Clear();
            Engine.Output = Lines.Add;
            var data = Path.Combine(Path.GetTempPath(), "storygame-tests");
            if (Directory.Exists(data)) Directory.Delete(data, true);
            Application.persistentDataPath = Path.Combine(data, Guid.NewGuid().ToString("N"));
            WFrame.GameData.SharedData.Clear();
            WFrame.GameData.Instance.Retains.Clear();
        }

        public static void Start(string scene, bool reset = true)
        {
            if (reset) Reset();
            Player.Program.Start(scene);
        }

        public static void Run(params string[] commands)
        {
            foreach (var c in commands) { Lines.Add("> " + c); Player.Program.Run(c); }
        }

        /// <summary>Index of the first printed line holding the text, after a given line; -1 if none.</summary>
        public static int Find(string text, int after = -1) =>
            Lines.FindIndex(after + 1, l => l.Contains(text));

        /// <summary>Asserts the texts were printed in this order.</summary>
        public static void InOrder(params string[] texts)
        {
            int at = -1;
            foreach (var t in texts)
            {
                int next = Find(t, at);
                Assert.True(next >= 0, "not printed in order: " + t + "\n" + string.Join("\n", Lines));
                at = next;
            }
        }

        /// <summary>Begins behind the scene lock: takes the lock away as its removal does, granting nothing.</summary>
        public static void BehindLock()
        {
            var lockController = Object.FindObjectOfType<ScenLockedController>();
            Assert.NotNull(lockController);
            Object.Destroy(lockController.gameObject);
            lockController.removed();
        }

        public static void NoErrors() => Assert.True(Engine.Errors.Count == 0, string.Join("\n", Engine.Errors));
    }
}
