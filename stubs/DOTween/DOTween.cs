// Stand-in for the DOTween tweening library (DG.Tweening, DG.Tweening.Core, DG.Tweening.Plugins): tweens run
// each engine frame on scaled time (unscaled after SetUpdate(true)), reach their end value at their duration
// and then call OnComplete once; Kill stops a tween without completing it. Every ease is linear.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>The eases the game names; the stand-in runs them all linearly.</summary>
    public enum Ease { Linear, InBack, OutElastic }

    public enum RotateMode { Fast }

    public class Tweener
    {
        readonly Action start;
        readonly Action<float> apply;
        readonly float duration;
        float elapsed;
        bool started;
        internal readonly UnityEngine.Object target;
        internal bool unscaled, done;
        TweenCallback onComplete;

        /// <param name="start">reads the start value when the tween first runs</param>
        /// <param name="apply">sets the value at a fraction 0..1 of the duration</param>
        internal Tweener(UnityEngine.Object target, float duration, Action start, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.start = start;
            this.apply = apply;
            TweenManager.Add(this);
        }

        public Tweener SetEase(Ease ease) => this;
        /// <summary>true: runs on unscaled time, so it plays while Time.timeScale is 0.</summary>
        public Tweener SetUpdate(bool isIndependentUpdate) { unscaled = isIndependentUpdate; return this; }
        public Tweener OnComplete(TweenCallback action) { onComplete = action; return this; }
        public bool IsPlaying() => !done;
        /// <summary>Stops the tween where it is, without completing it.</summary>
        public void Kill() => done = true;

        /// <summary>A tween of a value from what <paramref name="get"/> reads when it first runs to <paramref name="end"/>.</summary>
        internal static Tweener Make<T>(UnityEngine.Object target, Func<T> get, Action<T> set, T end, float duration, Func<T, T, float, T> lerp)
        {
            T from = default;
            return new Tweener(target, duration, () => from = get(), t => set(lerp(from, end, t)));
        }

        internal void Step()
        {
            if (!started) { started = true; start(); }
            elapsed += unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
            // Frame times add up with float error: within 0.1 ms of the duration counts as the end.
            var t = elapsed >= duration - 1e-4f ? 1f : elapsed / duration;
            apply(t);
            if (t < 1f) return;
            done = true;
            onComplete?.Invoke();
        }
    }

    public static class DOTween
    {
        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) =>
            Tweener.Make(null, () => getter(), v => setter(v), endValue, duration, Lerp.Of);

        public static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration) =>
            Tweener.Make(null, () => getter(), v => setter(v), endValue, duration, Lerp.Of);
    }

    /// <summary>The DO* shortcuts on transforms and materials.</summary>
    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            Tweener.Make(target, () => target.position, v => target.position = v, endValue, duration, Lerp.Of);

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration) =>
            Tweener.Make(target, () => target.localPosition, v => target.localPosition = v, endValue, duration, Lerp.Of);

        public static Tweener DOMoveX(this Transform target, float endValue, float duration) =>
            Tweener.Make(target, () => target.position.x, x => { var p = target.position; p.x = x; target.position = p; }, endValue, duration, Lerp.Of);

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration) =>
            Tweener.Make(target, () => target.localPosition.x, x => { var p = target.localPosition; p.x = x; target.localPosition = p; }, endValue, duration, Lerp.Of);

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode) =>
            Tweener.Make(target, () => target.localEulerAngles, v => target.localEulerAngles = v, endValue, duration, Lerp.Of);

        /// <summary>Shakes in place: the stand-in keeps the position and only takes the duration.</summary>
        public static Tweener DOShakePosition(this Transform target, float duration, float strength, int vibrato, float randomness) =>
            new Tweener(target, duration, () => { }, t => { });

        public static Tweener DOColor(this Material target, Color endValue, float duration) =>
            Tweener.Make(target, () => target.color, v => target.color = v, endValue, duration, Lerp.Of);
    }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    /// <summary>Runs the live tweens once per engine frame; a tween whose target was destroyed is dropped.</summary>
    internal static class TweenManager
    {
        static readonly List<Tweener> tweens = new List<Tweener>();

        internal static void Add(Tweener tween)
        {
            Engine.Register("dotween", Tick, () => tweens.Clear());
            tweens.Add(tween);
        }

        static void Tick()
        {
            foreach (var tween in tweens.ToArray())
            {
                if (!tween.done && !ReferenceEquals(tween.target, null) && tween.target == null) tween.Kill();
                if (!tween.done) tween.Step();
            }
            tweens.RemoveAll(t => t.done);
        }
    }
}

namespace DG.Tweening.Plugins
{
    /// <summary>Linear interpolation of the value kinds the game tweens.</summary>
    internal static class Lerp
    {
        internal static float Of(float a, float b, float t) => a + (b - a) * t;
        internal static Vector2 Of(Vector2 a, Vector2 b, float t) => new Vector2(Of(a.x, b.x, t), Of(a.y, b.y, t));
        internal static Vector3 Of(Vector3 a, Vector3 b, float t) => new Vector3(Of(a.x, b.x, t), Of(a.y, b.y, t), Of(a.z, b.z, t));
        internal static Color Of(Color a, Color b, float t) => new Color(Of(a.r, b.r, t), Of(a.g, b.g, t), Of(a.b, b.b, t), Of(a.a, b.a, t));
    }
}
