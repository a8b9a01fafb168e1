/*
 * Pulses an object's scale from 1 to scaleMax and back forever while enabled, with a random start
 * delay up to delayMax so copies are out of step. Disabling kills the tween, so re-enabling starts
 * one fresh loop.
 */
using UnityEngine;
using DG.Tweening;

public enum NotifyFxEnum
{
    scale,
    shake
};

public class NotifyFX : MonoBehaviour
{
    [SerializeField]
    private NotifyFxEnum fxType;

    [SerializeField]
    private float delayMax;

    [SerializeField]
    private float scaleMax = 1.3f;

    #region Unity methods

    void OnEnable()
    {
        if (fxType == NotifyFxEnum.scale)
        {
            transform.localScale = Vector3.one;
            transform.DOScale(scaleMax, 0.3f).SetEase(Ease.OutCubic).SetLoops(-1, LoopType.Yoyo)
                .SetDelay(Random.Range(0f, delayMax));
        }
        else if (fxType == NotifyFxEnum.shake)
        {
        }
    }

    void OnDisable()
    {
        transform.DOKill(false);
    }

    #endregion

}
