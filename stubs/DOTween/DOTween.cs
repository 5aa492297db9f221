// Stand-in for DG.Tweening (DOTween): real tweens and sequences, ticked each frame in scaled time
// by a hidden DontDestroyOnLoad object, with the eases, loops and DO... extensions the game calls.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease { Unset, Linear, OutQuad, OutSine, OutBounce }
    public enum LoopType { Restart, Yoyo }
    public delegate void TweenCallback();

    public abstract class Tween
    {
        internal object target;
        internal float delay, elapsed, durationOneLoop;
        internal int loops = 1, completedLoops;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete, onStart;
        internal bool started, killed, independent;

        internal abstract void Startup();
        internal abstract void Apply(float position);

        /// <summary>Moves the tween to time t since its start (delay excluded); returns true once complete.</summary>
        internal bool Goto(float t)
        {
            if (!started) { started = true; Startup(); onStart?.Invoke(); }
            if (durationOneLoop <= 0) { Apply(1); return true; }
            if (loops != -1 && t >= durationOneLoop * loops) { Apply(loopType == LoopType.Yoyo && loops % 2 == 0 ? 0 : 1); return true; }
            int loop = (int)(t / durationOneLoop);
            bool yoyo = loopType == LoopType.Yoyo;
            while (completedLoops < loop)
            {
                Apply(yoyo && completedLoops % 2 == 1 ? 0 : 1);
                completedLoops++;
                OnLoop();
            }
            float local = (t - loop * durationOneLoop) / durationOneLoop;
            Apply(yoyo && loop % 2 == 1 ? 1 - local : local);
            return false;
        }
        internal virtual void OnLoop() { }

        internal void Tick(float dt)
        {
            if (killed) return;
            elapsed += dt;
            if (elapsed < delay) return;
            bool done = Goto(elapsed - delay);
            if (done && !killed) { killed = true; onComplete?.Invoke(); }
        }

        public void Kill(bool complete = false)
        {
            if (killed) return;
            if (complete) { Goto(loops == -1 ? durationOneLoop : durationOneLoop * loops); killed = true; onComplete?.Invoke(); }
            killed = true;
        }
        /// <summary>Tweens play on their own (autoplay), as the game's settings have them.</summary>
        public void Play() { }

        internal static float Eval(Ease e, float t)
        {
            switch (e)
            {
                case Ease.Linear: return t;
                case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
                case Ease.OutBounce:
                    if (t < 1 / 2.75f) return 7.5625f * t * t;
                    if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
                    if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
                    t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
                default: return t * (2 - t);
            }
        }
    }

    public class Tweener : Tween
    {
        readonly Func<Action<float>> startup;
        Action<float> apply;
        internal Tweener(object target, float duration, Func<Action<float>> startup)
        {
            this.target = target; durationOneLoop = duration; this.startup = startup;
        }
        internal override void Startup() => apply = startup();
        internal override void Apply(float p) { if (target is UnityEngine.Object o && !o) { killed = true; return; } apply(Eval(ease, p)); }
    }

    public class Sequence : Tween
    {
        readonly List<(float at, Tween tween, TweenCallback call)> items = new List<(float, Tween, TweenCallback)>();
        float lastStart;
        readonly HashSet<object> fired = new HashSet<object>();
        internal Sequence() { ease = Ease.Linear; }

        public Sequence Append(Tween t) { lastStart = durationOneLoop; return Insert(durationOneLoop, t); }
        public Sequence Join(Tween t) => Insert(lastStart, t);
        public Sequence Insert(float at, Tween t)
        {
            DOTween.Adopt(t);
            items.Add((at, t, null));
            durationOneLoop = Math.Max(durationOneLoop, at + t.delay + t.durationOneLoop * Math.Max(1, t.loops));
            return this;
        }
        public Sequence AppendInterval(float interval) { durationOneLoop += interval; return this; }
        public Sequence AppendCallback(TweenCallback callback) { items.Add((durationOneLoop, null, callback)); return this; }

        internal override void Startup() { }
        internal override void OnLoop()
        {
            fired.Clear();
            foreach (var i in items) if (i.tween != null) i.tween.completedLoops = 0;
        }
        internal override void Apply(float p)
        {
            float t = p * durationOneLoop;
            foreach (var (at, tween, call) in items.ToList())
            {
                if (killed) return;
                var key = (object)tween ?? call;
                if (t < at || fired.Contains(key)) continue;
                if (call != null) { fired.Add(key); call(); continue; }
                if (t - at < tween.delay) continue;
                if (tween.Goto(t - at - tween.delay)) { fired.Add(key); tween.onComplete?.Invoke(); }
            }
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static Ticker ticker;
        static DOTween() { Engine.OnReset += () => { tweens.Clear(); ticker = null; }; }

        class Ticker : MonoBehaviour
        {
            void Update()
            {
                foreach (var t in tweens.ToList()) t.Tick(t.independent ? Time.unscaledDeltaTime : Time.deltaTime);
                tweens.RemoveAll(t => t.killed);
            }
        }

        internal static T Add<T>(T t) where T : Tween
        {
            if (!ticker)
            {
                var go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                ticker = go.AddComponent<Ticker>();
            }
            tweens.Add(t);
            return t;
        }
        static void DontDestroyOnLoad(GameObject go) => UnityEngine.Object.DontDestroyOnLoad(go);
        internal static void Adopt(Tween t) => tweens.Remove(t);

        public static Sequence Sequence() => Add(new Sequence());

        /// <summary>
        /// Takes the target as its first argument so that a kill by target can find the tween.
        /// DOTween's own To takes only getter, setter, end value and duration, and a tween gets its
        /// target from SetTarget.
        /// </summary>
        public static Tweener To(object target, Func<float> getter, Action<float> setter, float end, float duration) =>
            Add(new Tweener(target, duration, () => { float s = getter(); return p => setter(s + (end - s) * p); }));
        public static Tweener To(object target, Func<Vector3> getter, Action<Vector3> setter, Vector3 end, float duration) =>
            Add(new Tweener(target, duration, () => { var s = getter(); return p => setter(Vector3.LerpUnclamped(s, end, p)); }));

        public static int Kill(object target, bool complete = false)
        {
            var hit = tweens.Where(t => Equals(t.target, target) && !t.killed).ToList();
            foreach (var t in hit) t.Kill(complete);
            return hit.Count;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetTarget<T>(this T t, object target) where T : Tween { t.target = target; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType type = LoopType.Restart) where T : Tween { t.loops = loops == 0 ? 1 : loops; t.loopType = type; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.independent = isIndependentUpdate; return t; }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform t, Vector3 end, float d) => DOTween.To(t, () => t.position, v => t.position = v, end, d);
        public static Tweener DOMoveX(this Transform t, float end, float d) => DOTween.To(t, () => t.position.x, v => t.position = new Vector3(v, t.position.y, t.position.z), end, d);
        public static Tweener DOLocalMove(this Transform t, Vector3 end, float d) => DOTween.To(t, () => t.localPosition, v => t.localPosition = v, end, d);
        public static Tweener DOLocalMoveX(this Transform t, float end, float d) => DOTween.To(t, () => t.localPosition.x, v => t.localPosition = new Vector3(v, t.localPosition.y, t.localPosition.z), end, d);
        public static Tweener DOLocalMoveY(this Transform t, float end, float d) => DOTween.To(t, () => t.localPosition.y, v => t.localPosition = new Vector3(t.localPosition.x, v, t.localPosition.z), end, d);
        public static Tweener DOScale(this Transform t, Vector3 end, float d) => DOTween.To(t, () => t.localScale, v => t.localScale = v, end, d);
        public static Tweener DOScale(this Transform t, float end, float d) => t.DOScale(new Vector3(end, end, end), d);
        public static Tweener DOScaleZ(this Transform t, float end, float d) => DOTween.To(t, () => t.localScale.z, v => t.localScale = new Vector3(t.localScale.x, t.localScale.y, v), end, d);
        public static Tweener DOLocalRotate(this Transform t, Vector3 end, float d) =>
            DOTween.To(t, () => t.localEulerAngles, v => t.localEulerAngles = v, Near(t.localEulerAngles, end), d);
        static Vector3 Near(Vector3 from, Vector3 to) => new Vector3(from.x + Delta(from.x, to.x), from.y + Delta(from.y, to.y), from.z + Delta(from.z, to.z));
        static float Delta(float a, float b) { float d = (b - a) % 360; return d > 180 ? d - 360 : d < -180 ? d + 360 : d; }

        /// <summary>Moves to end while rising jumpPower and falling back, numJumps times.</summary>
        public static Sequence DOJump(this Transform t, Vector3 end, float jumpPower, int numJumps, float d)
        {
            var s = DOTween.Sequence();
            s.target = t;
            Vector3 start = default;
            // The height offset is jumpPower times |sin(p·π·numJumps)| over a linear move, so each
            // hop is a sine arch. DOTween's DOJump builds each hop from an OutQuad rise that is
            // yoyo-looped back down.
            s.Append(new Tweener(t, d, () =>
            {
                start = t.position;
                return p => t.position = Vector3.LerpUnclamped(start, end, p) + Vector3.up * (jumpPower * (float)Math.Abs(Math.Sin(p * Math.PI * numJumps)));
            }) { ease = Ease.Linear });
            return s;
        }

        public static Tweener DOAnchorPos(this RectTransform t, Vector2 end, float d) =>
            DOTween.To(t, () => (Vector3)t.anchoredPosition, v => t.anchoredPosition = v, end, d);
        public static Tweener DOFade(this Graphic g, float end, float d) =>
            DOTween.To(g, () => g.color.a, v => { var c = g.color; c.a = v; g.color = c; }, end, d);
        public static Tweener DOFade(this SpriteRenderer s, float end, float d) =>
            DOTween.To(s, () => s.color.a, v => { var c = s.color; c.a = v; s.color = c; }, end, d);
        public static Tweener DOFillAmount(this Image i, float end, float d) => DOTween.To(i, () => i.fillAmount, v => i.fillAmount = v, end, d);

        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);
    }
}
