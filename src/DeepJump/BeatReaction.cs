/*
 * Makes an object inside the background react to its motion. After half a second it subscribes
 * React to BackGround.moveUp, and ReactParallax to moveParallax when parallax is set, and it
 * unsubscribes both on destroy.
 */
using UnityEngine;
using Sirenix.OdinInspector;
using DG.Tweening;

namespace DeepJump {
    public class BeatReaction : MonoBehaviour {
        [SerializeField] bool rotate;
        [SerializeField] Vector3 rotateValue;

        [SerializeField, Space (10)] bool scale;
        [SerializeField] float scaleValue;
        float scaleOldValue;

        [SerializeField, Space (10)] bool parallax;
        [SerializeField] Vector3 multiplier;

        private void Start () {
            // Only the x scale is cached, and DOScale later restores it uniformly on all three
            // axes.
            scaleOldValue = transform.localScale.x;

            Run.After (0.5f, () => {
                BackGround.instance.moveUp += React;
                if (parallax) BackGround.instance.moveParallax += ReactParallax;
            });
        }

        private void OnDestroy () {
            BackGround.instance.moveUp -= React;
            if (parallax) BackGround.instance.moveParallax -= ReactParallax;
        }

        public void React () {
            // Kills every tween on this transform first, including a running parallax rotation, so
            // each beat restarts the scale pulse from the current size.
            transform.DOKill ();
            if (rotate) {
                transform.DOBlendableLocalRotateBy (rotateValue, 0.1f).SetEase (Ease.OutCubic);
            }
            if (scale) {
                transform.DOScale (scaleValue, 0.1f).SetEase (Ease.OutCubic).OnComplete (() => {
                    transform.DOScale (scaleOldValue, .1f).SetEase (Ease.OutCubic);
                });
            }
        }

        public void ReactParallax (float _delta) {
            transform.DOBlendableLocalRotateBy (_delta * multiplier, 0.1f).SetEase (Ease.OutCubic);
        }
    }
}
