// Replacement of the DOTween library (DG.Tweening), written for this project's calls only: the
// shortcut tweens src/ calls on an AudioSource (volume) and a SpriteRenderer (colour). The target
// is the object the shortcut is called on.
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTweenModuleAudio
    {
        /// <summary>Tweens the volume to endValue (kept within 0..1).</summary>
        public static Tweener DOFade(this AudioSource target, float endValue, float duration)
        {
            float end = Mathf.Clamp01(endValue);
            return new Tweener(target, duration, () =>
            {
                float from = target.volume;
                return k => target.volume = Interp.Lerp(from, end, k);
            });
        }
    }

    public static class DOTweenModuleSprite
    {
        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Color from = target.color;
                return k => target.color = Interp.Lerp(from, endValue, k);
            });
        }
    }
}
