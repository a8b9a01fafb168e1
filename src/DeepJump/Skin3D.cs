/*
 * Per-ball visuals: caches its mesh, trail, shadow projector and particles on enable, spins the
 * mesh and feeds a decaying trail speed into the trail particles, and swaps everything for a burst
 * effect on death. The shadow grows as the ball rises.
 */
using DG.Tweening;
using UnityEngine;

namespace DeepJump {
	public class Skin3D : MonoBehaviour {
		[SerializeField] private string ID;
		
		private Transform trans;
		private Transform transBall;
		private ParticleSystem psDieFX;
		private ParticleSystem psTrail;
		private TrailRenderer trail;
		private Projector projector;

		private float velocityTrail = 0f;
		private const float height = 0.35f;

		/// <summary>
		/// Runs on every enable; expects a mesh child and an fx child holding Die, trail,
		/// ShadowProjector and psTrail.
		/// </summary>
		private void OnEnable() {
			trans = transform;
			transBall = transform.Find("mesh");
			psDieFX = transform.Find("fx").Find("Die").GetComponent<ParticleSystem>();
			trail = transform.Find("fx").Find("trail").GetComponent<TrailRenderer>();
			projector = transform.Find("fx").Find("ShadowProjector").GetComponent<Projector>();
			psTrail = transform.Find("fx").Find("psTrail").GetComponent<ParticleSystem>();
		}

		private void FixedUpdate() {
			if (!projector.enabled) {
				return;
			}

			// Fraction of the 0.35 jump height; Lerp clamps it, so y 0.175 gives size 0.05 and
			// anything above 0.35 gives 0.07.
			var height = trans.position.y / Skin3D.height;
			projector.orthographicSize = Mathf.Lerp(0.03f, 0.07f, height);
		}

		private void LateUpdate() {
			if (psTrail == null) {
				return;
			}

			var velocity = psTrail.velocityOverLifetime;
			velocity.speedModifier = new ParticleSystem.MinMaxCurve(-velocityTrail);

			var main = psTrail.main;
			// Lifetime grows with trail speed: a speed of 3 gives 0.3 + 1.5 = 1.8 s.
			main.startLifetime = 0.3f + Mathf.Abs(velocityTrail / 2f);
		}
		public void UpdateBallRotation(float delta) {
			transBall.Rotate(0, 0, delta);
		}

		public void UpdateTrailVelocity(float delta) {
			velocityTrail = delta;
			// Killing the previous tween keeps a single decay running; the speed then eases to 0
			// over 0.5 s.
			DOTween.Kill(this, false);
			DOTween.To(() => velocityTrail, x => velocityTrail = x, 0, 0.5f).SetTarget(this);
		}

		public void Blow() {
			transBall.gameObject.SetActive(false);
			trail.enabled = false;
			// Disabling the projector also stops FixedUpdate from resizing it.
			projector.enabled = false;

			psDieFX.Play();
			psTrail.Stop();
		}

		public Skin GetSkinData() {
			return Skin_Controller.instance.Get_Skin(ID);
		}

		public Vector3 GetPos() {
			return trans.position;
		}
	}
}
