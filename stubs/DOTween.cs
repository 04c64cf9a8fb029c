// Stand-in for DOTween (DG.Tweening): tweens and sequences that the engine stand-in's frame loop
// advances. Not DOTween's code: written from what the game's scripts call.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease
    {
        OutQuad,
        InCirc,
        OutCirc,
        OutSine,
        OutQuint
    }

    /// <summary>
    /// A tween takes its start value when it starts (inside a sequence, when the sequence reaches
    /// it) and runs OnComplete after its end value is set.
    /// </summary>
    public abstract class Tween
    {
        internal float Duration;
        internal float Elapsed;
        internal bool Started;
        internal bool Done;
        internal object Target;
        internal Action Completed;

        internal abstract void Begin();
        internal abstract void Apply(float time);

        /// <summary>Moves the tween to that time; at its end it completes. True once done.</summary>
        internal bool MoveTo(float time)
        {
            if (!Started)
            {
                Started = true;
                Begin();
            }
            Elapsed = Math.Min(time, Duration);
            Apply(Elapsed);
            if (Elapsed < Duration)
            {
                return false;
            }
            Done = true;
            Completed?.Invoke();
            return true;
        }

        public void Kill()
        {
            Done = true;
            DOTween.Active.Remove(this);
        }
    }

    public class Tweener : Tween
    {
        private readonly Func<Action<float>> _begin;
        private Action<float> _apply;
        internal Ease Ease;

        /// <summary>begin reads the start value and returns what sets the value for an eased 0 to 1.</summary>
        internal Tweener(object target, float duration, Func<Action<float>> begin)
        {
            Target = target;
            Duration = duration;
            _begin = begin;
            DOTween.Active.Add(this);
        }

        public Tweener OnComplete(Action action)
        {
            Completed = action;
            return this;
        }

        public Tweener SetEase(Ease ease)
        {
            Ease = ease;
            return this;
        }

        internal override void Begin() => _apply = _begin();

        internal override void Apply(float time)
        {
            float t = Duration > 0 ? time / Duration : 1;
            _apply(Ease switch
            {
                Ease.InCirc => 1 - MathF.Sqrt(1 - t * t),
                Ease.OutCirc => MathF.Sqrt(1 - (t - 1) * (t - 1)),
                Ease.OutSine => MathF.Sin(t * MathF.PI / 2),
                Ease.OutQuint => 1 - MathF.Pow(1 - t, 5),
                _ => 1 - (1 - t) * (1 - t)
            });
        }
    }

    public class Sequence : Tween
    {
        private readonly List<(float At, Tween Tween)> _items = new List<(float, Tween)>();

        internal Sequence()
        {
            DOTween.Active.Add(this);
        }

        public Sequence Insert(float atPosition, Tween tween)
        {
            DOTween.Active.Remove(tween);
            _items.Add((atPosition, tween));
            Duration = Math.Max(Duration, atPosition + tween.Duration);
            return this;
        }

        public Sequence Append(Tween tween) => Insert(Duration, tween);

        public Sequence OnComplete(Action action)
        {
            Completed = action;
            return this;
        }

        internal override void Begin()
        {
        }

        internal override void Apply(float time)
        {
            foreach ((float at, Tween tween) in _items)
            {
                if (!tween.Done && time >= at)
                {
                    tween.MoveTo(time - at);
                }
            }
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> Active = new List<Tween>();

        public static Tweener To(Action<float> setter, float startValue, float endValue, float duration) =>
            new Tweener(null, duration, () => p => setter(Lerp(startValue, endValue, p)));

        public static Sequence Sequence() => new Sequence();
        public static int TotalActiveTweens() => Active.Count;

        /// <summary>
        /// The destroy argument is ignored in this stub, whereas DOTween with destroy true would
        /// also tear down its own object and settings.
        /// </summary>
        public static void Clear(bool destroy = false)
        {
            Active.ForEach(t => t.Done = true);
            Active.Clear();
        }

        internal static void Update(float deltaTime)
        {
            foreach (Tween tween in Active.ToList())
            {
                if (!tween.Done && tween.MoveTo(tween.Elapsed + deltaTime))
                {
                    Active.Remove(tween);
                }
            }
        }

        /// <summary>Reaches the end value exactly, so equal ends compare equal.</summary>
        internal static float Lerp(float a, float b, float p) => p >= 1 ? b : a + (b - a) * p;
        internal static Vector3 Lerp(Vector3 a, Vector3 b, float p) => new Vector3(Lerp(a.x, b.x, p), Lerp(a.y, b.y, p), Lerp(a.z, b.z, p));
        internal static Vector2 Lerp(Vector2 a, Vector2 b, float p) => new Vector2(Lerp(a.x, b.x, p), Lerp(a.y, b.y, p));
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration) =>
            To(target, duration, () => target.position, v => target.position = v, endValue, DOTween.Lerp);

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration) =>
            To(target, duration, () => target.localPosition, v => target.localPosition = v, endValue, DOTween.Lerp);

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration) =>
            To(target, duration, () => target.localPosition.x, x => target.localPosition.x = x, endValue, DOTween.Lerp);

        public static Tweener DOLocalMoveZ(this Transform target, float endValue, float duration) =>
            To(target, duration, () => target.localPosition.z, z => target.localPosition.z = z, endValue, DOTween.Lerp);

        /// <summary>
        /// DORotate here tweens the local Euler angles straight from start to end, component by
        /// component; DOTween's DORotate turns the world rotation and by default takes the shortest
        /// way round.
        /// </summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration) => target.DOLocalRotate(endValue, duration);

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration) =>
            To(target, duration, () => target.localEulerAngles, v => target.localEulerAngles = v, endValue, DOTween.Lerp);

        public static Tweener DOScale(this Transform target, float endValue, float duration) =>
            target.DOScale(new Vector3(endValue, endValue, endValue), duration);

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
            To(target, duration, () => target.localScale, v => target.localScale = v, endValue, DOTween.Lerp);

        public static Tweener DOAnchorMin(this RectTransform target, Vector2 endValue, float duration) =>
            To(target, duration, () => target.anchorMin, v => target.anchorMin = v, endValue, DOTween.Lerp);

        public static Tweener DOAnchorMax(this RectTransform target, Vector2 endValue, float duration) =>
            To(target, duration, () => target.anchorMax, v => target.anchorMax = v, endValue, DOTween.Lerp);

        /// <summary>Finishes the transform's running tweens at once, OnComplete included.</summary>
        public static void DOComplete(this Transform target)
        {
            foreach (Tween tween in DOTween.Active.Where(t => ReferenceEquals(t.Target, target)).ToList())
            {
                DOTween.Active.Remove(tween);
                tween.MoveTo(tween.Duration);
            }
        }

        /// <summary>A tween of a transform's value, from where it is when the tween starts.</summary>
        private static Tweener To<T>(Transform target, float duration, Func<T> getter, Action<T> setter, T endValue, Func<T, T, float, T> lerp) =>
            new Tweener(target, duration, () =>
            {
                T from = getter();
                return p => setter(lerp(from, endValue, p));
            });
    }
}
