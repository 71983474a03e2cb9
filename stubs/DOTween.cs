// Stand-in for the DOTween tweening library: tweens of a transform's position, rotation and scale, sequences of
// them, eases and completion callbacks, advanced by the host's frames. A tween whose target is destroyed stops.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Linear,
        InOutQuint
    }

    public enum RotateMode
    {
        Fast,
        FastBeyond360
    }

    public abstract class Tween
    {
        internal float duration, elapsed, delay;
        /// <summary>
        /// Tweens start with Linear easing here, while DOTween's default ease is OutQuad.
        /// </summary>
        internal Ease ease = Ease.Linear;
        internal TweenCallback onComplete;
        internal bool started, completed, killed, inSequence;

        internal abstract bool TargetGone { get; }

        internal abstract void Begin();

        internal abstract void Apply(float t);

        // Moves the tween to the given time since its start; finishes it at the end.
        internal void Goto(float time)
        {
            if (killed || completed) return;
            if (TargetGone)
            {
                killed = true;
                return;
            }
            if (!started)
            {
                started = true;
                Begin();
            }
            elapsed = Math.Min(time, duration);
            Apply(duration <= 0f ? 1f : Eased(elapsed / duration));
            if (time >= duration)
            {
                completed = true;
                onComplete?.Invoke();
            }
        }

        float Eased(float t)
        {
            switch (ease)
            {
                case Ease.InOutQuint:
                    return t < 0.5f ? 16f * t * t * t * t * t : 1f - (float)Math.Pow(-2f * t + 2f, 5) / 2f;
                default:
                    return t;
            }
        }

    }

    public class Tweener : Tween
    {
        readonly Transform target;
        readonly Action<Tweener> begin;
        readonly Action<float> apply;

        internal Tweener(Transform target, float duration, Action<Tweener> begin, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
            this.apply = apply;
            DOTween.Add(this);
        }

        internal override bool TargetGone { get { return !target; } }

        internal override void Begin() { begin?.Invoke(this); }

        internal override void Apply(float t) { apply(t); }
    }

    public sealed class Sequence : Tween
    {
        readonly List<(float at, Tween tween)> items = new List<(float, Tween)>();

        internal override bool TargetGone { get { return false; } }

        public Sequence Append(Tween t) { return Insert(duration, t); }

        public Sequence Insert(float atPosition, Tween t)
        {
            t.inSequence = true;
            items.Add((atPosition, t));
            duration = Math.Max(duration, atPosition + t.duration);
            return this;
        }

        internal override void Begin() { }

        internal override void Apply(float t)
        {
            float now = t * duration;
            foreach (var (at, tween) in items)
            {
                if (now >= at) tween.Goto(now - at);
            }
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        public static Sequence Sequence()
        {
            Sequence s = new Sequence();
            Add(s);
            return s;
        }

        internal static void Add(Tween t) { tweens.Add(t); }

        internal static void Clear() { tweens.Clear(); }

        internal static void Tick(float dt)
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (t.inSequence) continue;
                float step = dt;
                if (t.delay > 0f)
                {
                    t.delay -= dt;
                    if (t.delay > 0f) continue;
                    step = -t.delay;
                    t.delay = 0f;
                }
                t.Goto(t.elapsed + step);
            }
            tweens.RemoveAll(t => t.completed || t.killed);
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// snapping is ignored here. In DOTween, snapping true rounds the tweened values to whole
        /// numbers, and the same holds for DOLocalMove and DOBlendableMoveBy.
        /// </summary>
        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            float start = 0f;
            return new Tweener(target, duration, _ => start = target.position.x, t =>
            {
                Vector3 p = target.position;
                target.position = new Vector3(start + (endValue - start) * t, p.y, p.z);
            });
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 start = default;
            return new Tweener(target, duration, _ => start = target.localPosition, t => target.localPosition = start + (endValue - start) * t);
        }

        // Adds its share of the move each step, so it blends with other moves running at the same time.
        public static Tweener DOBlendableMoveBy(this Transform target, Vector3 byValue, float duration, bool snapping = false)
        {
            Vector3 done = Vector3.zero;
            return new Tweener(target, duration, null, t =>
            {
                Vector3 now = byValue * t;
                target.position += now - done;
                done = now;
            });
        }

        /// <summary>
        /// mode is ignored here, so the rotation always blends the two quaternions. DOTween with
        /// FastBeyond360 turns through the full angle given, even past 360 degrees.
        /// </summary>
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Quaternion from = Quaternion.identity, to = Quaternion.Euler(endValue);
            return new Tweener(target, duration, _ => from = target.localRotation, t => target.localRotation = Quaternion.Lerp(from, to, t));
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Vector3 start = default;
            Quaternion from = Quaternion.identity, to = Quaternion.Euler(endValue);
            return new Tweener(target, duration, _ =>
            {
                start = target.eulerAngles;
                from = target.rotation;
            }, t => target.rotation = mode == RotateMode.FastBeyond360 ? Quaternion.Euler(start + (endValue - start) * t) : Quaternion.Lerp(from, to, t));
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = default;
            return new Tweener(target, duration, _ => start = target.localScale, t => target.localScale = start + (endValue - start) * t);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }
    }
}
