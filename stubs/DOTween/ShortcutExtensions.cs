// Replacement of the DOTween library (DG.Tweening), written for this project's calls only: the
// shortcut tweens src/ calls on Transform, Material and Light, and DOKill on a Component or a
// Material. A shortcut's target (what DOKill finds it by) is the object it is called on; it reads
// its start value when it starts, after its delay.
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        // ------------------------------------------------------------------ kill

        /// <summary>Kills the tweens whose target is this component (complete is ignored: src/
        /// never passes true). Returns how many were killed.</summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            return TweenRunner.Kill(target);
        }

        /// <summary>Kills the tweens whose target is this material. Returns how many were killed.</summary>
        public static int DOKill(this Material target)
        {
            return TweenRunner.Kill(target);
        }

        // ------------------------------------------------------------------ Material, Light

        /// <summary>Fades the alpha of the material's colour property.</summary>
        public static Tweener DOFade(this Material target, float endValue, string property, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float from = target.GetColor(property).a;
                return k =>
                {
                    Color c = target.GetColor(property);
                    c.a = Interp.Lerp(from, endValue, k);
                    target.SetColor(property, c);
                };
            });
        }

        public static Tweener DOIntensity(this Light target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float from = target.intensity;
                return k => target.intensity = Interp.Lerp(from, endValue, k);
            });
        }

        // ------------------------------------------------------------------ Transform: move

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 from = target.position;
                return k => target.position = Interp.Lerp(from, endValue, k);
            });
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float from = target.position.y;
                return k =>
                {
                    Vector3 p = target.position;
                    p.y = Interp.Lerp(from, endValue, k);
                    target.position = p;
                };
            });
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 from = target.localPosition;
                return k => target.localPosition = Interp.Lerp(from, endValue, k);
            });
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return LocalMoveAxis(target, 0, endValue, duration);
        }

        /// <summary>snapping is ignored: src/ always passes false.</summary>
        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return LocalMoveAxis(target, 1, endValue, duration);
        }

        public static Tweener DOLocalMoveZ(this Transform target, float endValue, float duration)
        {
            return LocalMoveAxis(target, 2, endValue, duration);
        }

        static Tweener LocalMoveAxis(Transform target, int axis, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float from = Get(target.localPosition, axis);
                return k => target.localPosition = Set(target.localPosition, axis, Interp.Lerp(from, endValue, k));
            });
        }

        /// <summary>Moves by byValue in local space, adding its change each frame to whatever the
        /// position is, so several of these (and other changes) add up. snapping is ignored: src/
        /// always passes false.</summary>
        public static Tweener DOBlendableLocalMoveBy(this Transform target, Vector3 byValue, float duration, bool snapping = false)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 done = Vector3.zero;
                return k =>
                {
                    Vector3 now = byValue * k;
                    Vector3 delta = now - done;
                    done = now;
                    target.localPosition = target.localPosition + delta;
                };
            });
        }

        // ------------------------------------------------------------------ Transform: scale

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 from = target.localScale;
                return k => target.localScale = Interp.Lerp(from, endValue, k);
            });
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return ScaleAxis(target, 1, endValue, duration);
        }

        public static Tweener DOScaleZ(this Transform target, float endValue, float duration)
        {
            return ScaleAxis(target, 2, endValue, duration);
        }

        static Tweener ScaleAxis(Transform target, int axis, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float from = Get(target.localScale, axis);
                return k => target.localScale = Set(target.localScale, axis, Interp.Lerp(from, endValue, k));
            });
        }

        /// <summary>Shakes the scale around its start value and ends on it. strength: the largest
        /// change per axis; vibrato: shakes per second; randomness (0..180): how much each shake's
        /// size varies; fadeOut: the shakes shrink towards the end.</summary>
        public static Tweener DOShakeScale(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool fadeOut = true)
        {
            int segments = System.Math.Max(2, (int)System.Math.Round(vibrato * duration));
            var points = new Vector3[segments + 1];
            points[0] = Vector3.zero;
            points[segments] = Vector3.zero;
            float spread = Mathf.Clamp01(randomness / 180f);
            for (int i = 1; i < segments; i++)
            {
                float size = fadeOut ? (segments - i) / (float)segments : 1f;
                float sign = i % 2 == 1 ? 1f : -1f;
                points[i] = new Vector3(
                    strength.x * sign * size * (1f - spread * Random.value),
                    strength.y * sign * size * (1f - spread * Random.value),
                    strength.z * sign * size * (1f - spread * Random.value));
            }
            Tweener tween = new Tweener(target, duration, () =>
            {
                Vector3 from = target.localScale;
                return k => target.localScale = from + Path(points, k);
            });
            tween.easeType = Ease.Linear;
            return tween;
        }

        // ------------------------------------------------------------------ Transform: rotate

        /// <summary>Turns each axis the shortest way to the end angles (mode is ignored: src/ only
        /// passes RotateMode.Fast here).</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 from = target.eulerAngles;
                Vector3 turn = AngleDiff(from, endValue);
                return k => target.eulerAngles = k == 1f ? endValue : from + turn * k;
            });
        }

        /// <summary>Fast: turns each local axis the shortest way to the end angles. LocalAxisAdd:
        /// adds endValue's angles around the local axes (800 on z turns more than twice round).</summary>
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            if (mode == RotateMode.LocalAxisAdd) return AddLocalRotation(target, endValue, duration);
            return new Tweener(target, duration, () =>
            {
                Vector3 from = target.localEulerAngles;
                Vector3 turn = AngleDiff(from, endValue);
                return k => target.localEulerAngles = k == 1f ? endValue : from + turn * k;
            });
        }

        /// <summary>Rotates by byValue around the local axes, adding its change each frame, so
        /// several of these (and other rotations) add up.</summary>
        public static Tweener DOBlendableLocalRotateBy(this Transform target, Vector3 byValue, float duration)
        {
            return AddLocalRotation(target, byValue, duration);
        }

        static Tweener AddLocalRotation(Transform target, Vector3 byValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float done = 0f;
                return k =>
                {
                    float step = k - done;
                    done = k;
                    if (step != 0f) target.localRotation = target.localRotation * Quaternion.Euler(byValue * step);
                };
            });
        }

        /// <summary>Swings the local rotation towards punch and back, a little less each time, and
        /// ends on the start rotation. vibrato: swings per second; elasticity (0..1): how far the
        /// swings go back past the start.</summary>
        public static Tweener DOPunchRotation(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
        {
            double halfWaves = System.Math.Max(1.0, System.Math.Round(vibrato * (double)duration));
            float back = Mathf.Clamp01(elasticity);
            Tweener tween = new Tweener(target, duration, () =>
            {
                Quaternion from = target.localRotation;
                return k =>
                {
                    if (k <= 0f || k >= 1f) { target.localRotation = from; return; }
                    double wave = System.Math.Sin(k * halfWaves * System.Math.PI);
                    if (wave < 0.0) wave *= back;
                    float size = (float)(wave * (1.0 - k));
                    target.localRotation = from * Quaternion.Euler(punch * size);
                };
            });
            tween.easeType = Ease.Linear;
            return tween;
        }

        // ------------------------------------------------------------------ helpers

        static float Get(Vector3 v, int axis)
        {
            return axis == 0 ? v.x : axis == 1 ? v.y : v.z;
        }

        static Vector3 Set(Vector3 v, int axis, float value)
        {
            if (axis == 0) v.x = value;
            else if (axis == 1) v.y = value;
            else v.z = value;
            return v;
        }

        static Vector3 AngleDiff(Vector3 from, Vector3 to)
        {
            return new Vector3(Interp.DeltaAngle(from.x, to.x), Interp.DeltaAngle(from.y, to.y), Interp.DeltaAngle(from.z, to.z));
        }

        // Point at progress k along evenly timed straight segments between points.
        static Vector3 Path(Vector3[] points, float k)
        {
            int segments = points.Length - 1;
            if (k <= 0f) return points[0];
            if (k >= 1f) return points[segments];
            float s = k * segments;
            int i = (int)s;
            if (i >= segments) return points[segments];
            return Interp.Lerp(points[i], points[i + 1], s - i);
        }
    }
}
