// Replacement of the DOTween library (DG.Tweening), written for this project's calls only:
// DOTween.To for floats and colours, DOTween.Kill by target, and the list of running tweens that
// the engine stand-in advances once per frame (TweenRunner.Update) and drops on a scene reset
// (TweenRunner.Reset).
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        /// <summary>Tweens a float from the getter's value (read when the tween starts) to endValue
        /// through the setter. No target unless SetTarget gives one.</summary>
        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return new Tweener(null, duration, () =>
            {
                float from = getter();
                return k => setter(Interp.Lerp(from, endValue, k));
            });
        }

        /// <summary>Tweens a colour from the getter's value (read when the tween starts) to endValue
        /// through the setter. No target unless SetTarget gives one.</summary>
        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            return new Tweener(null, duration, () =>
            {
                Color from = getter();
                return k => setter(Interp.Lerp(from, endValue, k));
            });
        }

        /// <summary>Kills the tweens whose target is targetOrId (complete is ignored: src/ never
        /// passes true). Returns how many were killed.</summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            return TweenRunner.Kill(targetOrId);
        }
    }

    /// <summary>The running tweens, in creation order. The engine stand-in calls Update once per
    /// frame and Reset on a scene reset.</summary>
    internal static class TweenRunner
    {
        static readonly List<Tween> active = new List<Tween>();
        static readonly List<Tween> pending = new List<Tween>();   // created since the last update began

        internal static void Add(Tween tween)
        {
            pending.Add(tween);
        }

        internal static void Update(float deltaTime)
        {
            // Tweens created before this update run in it; those created by callbacks during it
            // stay pending until the next one.
            if (pending.Count > 0)
            {
                active.AddRange(pending);
                pending.Clear();
            }
            Tween[] running = active.ToArray();
            foreach (Tween tween in running)
                if (!tween.killed) tween.Advance(deltaTime);
            active.RemoveAll(t => t.killed);
        }

        internal static int Kill(object target)
        {
            if (target == null) return 0;
            var found = new List<Tween>();
            foreach (Tween t in active) if (!t.killed && SameTarget(t.target, target)) found.Add(t);
            foreach (Tween t in pending) if (!t.killed && SameTarget(t.target, target)) found.Add(t);
            foreach (Tween t in found) t.killed = true;
            pending.RemoveAll(t => t.killed);
            return found.Count;
        }

        internal static void Reset()
        {
            foreach (Tween t in active) t.killed = true;
            foreach (Tween t in pending) t.killed = true;
            active.Clear();
            pending.Clear();
        }

        static bool SameTarget(object tweenTarget, object target)
        {
            if (ReferenceEquals(tweenTarget, target)) return true;
            if (tweenTarget == null || target is Object) return false;
            return target.Equals(tweenTarget);
        }
    }

    /// <summary>Unclamped interpolation that gives the exact start at 0 and the exact end at 1.</summary>
    internal static class Interp
    {
        internal static float Lerp(float a, float b, float k)
        {
            return a * (1f - k) + b * k;
        }

        internal static Vector3 Lerp(Vector3 a, Vector3 b, float k)
        {
            return new Vector3(Lerp(a.x, b.x, k), Lerp(a.y, b.y, k), Lerp(a.z, b.z, k));
        }

        internal static Vector2 Lerp(Vector2 a, Vector2 b, float k)
        {
            return new Vector2(Lerp(a.x, b.x, k), Lerp(a.y, b.y, k));
        }

        internal static Color Lerp(Color a, Color b, float k)
        {
            return new Color(Lerp(a.r, b.r, k), Lerp(a.g, b.g, k), Lerp(a.b, b.b, k), Lerp(a.a, b.a, k));
        }

        /// <summary>Difference from a to b in degrees, brought into -180..180.</summary>
        internal static float DeltaAngle(float a, float b)
        {
            float d = (b - a) % 360f;
            if (d > 180f) d -= 360f;
            else if (d < -180f) d += 360f;
            return d;
        }
    }
}
