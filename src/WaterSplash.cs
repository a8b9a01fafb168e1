/*
 * Plays a one-shot splash at a point's X and Z on the y=0 plane. It can recolor both particle
 * systems, hooks the ground collider into ps1's trigger module and plays ps1. It then scatters and
 * grows the mask transforms and destroys the object after 1.5s.
 */
using UnityEngine;
using DG.Tweening;

public class WaterSplash : MonoBehaviour
{
    [SerializeField]
    private ParticleSystem ps1;

    [SerializeField]
    private ParticleSystem ps2;

    [SerializeField]
    private Transform[] trMasks;

    public void Process(Vector3 v, Color color, bool changeColor = true)
    {
        transform.position = new Vector3(v.x, 0, v.z);

        var main1 = ps1.main;
        var main2 = ps2.main;

        var inputParticleEffectTrigger = ps1.trigger;

        if (changeColor)
        {
            main1.startColor = color;
            main2.startColor = color;
        }

        inputParticleEffectTrigger.SetCollider(0, DeepJump.Effect_Controller.instance.collGround);
        ps1.Play();

        for (int i = 0; i < trMasks.Length; i++)
        {
            trMasks[i].localPosition = new Vector3(Random.Range(-0.05f, 0.05f), Random.Range(0f, 0.1f), 0f);
            float scale = Random.Range(0.02f, 0.03f);
            trMasks[i].localScale = new Vector3(scale, scale, 1);
            // Each mask starts at 0.02–0.03 scale and grows to 0.05–0.08 over 0.4s; its Z scale
            // stays at 1.
            trMasks[i].DOScale(Random.Range(0.05f, 0.08f), 0.4f)
                .SetEase(Ease.OutCubic);
            trMasks[i].localEulerAngles = new Vector3(0, 0, Random.Range(0f, 360f));
        }

        Destroy(gameObject, 1.5f);
    }
}
