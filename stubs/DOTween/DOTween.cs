// Replacement for DOTween: tweens that move values over their duration on the engine's frame loop
// (Time.deltaTime after each frame's Updates), with delay, ease, loops, relative moves, sequences,
// completion callbacks and kills. Start values are read when a tween first runs.
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease { Linear, OutSine, OutQuad }
    public enum LoopType { Restart, Yoyo, Incremental }
    public enum RotateMode { Fast }
    public enum LogBehaviour { ErrorsOnly }
    public delegate void TweenCallback();

    public abstract class Tween
    {
        internal object target;
        internal float duration, delay, elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal AnimationCurve curve;
        internal TweenCallback onComplete;
        internal bool isRelative, started, killed, nested, playing = true;

        internal Tween() { DOTween.Add(this); }

        // With loops: infinity for endless loops.
        public float Duration(bool includeLoops = true)
        {
            return !includeLoops ? duration : loops < 0 ? float.PositiveInfinity : duration * loops;
        }

        public void Kill(bool complete = false)
        {
            if (killed) return;
            if (!complete) { killed = true; return; }
            Goto(loops < 0 ? duration : Duration());
            Finish();
        }

        internal void Step(float deltaTime)
        {
            elapsed += deltaTime;
            if (elapsed < delay) return;
            var t = elapsed - delay;
            Goto(t);
            if (t >= Duration()) Finish();
        }

        void Finish()
        {
            killed = true;
            if (onComplete != null) onComplete();
        }

        // Puts the tween where it is t seconds after its delay.
        internal void Goto(float t)
        {
            if (!started) { started = true; Startup(); }
            var loop = duration > 0f ? (int)(t / duration) : Math.Max(loops - 1, 0);
            if (loops >= 0 && loop >= loops) loop = loops - 1;
            var p = duration > 0f ? Mathf.Clamp01((t - loop * duration) / duration) : 1f;
            if (loopType == LoopType.Yoyo && loop % 2 == 1) p = 1f - p;
            Render(Eased(p), loopType == LoopType.Incremental ? loop : 0);
        }

        float Eased(float p)
        {
            if (curve != null) return curve.Evaluate(p * (curve.length > 0 ? curve.keys[curve.length - 1].time : 1f));
            switch (ease)
            {
                case Ease.Linear: return p;
                case Ease.OutSine: return Mathf.Sin(p * Mathf.PI * 0.5f);
                default: return p * (2f - p);
            }
        }

        internal abstract void Startup();
        // e: eased progress of the current loop; increments: whole changes already added (Incremental loops).
        internal abstract void Render(float e, int increments);
    }

    public abstract class Tweener : Tween { }

    public sealed class Sequence : Tween
    {
        readonly List<KeyValuePair<float, Tween>> items = new List<KeyValuePair<float, Tween>>();
        float lastInsert, lastTime;

        internal Sequence() { ease = Ease.Linear; }

        public Sequence Append(Tween t) { return Insert(duration, t); }
        public Sequence Join(Tween t) { return Insert(lastInsert, t); }
        public Sequence Insert(float atPosition, Tween t)
        {
            t.nested = true;
            if (t.loops < 0) t.loops = 1;
            items.Add(new KeyValuePair<float, Tween>(atPosition + t.delay, t));
            lastInsert = atPosition;
            duration = Math.Max(duration, atPosition + t.delay + t.Duration());
            return this;
        }

        internal override void Startup() { }

        internal override void Render(float e, int increments)
        {
            var time = e * duration;
            var order = items.OrderBy(i => i.Key).ToList();
            if (time < lastTime)
            {
                // Going back (a new loop or Yoyo): later tweens are put back first so that earlier ones win.
                order.Reverse();
                foreach (var item in order)
                    if (item.Value.started) item.Value.Goto(Mathf.Clamp(time - item.Key, 0f, item.Value.Duration()));
            }
            else
            {
                foreach (var item in order)
                    if (time >= item.Key) item.Value.Goto(Mathf.Min(time - item.Key, item.Value.Duration()));
            }
            lastTime = time;
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> active = new List<Tween>();

        static DOTween()
        {
            FrameLoop.Updated += Update;
            FrameLoop.Resetting += () => active.Clear();
        }

        internal static void Add(Tween t) { active.Add(t); }

        static void Update()
        {
            foreach (var t in active.ToList())
            {
                var gone = t.target is UnityEngine.Object o && o == null;
                if (t.killed || t.nested || gone) { active.Remove(t); continue; }
                if (!t.playing) continue;
                try { t.Step(Time.deltaTime); }
                // Safe mode (DOTween's default) kills a tween whose update or callback fails, with a warning.
                catch (Exception e) { t.killed = true; if (useSafeMode) Debug.LogWarning("DOTween safe mode captured: " + e.Message); else Debug.LogException(e); }
                if (t.killed) active.Remove(t);
            }
        }

        public static bool useSafeMode = true;

        /// <summary>
        /// Only safe mode is applied here: recycleAllByDefault and logBehaviour are ignored, and
        /// nothing is returned, whereas DOTween's Init also sets the default recycling and the log
        /// level and returns a settings object for further chained setup.
        /// </summary>
        public static void Init(bool recycleAllByDefault, bool useSafeMode, LogBehaviour logBehaviour) { DOTween.useSafeMode = useSafeMode; }

        public static Sequence Sequence() { return new Sequence(); }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return new TweenerCore<float>(getter, setter, endValue, duration, (a, b) => a - b, (s, c, f) => s + c * f);
        }
        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return new TweenerCore<Vector3>(getter, setter, endValue, duration, (a, b) => a - b, (s, c, f) => s + c * f);
        }
        internal static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            return new TweenerCore<Color>(getter, setter, endValue, duration, (a, b) => a - b, (s, c, f) => s + c * f);
        }
        public static Tweener ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
        {
            return To(() => getter().a, a => { var c = getter(); c.a = a; setter(c); }, endValue, duration);
        }

        // Kills the tweens started on that target; returns how many.
        public static int Kill(object target, bool complete = false)
        {
            var found = active.Where(t => !t.killed && !t.nested && Equals(t.target, target)).ToList();
            foreach (var t in found) t.Kill(complete);
            return found.Count;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; t.curve = null; return t; }
        public static T SetEase<T>(this T t, AnimationCurve curve) where T : Tween { t.curve = curve; return t; }
        // -1 loops forever.
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops == 0 ? 1 : loops; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loopType = loopType; return t.SetLoops(loops); }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        // The end value becomes an offset from the start value.
        public static T SetRelative<T>(this T t) where T : Tween { t.isRelative = true; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T Play<T>(this T t) where T : Tween { t.playing = true; return t; }
    }

    public static class ShortcutExtensions
    {
        static Tweener On(object target, Tweener t) { t.target = target; return t; }

        static Tweener Rotate(Transform target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            // Fast: each angle turns the short way round.
            return On(target, new TweenerCore<Vector3>(getter, setter, endValue, duration,
                (a, b) => new Vector3(Turn(b.x, a.x), Turn(b.y, a.y), Turn(b.z, a.z)),
                (s, c, f) => s + c * f));
        }

        // From one angle to another, in (-180, 180].
        static float Turn(float from, float to)
        {
            var d = (to - from) % 360f;
            return d > 180f ? d - 360f : d <= -180f ? d + 360f : d;
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return On(target, DOTween.To(() => target.position, v => target.position = v, endValue, duration));
        }
        public static Tweener DOMoveX(this Transform target, float endValue, float duration)
        {
            return On(target, DOTween.To(() => target.position.x, x => { var p = target.position; p.x = x; target.position = p; }, endValue, duration));
        }
        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            return On(target, DOTween.To(() => target.position.y, y => { var p = target.position; p.y = y; target.position = p; }, endValue, duration));
        }
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return On(target, DOTween.To(() => target.localPosition, v => target.localPosition = v, endValue, duration));
        }
        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return On(target, DOTween.To(() => target.localPosition.x, x => { var p = target.localPosition; p.x = x; target.localPosition = p; }, endValue, duration));
        }
        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return On(target, DOTween.To(() => target.localPosition.y, y => { var p = target.localPosition; p.y = y; target.localPosition = p; }, endValue, duration));
        }
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(target, () => target.eulerAngles, v => target.eulerAngles = v, endValue, duration);
        }
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(target, () => target.localEulerAngles, v => target.localEulerAngles = v, endValue, duration);
        }
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return On(target, DOTween.To(() => target.localScale, v => target.localScale = v, endValue, duration));
        }
        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }
        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return On(target, DOTween.To(() => target.localScale.y, y => { var s = target.localScale; s.y = y; target.localScale = s; }, endValue, duration));
        }
        public static Tweener DOFade(this AudioSource target, float endValue, float duration)
        {
            return On(target, DOTween.To(() => target.volume, v => target.volume = v, endValue, duration));
        }
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return On(target, DOTween.To(() => target.alpha, v => target.alpha = v, endValue, duration));
        }
        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            return On(target, DOTween.To(() => target.color, v => target.color = v, endValue, duration));
        }
    }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T value);

    // A tween of one value: start + change * progress, written through the setter.
    public sealed class TweenerCore<T> : Tweener
    {
        readonly DOGetter<T> getter;
        readonly DOSetter<T> setter;
        readonly T endValue;
        readonly Func<T, T, T> difference;
        readonly Func<T, T, float, T> advance;
        T start, change;

        internal TweenerCore(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, T> difference, Func<T, T, float, T> advance)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            this.difference = difference;
            this.advance = advance;
        }

        internal override void Startup()
        {
            start = getter();
            change = isRelative ? endValue : difference(endValue, start);
        }

        internal override void Render(float e, int increments) { setter(advance(start, change, increments + e)); }
    }
}

namespace DG.Tweening.Plugins.Options
{
    // The game imports this namespace; nothing in it is called.
    internal static class Unused { }
}
