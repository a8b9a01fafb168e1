// Replacement of the DOTween library (DG.Tweening), written for this project's calls only: the
// chained settings src/ calls on a tween. Each returns the tween it is called on, with its type.
using UnityEngine;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            return SetEase(t, ease, 1.70158f, 0f);
        }

        /// <summary>overshootOrAmplitude: the Back overshoot or the Elastic amplitude (other eases ignore it).</summary>
        public static T SetEase<T>(this T t, Ease ease, float overshootOrAmplitude) where T : Tween
        {
            return SetEase(t, ease, overshootOrAmplitude, 0f);
        }

        /// <summary>Elastic amplitude and period (a period of 0 means the default).</summary>
        public static T SetEase<T>(this T t, Ease ease, float amplitude, float period) where T : Tween
        {
            if (t == null) return t;
            t.easeType = ease;
            t.easeCurve = null;
            t.overshootOrAmplitude = amplitude;
            t.period = period;
            return t;
        }

        /// <summary>Eases by the curve's value at the elapsed part of the loop (0..1).</summary>
        public static T SetEase<T>(this T t, AnimationCurve animCurve) where T : Tween
        {
            if (t == null) return t;
            t.easeCurve = animCurve;
            return t;
        }

        /// <summary>loops: how many times to play (-1 = for ever).</summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (t == null || t.started) return t;
            t.loops = loops < 0 ? -1 : loops == 0 ? 1 : loops;
            t.loopType = loopType;
            return t;
        }

        /// <summary>Seconds to wait before the tween starts (and reads its start value).</summary>
        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (t == null || t.started) return t;
            t.delay = delay < 0f ? 0f : delay;
            return t;
        }

        /// <summary>The object DOKill and DOTween.Kill find this tween by.</summary>
        public static T SetTarget<T>(this T t, object target) where T : Tween
        {
            if (t == null) return t;
            t.target = target;
            return t;
        }

        /// <summary>Called after every update of the tween's value.</summary>
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t == null) return t;
            t.onUpdate = action;
            return t;
        }

        /// <summary>Called at the end of each loop.</summary>
        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t == null) return t;
            t.onStepComplete = action;
            return t;
        }

        /// <summary>Called once when all loops are done (never for a tween that loops for ever).</summary>
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t == null) return t;
            t.onComplete = action;
            return t;
        }
    }
}
