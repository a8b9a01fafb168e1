// Replacement of the DOTween library (DG.Tweening), written for this project's calls only: the
// types src/ names (Tween, Tweener, Ease, LoopType, RotateMode, TweenCallback, DOGetter, DOSetter)
// and the tween's own running: delay, start values taken when the tween starts, easing, loops,
// callbacks, completion. Not the library's source; only what the game's scripts use.
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    /// <summary>The eases src/ names.</summary>
    public enum Ease
    {
        Linear,
        InOutSine,
        OutSine,
        OutQuad,
        InCubic,
        OutCubic,
        InQuart,
        OutQuart,
        OutQuint,
        OutCirc,
        InOutCirc,
        InBack,
        OutBack,
        OutElastic,
        OutBounce,
    }

    /// <summary>Restart jumps back to the start value at each loop; Yoyo goes back and forth.</summary>
    public enum LoopType
    {
        Restart,
        Yoyo,
    }

    /// <summary>Fast: shortest way to the end angles. LocalAxisAdd: adds the angles around the local axes.</summary>
    public enum RotateMode
    {
        Fast,
        LocalAxisAdd,
    }

    /// <summary>A running tween. Created by the shortcuts and DOTween.To; configured with the
    /// TweenSettingsExtensions; advanced by TweenRunner.Update once per frame.</summary>
    public abstract class Tween
    {
        // Time tolerance so that frame steps of 1/60 s summed in floating point end a tween on
        // the frame where they reach its duration.
        const double Epsilon = 1e-6;

        internal object target;
        internal float duration;
        internal float delay;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease easeType = Ease.OutQuad;           // the library's default ease
        internal float overshootOrAmplitude = 1.70158f;
        internal float period;
        internal AnimationCurve easeCurve;
        internal TweenCallback onUpdate;
        internal TweenCallback onStepComplete;
        internal TweenCallback onComplete;

        internal bool killed;
        internal bool started;
        double delayElapsed;
        double position;            // time within the current loop
        int completedLoops;         // loops finished so far = index of the current loop

        // Called when the tween starts (after its delay): reads the start value and returns the
        // function that writes the value for an eased progress (0 = start, 1 = end, may overshoot).
        internal System.Func<System.Action<float>> startup;
        System.Action<float> apply;

        internal Tween() { }

        /// <summary>Elapsed part of the current loop, 0..1 (0 while waiting for the delay).</summary>
        public float ElapsedPercentage()
        {
            if (!started) return 0f;
            if (duration <= 0f) return 1f;
            double p = position / duration;
            return p >= 1.0 ? 1f : p <= 0.0 ? 0f : (float)p;
        }

        /// <summary>True when the target is a UnityEngine.Object that has been destroyed.</summary>
        internal bool TargetDestroyed()
        {
            return target is Object unityObject && unityObject == null;
        }

        /// <summary>One frame of the tween.</summary>
        internal void Advance(float deltaTime)
        {
            if (killed) return;
            if (TargetDestroyed()) { killed = true; return; }

            double dt = deltaTime;
            if (!started)
            {
                delayElapsed += dt;
                if (delayElapsed + Epsilon < delay) return;
                dt = System.Math.Max(0.0, delayElapsed - delay);
                if (!Start()) return;
            }

            int loopsEnded = 0;
            bool done = false;
            if (duration <= 0f)
            {
                position = 0;
                if (loops < 0) loopsEnded = 1;
                else { completedLoops = loops - 1; loopsEnded = loops - 1; done = true; }
            }
            else
            {
                position += dt;
                while (position + Epsilon >= duration)
                {
                    if (loops >= 0 && completedLoops + 1 >= loops)
                    {
                        position = duration;
                        done = true;
                        break;
                    }
                    position -= duration;
                    if (position < Epsilon) position = 0;   // a frame that ends a loop starts the next at its start
                    completedLoops++;
                    loopsEnded++;
                }
            }

            if (!ApplyCurrent()) return;
            if (done) killed = true;    // finished: a DOKill from its own callbacks finds nothing
            Fire(onUpdate);
            for (int i = 0; i < loopsEnded; i++)
            {
                if (killed && !done) return;
                Fire(onStepComplete);
            }
            if (done)
            {
                completedLoops = loops;
                Fire(onStepComplete);
                Fire(onComplete);
            }
        }

        bool Start()
        {
            started = true;
            System.Action<float> result = null;
            bool ok = false;
            Engine.Call(() => { result = startup(); ok = true; });
            if (!ok || result == null) { killed = true; return false; }
            apply = result;
            return true;
        }

        // Writes the value for the current loop and position; a setter that throws kills the tween.
        bool ApplyCurrent()
        {
            float t = duration <= 0f ? 1f : (float)System.Math.Min(1.0, System.Math.Max(0.0, position / duration));
            if (loopType == LoopType.Yoyo && completedLoops % 2 == 1) t = 1f - t;
            float k = easeCurve != null
                ? easeCurve.Evaluate(t)
                : EaseFunctions.Evaluate(easeType, t, overshootOrAmplitude, period);
            bool ok = false;
            Engine.Call(() => { apply(k); ok = true; });
            if (!ok) killed = true;
            return ok;
        }

        static void Fire(TweenCallback callback)
        {
            if (callback != null) Engine.Call(callback.Invoke);
        }
    }

    /// <summary>The tween the shortcuts and DOTween.To return.</summary>
    public sealed class Tweener : Tween
    {
        internal Tweener(object target, float duration, System.Func<System.Action<float>> startup)
        {
            this.target = target;
            this.duration = duration;
            this.startup = startup;
            TweenRunner.Add(this);
        }
    }
}
