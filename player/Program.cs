// The host's part: builds the scenes, runs the frame loop, and passes typed input to the scene.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using WFrame;

namespace Player
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            // The first command-line argument names the scene to start; with none, "SceneLaunch"
            // is loaded. Lines are then read and run until input ends or a command returns false.
            Start(args.Length > 0 ? args[0] : "SceneLaunch");
            string line;
            // Console.ReadLine returns null at end of input, which ends the loop the same way
            // "quit" does.
            while ((line = Console.ReadLine()) != null)
            {
                if (!Run(line)) break;
            }
        }

        /// <summary>Registers the scenes and prefabs and loads the first scene.</summary>
        public static void Start(string scene)
        {
            // Registration runs before LoadScene, so the builders keyed by scene name exist when
            // the first scene is requested.
            Scenes.Register();
            Prefabs.Register();
            SceneManager.LoadScene(scene);
        }

        /// <summary>
        /// GameObject.Find only sees active objects. A missing name throws ArgumentException, which
        /// Run catches and prints as "cannot ...".
        /// </summary>
        static GameObject Named(string name) =>
            GameObject.Find(name) ?? throw new ArgumentException("nothing active is named " + name);

        static Vector2 ScreenOf(Vector3 world) => Camera.main.WorldToScreenPoint(world);

        /// <summary>Runs one typed command; false on quit.</summary>
        public static bool Run(string line)
        {
            // Empty entries are dropped, so "click  Play" gives ["click", "Play"]. A blank line
            // leaves nothing and counts as a command that did not quit.
            var p = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (p.Length == 0) return true;
            try
            {
                switch (p[0])
                {
                    case "quit": return false;
                    // The invariant culture makes "wait 0.5" read the dot as the decimal separator
                    // on any locale.
                    case "wait": Engine.Advance(float.Parse(p[1], System.Globalization.CultureInfo.InvariantCulture)); break;
                    case "click":
                        // A click no handler accepts is only reported. The frame still steps, so
                        // the loop keeps pace either way.
                        if (!EventSystem.Click(Named(p[1]))) Engine.Print("click " + p[1] + ": nothing took it");
                        Engine.Step();
                        break;
                    // A tap is a press, one frame, a release and one more frame, so scripts see
                    // the down and the up on separate frames.
                    case "tap": Press(p); Engine.Step(); Input.Release(); Engine.Step(); break;
                    case "press": Press(p); Engine.Step(); break;
                    case "release": Input.Release(); Engine.Step(); break;
                    case "drag": Drag(Named(p[1]), Named(p[2]), false); break;
                    case "rub": Drag(Named(p[1]), Named(p[2]), true); break;
                    case "show": Show(); break;
                    default: Engine.Print("unknown command: " + line); break;
                }
            }
            catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
            {
                Engine.Print("cannot " + line + ": " + e.Message);
            }
            return true;
        }

        /// <summary>
        /// Expects "press x y" in screen coordinates. A missing coordinate raises
        /// IndexOutOfRangeException, which Run catches.
        /// </summary>
        static void Press(string[] p) => Input.Press(new Vector2(float.Parse(p[1]), float.Parse(p[2])));

        static void Show()
        {
            var canvas = GameObject.FindWithTag("Canvas");
            // GetComponentsInChildren lists the canvas's own Transform first, and Skip(1) drops
            // it. Inactive children are left out. With no Canvas-tagged object the list is empty.
            var names = canvas == null ? new string[0] : canvas.GetComponentsInChildren<Transform>().Skip(1).Select(t => t.name).ToArray();
            Engine.Print("on screen: " + string.Join(", ", names));
        }

        /// <summary>
        /// Presses on the object, moves the pointer so its trigger point reaches the target over
        /// half a second (then, for a rub, sweeps across the target), and lets go.
        /// </summary>
        static void Drag(GameObject go, GameObject target, bool rub)
        {
            // Without any begin-drag handler the drag is refused before anything is pressed.
            var (begin, drag, end) = EventSystem.DragHandlers(go);
            if (begin.Count == 0) { Engine.Print("drag " + go.name + ": nothing took it"); return; }
            var drager = go.GetComponent<UGUIDrag>();
            Vector2 start = ScreenOf(go.transform.position);
            // For example, with the object at (500,300) on screen and its trigger point at
            // (520,280), offset is (-20,20). Moving the pointer to target + offset then puts the
            // trigger point, not the pivot, on the target. Without UGUIDrag the offset is zero.
            Vector2 offset = start - (drager ? ScreenOf(drager.TriggerPosition) : start);
            var e = new PointerEventData { position = start, pressPosition = start };
            Input.Press(start);
            Engine.Step();
            // The press gets one frame of its own before OnBeginDrag. dragging is only set
            // afterwards.
            begin.ForEach(h => h.OnBeginDrag(e));
            e.dragging = true;
            void MoveTo(Vector2 to)
            {
                // delta is measured from the previous position, so each OnDrag sees one step of
                // the 30-step path.
                e.delta = to - e.position; e.position = to;
                Input.Move(to);
                drag.ForEach(h => h.OnDrag(e));
                Engine.Step();
            }
            // The target is read again each frame: the view may zoom while the tool travels.
            for (int i = 1; i <= 30; i++) MoveTo(Vector2.Lerp(start, ScreenOf(target.transform.position) + offset, i / 30f));
            // A rub sweeps 9 rows of 13 points from the bottom of the target's bounds to the top,
            // zigzagging. Even rows go left to right and odd rows right to left; for example, row
            // 1 with i 0 gives fx 1. The bounds are read again at each point. With no Collider2D,
            // a unit box around the target stands in.
            if (rub)
            {
                var box = target.GetComponent<Collider2D>();
                for (int row = 0; row <= 8; row++)
                    for (int i = 0; i <= 12; i++)
                    {
                        var b = box ? box.bounds : new Bounds(target.transform.position, Vector3.one);
                        float fx = row % 2 == 0 ? i / 12f : 1 - i / 12f;
                        MoveTo(ScreenOf(b.min + new Vector3(b.size.x * fx, b.size.y * row / 8f)) + offset);
                    }
            }
            // The pointer is released before OnEndDrag, and one more frame then runs.
            Input.Release();
            end.ForEach(h => h.OnEndDrag(e));
            Engine.Step();
        }
    }
}
