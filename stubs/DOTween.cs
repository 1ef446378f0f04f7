// Stand-in for DOTween: tweens, sequences and the shortcut extensions this project calls. A tween plays
// from the frame after it is made and eases linearly. Written for this project; it is not DOTween's code.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public enum Ease
    {
        Linear
    }

    public abstract class Tween
    {
        internal float duration;
        internal bool completed;
        internal Action onComplete;
        internal readonly Object target;
        private readonly int bornFrame = Engine.frameCount;
        private float elapsed;
        private bool started;

        protected Tween(Object target, float duration)
        {
            this.target = target;
            this.duration = duration;
            DOTween.active.Add(this);
        }

        internal bool TargetGone => !(target is null) && target == null;

        internal virtual void Begin()
        {
        }

        internal abstract void Apply(float time);

        /// <summary>Moves the tween to a time since its start; it completes once, at its duration.</summary>
        internal void Goto(float time)
        {
            if (!started)
            {
                started = true;
                Begin();
            }
            Apply(Math.Min(time, duration));
            if (time >= duration)
            {
                completed = true;
                try
                {
                    onComplete?.Invoke();
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                }
            }
        }

        internal void Advance(float dt)
        {
            if (bornFrame == Engine.frameCount)
            {
                return;
            }
            if (TargetGone)
            {
                DOTween.active.Remove(this);
                return;
            }
            elapsed += dt;
            Goto(elapsed);
            if (completed)
            {
                DOTween.active.Remove(this);
            }
        }
    }

    public class Tweener : Tween
    {
        private readonly Action begin;
        private readonly Action<float> apply;

        internal Tweener(Object target, float duration, Action begin, Action<float> apply) : base(target, duration)
        {
            this.begin = begin;
            this.apply = apply;
        }

        internal override void Begin() => begin?.Invoke();

        internal override void Apply(float time) => apply(duration > 0 ? time / duration : 1);
    }

    /// <summary>Plays its tweens at their places; Join places one where the last one placed starts.</summary>
    public sealed class Sequence : Tween
    {
        private readonly List<(float at, Tween tween)> items = new List<(float, Tween)>();
        private float lastAt;

        internal Sequence() : base(null, 0)
        {
        }

        private Sequence Insert(float at, Tween tween)
        {
            DOTween.active.Remove(tween);
            items.Add((at, tween));
            lastAt = at;
            duration = Math.Max(duration, at + tween.duration);
            return this;
        }

        public Sequence Append(Tween tween) => Insert(duration, tween);
        public Sequence Join(Tween tween) => Insert(lastAt, tween);
        public Sequence AppendCallback(Action callback) => Insert(duration, new Tweener(null, 0, null, _ => callback()));

        public Sequence Prepend(Tween tween)
        {
            for (var i = 0; i < items.Count; i++)
            {
                items[i] = (items[i].at + tween.duration, items[i].tween);
            }
            DOTween.active.Remove(tween);
            items.Insert(0, (0, tween));
            duration += tween.duration;
            return this;
        }

        internal override void Apply(float time)
        {
            foreach (var (at, tween) in items)
            {
                if (time >= at && !tween.completed && !tween.TargetGone)
                {
                    tween.Goto(time - at);
                }
            }
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> active = new List<Tween>();

        public static Sequence Sequence() => new Sequence();

        internal static void Advance(float dt)
        {
            foreach (var tween in active.ToList())
            {
                tween.Advance(dt);
            }
        }
    }

    public static class DOVirtual
    {
        public static Tweener Float(float from, float to, float duration, Action<float> onVirtualUpdate) =>
            new Tweener(null, duration, null, f => onVirtualUpdate(from + (to - from) * f));
    }

    /// <summary>Plays the animation set up in the inspector; none is set up here, so nothing moves.</summary>
    public class DOTweenAnimation : MonoBehaviour
    {
        public void DOPlay()
        {
        }
    }

    public static class ShortcutExtensions
    {
        public static T OnComplete<T>(this T tween, Action action) where T : Tween
        {
            tween.onComplete = action;
            return tween;
        }

        /// <summary>Stops the target's running tweens without completing them.</summary>
        public static int DOKill(this Component target) => DOTween.active.RemoveAll(t => t.target == target);

        public static T SetEase<T>(this T tween, Ease ease) where T : Tween => tween;
        public static T SetEase<T>(this T tween, AnimationCurve curve) where T : Tween => tween;

        private static Tweener ToFloat(Object target, float duration, Func<float> get, Action<float> set, float end)
        {
            float from = 0;
            return new Tweener(target, duration, () => from = get(), f => set(from + (end - from) * f));
        }

        public static Tweener DOFade(this CanvasGroup group, float endValue, float duration) =>
            ToFloat(group, duration, () => group.alpha, a => group.alpha = a, endValue);

        public static Tweener DOFade(this Graphic graphic, float endValue, float duration) =>
            ToFloat(graphic, duration, () => graphic.color.a, a => graphic.color.a = a, endValue);

        public static Tweener DOFade(this SpriteRenderer renderer, float endValue, float duration) =>
            ToFloat(renderer, duration, () => renderer.color.a, a => renderer.color.a = a, endValue);

        public static Tweener DOLocalMoveY(this Transform transform, float endValue, float duration) =>
            ToFloat(transform, duration, () => transform.localPosition.y, y => transform.localPosition.y = y, endValue);

        public static Tweener DOAnchorPos(this RectTransform rect, Vector2 endValue, float duration)
        {
            var from = Vector2.zero;
            return new Tweener(rect, duration, () => from = rect.anchoredPosition,
                f => rect.anchoredPosition = from + (endValue - from) * f);
        }

        /// <summary>Random offsets around the start position, shrinking when fadeOut, back at the start at the end.</summary>
        public static Tweener DOShakePosition(this Transform transform, float duration, float strength, int vibrato,
            float randomness, bool fadeOut)
        {
            var from = Vector3.zero;
            return new Tweener(transform, duration, () => from = transform.localPosition, f =>
                transform.localPosition = f >= 1 ? from
                    : from + new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f)) * (strength * (fadeOut ? 1 - f : 1)));
        }
    }
}
