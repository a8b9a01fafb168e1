// Replacement of the DOTween library (DG.Tweening), written for this project's calls only: the
// easing functions of the eases src/ names, on normalised time (0..1 in, 0 at 0 and 1 at 1 out).
namespace DG.Tweening
{
    /// <summary>
    /// Maps normalised time to eased progress, giving 0 at or below 0 and 1 at or above 1. Any ease
    /// that the switch does not name is treated as linear in this stub, unlike DOTween, which gives
    /// its other eases their own curves (InSine, InQuad and the rest).
    /// </summary>
    internal static class EaseFunctions
    {
        const double HalfPi = System.Math.PI / 2.0;
        const double TwoPi = System.Math.PI * 2.0;

        /// <summary>Eased progress for time t in 0..1. overshootOrAmplitude is the Back overshoot
        /// or the Elastic amplitude; period is the Elastic period (0 = the default, 0.3).</summary>
        internal static float Evaluate(Ease ease, float time, float overshootOrAmplitude, float period)
        {
            if (time <= 0f) return 0f;
            if (time >= 1f) return 1f;
            double t = time;
            double s = overshootOrAmplitude;
            double r;
            switch (ease)
            {
                case Ease.Linear: r = t; break;
                case Ease.InOutSine: r = -0.5 * (System.Math.Cos(System.Math.PI * t) - 1.0); break;
                case Ease.OutSine: r = System.Math.Sin(t * HalfPi); break;
                case Ease.OutQuad: r = -t * (t - 2.0); break;
                case Ease.InCubic: r = t * t * t; break;
                case Ease.OutCubic: { double u = t - 1.0; r = u * u * u + 1.0; break; }
                case Ease.InQuart: r = t * t * t * t; break;
                case Ease.OutQuart: { double u = t - 1.0; r = 1.0 - u * u * u * u; break; }
                case Ease.OutQuint: { double u = t - 1.0; r = u * u * u * u * u + 1.0; break; }
                case Ease.OutCirc: { double u = t - 1.0; r = System.Math.Sqrt(1.0 - u * u); break; }
                case Ease.InOutCirc:
                    if (t < 0.5) { double u = 2.0 * t; r = -0.5 * (System.Math.Sqrt(1.0 - u * u) - 1.0); }
                    else { double u = 2.0 * t - 2.0; r = 0.5 * (System.Math.Sqrt(1.0 - u * u) + 1.0); }
                    break;
                case Ease.InBack: r = t * t * ((s + 1.0) * t - s); break;
                case Ease.OutBack: { double u = t - 1.0; r = u * u * ((s + 1.0) * u + s) + 1.0; break; }
                case Ease.OutElastic: r = OutElastic(t, overshootOrAmplitude, period); break;
                case Ease.OutBounce: r = OutBounce(t); break;
                default: r = t; break;
            }
            return (float)r;
        }

        static double OutElastic(double t, double amplitude, double period)
        {
            double p = period > 0f ? period : 0.3;
            double a = amplitude;
            double shift;
            if (a < 1.0)
            {
                a = 1.0;
                shift = p / 4.0;
            }
            else
            {
                shift = p / TwoPi * System.Math.Asin(1.0 / a);
            }
            return a * System.Math.Pow(2.0, -10.0 * t) * System.Math.Sin((t - shift) * TwoPi / p) + 1.0;
        }

        static double OutBounce(double t)
        {
            const double n = 7.5625, d = 2.75;
            if (t < 1.0 / d) return n * t * t;
            if (t < 2.0 / d) { t -= 1.5 / d; return n * t * t + 0.75; }
            if (t < 2.5 / d) { t -= 2.25 / d; return n * t * t + 0.9375; }
            t -= 2.625 / d;
            return n * t * t + 0.984375;
        }
    }
}
