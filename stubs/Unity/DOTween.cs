// Stand-in for the DOTween animation library: tweens of floats, colours and transforms, and sequences,
// run linearly on the engine's simulated time. Not DOTween itself.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
    public enum Ease { Unset, Linear, InQuad, OutQuad, InOutQuad, InBack, OutBack, InOutBack }
    public enum PathMode { Ignore, Full3D, TopDown2D, Sidescroller2D }
    public enum AxisConstraint { None = 0, X = 2, Y = 4, Z = 8, W = 16 }

    /// <summary>The start value is read when the tween first runs, the end value reached at its duration.</summary>
    public class Tween
    {
        internal float duration, elapsed;
        internal bool started, killed;
        internal Action begin;
        internal Action<float> apply;
        public Ease ease;

        /// <summary>
        /// The complete argument is ignored, so the tween just stops where it is. DOTween, with
        /// complete set, first jumps the tween to its end value.
        /// </summary>
        public void Kill(bool complete = false) { killed = true; }

        /// <summary>Runs to t seconds after its own start; true once done.</summary>
        internal virtual bool Run(float t)
        {
            if (killed) return true;
            if (!started) { started = true; begin?.Invoke(); }
            bool done = t >= duration - 1e-4f;
            apply?.Invoke(done ? 1 : t / duration);
            return done;
        }
    }
    public class Tweener : Tween { }

    public sealed class Sequence : Tween
    {
        readonly List<(float at, Tween tween)> items = new List<(float, Tween)>();
        public Sequence Append(Tween t) { return Insert(duration, t); }
        public Sequence Insert(float atPosition, Tween t)
        {
            DOTween.running.Remove(t);
            items.Add((atPosition, t));
            duration = Math.Max(duration, atPosition + t.duration);
            return this;
        }
        internal override bool Run(float t)
        {
            if (killed) return true;
            foreach (var (at, tween) in items) if (t >= at) tween.Run(t - at);
            return t >= duration - 1e-4f;
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> running = new List<Tween>();
        static DOTween()
        {
            Engine.tickers.Add(Tick);
            Engine.clearers.Add(running.Clear);
        }
        static void Tick()
        {
            foreach (var t in running.ToArray())
            {
                t.elapsed += Time.deltaTime;
                bool done;
                try { done = t.Run(t.elapsed); } catch (Exception e) { Engine.LogException(e); done = true; }
                if (done) running.Remove(t);
            }
        }
        internal static T Add<T>(T t) where T : Tween { running.Add(t); return t; }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            float from = 0;
            return Add(new Tweener { duration = duration, begin = () => from = getter(), apply = p => setter(from + (endValue - from) * p) });
        }
        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            Color from = default(Color);
            return Add(new Tweener { duration = duration, begin = () => from = getter(), apply = p => setter(Color.Lerp(from, endValue, p)) });
        }
        public static Sequence Sequence() { return Add(new Sequence()); }
    }

    public static class TweenSettingsExtensions
    {
        /// <summary>
        /// The ease is stored but Run never reads it, so every tween here moves linearly. DOTween
        /// shapes a tween's progress by its ease curve.
        /// </summary>
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
    }

    public static class ShortcutExtensions
    {
        static Tweener Vector(Func<Vector3> get, Action<Vector3> set, Func<Vector3, Vector3> end, float duration)
        {
            Vector3 from = Vector3.zero;
            return DOTween.Add(new Tweener { duration = duration, begin = () => from = get(), apply = p => set(Vector3.Lerp(from, end(from), p)) });
        }
        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration) { return Vector(() => t.localScale, v => t.localScale = v, f => endValue, duration); }
        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration) { return Vector(() => t.localPosition, v => t.localPosition = v, f => endValue, duration); }
        public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration) { return Vector(() => t.localPosition, v => t.localPosition = v, f => new Vector3(endValue, f.y, f.z), duration); }
        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration) { return Vector(() => t.localPosition, v => t.localPosition = v, f => new Vector3(f.x, endValue, f.z), duration); }
        /// <summary>
        /// The Euler angles are interpolated number by number, so going from 350 to 10 turns
        /// through 180. DOTween's default rotate mode takes the shortest way instead.
        /// </summary>
        public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration) { return Vector(() => t.localEulerAngles, v => t.localEulerAngles = v, f => endValue, duration); }
    }
}
