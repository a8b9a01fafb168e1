// Replacement of the DOTween library (DG.Tweening), written for this project's calls only: the
// shortcut tweens src/ calls on UI objects (CanvasGroup, Graphic such as Text and Image, Image's
// fill, RectTransform's anchored position). The target is the object the shortcut is called on.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions46
    {
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float from = target.alpha;
                return k => target.alpha = Interp.Lerp(from, endValue, k);
            });
        }

        /// <summary>Fades the graphic's colour alpha (its r, g, b stay whatever they are).</summary>
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float from = target.color.a;
                return k =>
                {
                    Color c = target.color;
                    c.a = Interp.Lerp(from, endValue, k);
                    target.color = c;
                };
            });
        }

        /// <summary>Tweens the fill amount to endValue (kept within 0..1).</summary>
        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            float end = Mathf.Clamp01(endValue);
            return new Tweener(target, duration, () =>
            {
                float from = target.fillAmount;
                return k => target.fillAmount = Interp.Lerp(from, end, k);
            });
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Vector2 from = target.anchoredPosition;
                return k => target.anchoredPosition = Interp.Lerp(from, endValue, k);
            });
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float from = target.anchoredPosition.y;
                return k =>
                {
                    Vector2 p = target.anchoredPosition;
                    p.y = Interp.Lerp(from, endValue, k);
                    target.anchoredPosition = p;
                };
            });
        }
    }
}
