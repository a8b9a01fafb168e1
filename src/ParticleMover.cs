/*
 * SetVelocity sets a speed that decays to zero over 0.5s, and LateUpdate writes its negative into
 * the particle system's velocity-over-lifetime speed modifier every frame.
 */
using UnityEngine;
using DG.Tweening;

public class ParticleMover : MonoBehaviour
{
    ParticleSystem psys;

    private float velocity;

    #region Unity methods

    private void Awake()
    {
        psys = GetComponent<ParticleSystem>();
    }

    private void LateUpdate()
    {
        ParticleSystem.VelocityOverLifetimeModule v = psys.velocityOverLifetime;
        v.speedModifier = -velocity;
    }

    #endregion

    public void SetVelocity(float _vel)
    {
        velocity = _vel;
        // Killing tweens targeted at this keeps only one decay running.
        DOTween.Kill(this);

        DOTween.To(() => velocity, x => velocity = x, 0, 0.5f).SetTarget(this);
    }
}
