// A small working replacement for DOTween: tweens advanced on the engine stand-in's frames.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { Linear, OutBack, InBack }

    public enum LoopType { Restart, Yoyo }

    public delegate void TweenCallback();

    public class Tween
    {
        internal object target;
        internal float duration, delay, elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        /// <summary>
        /// Tweens here default to Linear, while DOTween's default ease is OutQuad, so a tween with
        /// no ease set moves at a different pace.
        /// </summary>
        internal Ease ease = Ease.Linear;
        internal TweenCallback onComplete;
        internal Func<Action<float>> begin; // captures the start value, returns the setter for a progress 0..1
        internal Action<float> apply;

        internal static float Shape(Ease ease, float t)
        {
            const float s = 1.70158f;
            switch (ease)
            {
                case Ease.OutBack: t -= 1; return t * t * ((s + 1) * t + s) + 1;
                case Ease.InBack: return t * t * ((s + 1) * t - s);
                default: return t;
            }
        }

        // Returns true when finished.
        internal bool Advance(float dt)
        {
            elapsed += dt;
            if (elapsed < delay) return false;
            if (apply == null) apply = begin();
            float e = elapsed - delay, total = duration * loops;
            if (e >= total - 1e-4f)
            {
                apply(loopType == LoopType.Yoyo && loops % 2 == 0 ? 0 : 1);
                return true;
            }
            int loop = (int)(e / duration);
            float local = e / duration - loop;
            apply(Shape(ease, loopType == LoopType.Yoyo && loop % 2 == 1 ? 1 - local : local));
            return false;
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        static DOTween() { Engine.Ticked += Tick; }

        internal static Tween Add(object target, float duration, Func<Action<float>> begin)
        {
            var t = new Tween { target = target, duration = duration, begin = begin };
            tweens.Add(t);
            return t;
        }

        static void Tick()
        {
            foreach (var t in tweens.ToArray())
            {
                if (!tweens.Contains(t)) continue;
                if (t.target is UnityEngine.Object o && o == null) { tweens.Remove(t); continue; }
                if (!t.Advance(Time.deltaTime)) continue;
                tweens.Remove(t);
                try { t.onComplete?.Invoke(); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        internal static int Kill(object target) => tweens.RemoveAll(t => ReferenceEquals(t.target, target));

        public static bool IsTweening(object target) => tweens.Exists(t => ReferenceEquals(t.target, target));
    }

    public static class ShortcutExtensions
    {
        // Stops the target's tweens without completing them; returns how many were killed.
        public static int DOKill(this Component target) => DOTween.Kill(target);

        public static Tween DOFade(this CanvasGroup target, float endValue, float duration)
            => DOTween.Add(target, duration, () =>
            {
                float from = target.alpha;
                return p => target.alpha = from * (1 - p) + endValue * p;
            });

        public static Tween DOScale(this Transform target, Vector3 endValue, float duration)
            => DOTween.Add(target, duration, () =>
            {
                Vector3 from = target.localScale;
                return p => target.localScale = from * (1 - p) + endValue * p;
            });

        public static Tween DOScale(this Transform target, float endValue, float duration)
            => target.DOScale(new Vector3(endValue, endValue, endValue), duration);
    }

    public static class TweenSettingsExtensions
    {
        /// <summary>
        /// Returns the tween unchanged and ignores the flag, so every tween advances by
        /// Time.deltaTime; in DOTween, true runs the tween on unscaled time.
        /// </summary>
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween => t;

        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }

        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }
}
