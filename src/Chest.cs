/*
 * Drives a collectible chest. Init places it at a source's height and parents it there while its
 * model bobs. Use detaches it and flies it up, then toward the UI chest icon while shrinking it.
 * Use reports the pickup to the game controller at once and to the UI 0.8s later, then destroys
 * the object after one second.
 */
using UnityEngine;
using DG.Tweening;

public class Chest : MonoBehaviour
{
    [SerializeField]
    private AnimationCurve curve;

    [SerializeField]
    private Transform tr3D;

    [SerializeField]
    private ParticleSystem psFlake;

    [SerializeField]
    private Transform trAura;

    public void Init(Transform trSource, Transform trParent)
    {
        // World X and Z are zeroed and Y sits 0.03 above the source; assigning parent afterwards
        // keeps this world position.
        transform.position = new Vector3(0f, trSource.position.y + 0.03f, 0f);
        transform.parent = trParent;

        tr3D.DOLocalMoveY(0.03f, 1)
            .SetEase(Ease.InOutSine)
            .SetLoops(-1, LoopType.Yoyo);
    }

    public void Use()
    {
        float _time = 0.5f;

        // Unparenting keeps the flight in world space, so it no longer follows the former parent.
        transform.parent = null;
        trAura.gameObject.SetActive(false);

        var emission = psFlake.emission;
        var main = psFlake.main;

        // Flakes now spawn per distance moved instead of over time, leaving a trail along the
        // flight, simulated three times faster.
        emission.rateOverDistance = new ParticleSystem.MinMaxCurve(50);
        emission.rateOverTime = new ParticleSystem.MinMaxCurve(0);
        main.simulationSpeed = 3f;

        Vector3 vTarget = DeepJump.UI_Controller.instance.GetChestWorldPos();

        // The flight has two legs: a rise to world Y 0.57 in 0.5s, then a move to vTarget in about
        // 0.33s. The object is hidden at about 0.83s, before the Destroy at 1s.
        transform.DOMoveY(0.57f, _time)
            .SetEase(Ease.OutQuart)
            .OnComplete(() =>
            {
                transform.DOMove(vTarget, _time / 1.5f)
                    .SetEase(Ease.InQuart)
                    .OnUpdate(() => { })
                    .OnComplete(() =>
                    {
                        gameObject.SetActive(false);
                    });
            });

        transform.DOScale(0.6f, _time)
            .SetEase(Ease.OutQuart)
            .OnComplete(() =>
            {
                transform.DOScale(0.2f, _time / 1.5f)
                    .SetEase(Ease.InQuart);
            });

        Audio_Manager.instance.Play(10, 1f);
        Vibro_Controller.instance.Vibrate_Soft();

        DeepJump.Game_Controller.instance.AddChest();

        // 0.8s is close to the 0.83s flight, so the UI count rises about when the chest arrives.
        float delayUI = 0.8f;
        Run.After(delayUI, delegate 
        {
            DeepJump.UI_Controller.instance.AddChest();
        });

        Destroy(gameObject, 1f);
    }
}
