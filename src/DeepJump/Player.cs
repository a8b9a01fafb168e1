/*
 * Drives the bouncing ball: Update moves it along a jump curve, and the landing trigger scores
 * hole hits, plays effects and sound, and decides whether the ball keeps bouncing or drops
 * through. The jump flag, the triggerReady cooldown and the autoDown mode are state shared between
 * coroutines, triggers and public calls from the game controllers. Skins live in skins3D, normally
 * one ball with a second added by InitDoubleSkin. UpdateSkin must fill the list before landings
 * reach the per-skin effects.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace DeepJump {
	public class Player : MonoBehaviour {
		public static Player instance;

		[SerializeField] private float speed = 1f;
		[SerializeField] private AnimationCurve curveJumpOUT;

		[SerializeField] private float height = 0.35f;
		/// <summary>
		/// Cleared for 0.3 s by IE_TriggerCoolDown after each landing on solid ground; while false,
		/// no landing counts as a hole hit.
		/// </summary>
		private bool triggerReady = false;

		private bool jump = false;
		/// <summary>
		/// Set 0.2 s after StopJumpAtNext and consumed by the next down-trigger, which then stops
		/// the jump.
		/// </summary>
		private bool willStop = false;
		/// <summary>
		/// True while the ball drops through holes after a hole landing found more water below; it
		/// suppresses the combo reset and the miss sound.
		/// </summary>
		private bool autoDown = false;

		private float timerJump = 0f;
		private float timeJumpMax = 0f;

		private LayerMask lmTile;

		// TRANSFORM ============================
		private Transform trans;
		private Transform trSkin;
		private Transform trColl;

		private Animation animSkin;

		private Collider_Assistant collAssistDown;
		private Collider_Assistant collAssistBody;
		private Collider_Assistant collAssistZone;

		public event PlayerDel OnHitTile;
		public event PlayerDel OnDie;

		private void Awake() {
			instance = this;

			// Bit mask for the Water layer alone: layer index n gives 1 << n. The drop-through
			// raycast uses it.
			lmTile = 1 << LayerMask.NameToLayer("Water");

			trans = transform;
			trSkin = trans.Find("Skins");
			trColl = trans.Find("Coll");

			animSkin = trSkin.GetComponent<Animation>();

			collAssistDown = trColl.Find("collDown").GetComponent<Collider_Assistant>();
			collAssistBody = trColl.Find("collBody").GetComponent<Collider_Assistant>();
			collAssistZone = trColl.Find("collZone").GetComponent<Collider_Assistant>();


			// Each child collider reports its own trigger: collDown handles landings, collBody
			// obstacles, collZone coins.
			collAssistDown.OnTrigEnter += OnTrigEnterDown;
			collAssistBody.OnTrigEnter += OnTrigEnterBody;
			collAssistZone.OnTrigEnter += OnTrigEnterZone;

			skins3D = new List<Skin3D>();
		}

		private void Update() {
			if (!jump) {
				return;
			}

			timerJump += Time.deltaTime;

			// Height comes from the curve sampled at elapsed time scaled by speed: at speed 2
			// after 0.25 s the curve is read at 0.5, and a curve value of 1 puts the ball at 0.35.
			var y = curveJumpOUT.Evaluate(timerJump * speed);
			trans.position = new Vector3(trans.position.x, y * height, trans.position.z);
		}

		private void OnTrigEnterDown(Collider _coll) {
			if (skins3D.Count == 1) {
				animSkin.Play("ballHit");
			} else { animSkin.Play("ballHit_MultiSkin"); }

			animSkin["ballHit"].speed = speed;

			// Started by name so StopJumpForce can stop it by name.
			StartCoroutine("IE_DoBounce");

			if (willStop) {
				willStop = false;
				StopJumpForce();
			}

			var activeFloor = Game_Controller.instance.Get_ActiveFloor();

			var isHolePerfect = false;
			var isPerfect = false;
			var multiplyVal = 0;
			var scaleVal = activeFloor.Get_Size();

			// A hole landing needs the cooldown over, a Water-layer collider and an unlocked
			// active floor; a Player-tagged collider also marks it perfect.
			if (triggerReady && _coll.gameObject.layer == LayerMask.NameToLayer("Water") &&
			    !activeFloor.IsLocked()) {
				isHolePerfect = true;

				if (_coll.CompareTag("Player")) {
					Game_Controller.instance.AddScore(2);

					Effect_Controller.instance.DO_TextPerfectFX();
					Effect_Controller.instance.DO_ScoreDoubleFX();

					isPerfect = true;
					multiplyVal = Game_Controller.instance.Get_ComboStage();
				}
			}

			// Plain hole hit: one point, and the combo resets unless the ball is already dropping
			// through.
			if (isHolePerfect && !isPerfect) {
				if (!autoDown) {
					Game_Controller.instance.ResetCombo();
				}
				Game_Controller.instance.AddScore(1);
				Effect_Controller.instance.DO_ScoreFX(1);
			}

			// Effect 
			if (isHolePerfect) {
				if (autoDown) {
					// While dropping, the effect level is combo stage minus one, clamped to 0..3:
					// stage 5 gives 3, stage 0 gives 0.
					multiplyVal = Game_Controller.instance.Get_ComboStage() - 1;
					multiplyVal = Mathf.Clamp(multiplyVal, 0, 3);
				}
				Effect_Controller.instance.DO_PlatformFX(multiplyVal);

				if (isPerfect) {
					for (var i = 0; i < skins3D.Count; i++) {
						Effect_Controller.instance.DO_PerfectFX(skins3D[i].GetPos(), multiplyVal, scaleVal * 6);
					}

					// Outside the perfect state a combo sound for the clamped level plays; inside
					// it, the perfect sound and a stronger vibration.
					if (!Game_Controller.instance.InPerfect()) {
						multiplyVal = Mathf.Clamp(multiplyVal, 0, 3);
						Vibro_Controller.instance.Vibrate_Soft();
						Audio_Manager.instance.PlayCombo(multiplyVal);
					}
					else {
						Vibro_Controller.instance.Vibrate_High();
						Audio_Manager.instance.PlayPerfect();
					}
				}
				else {
					for (var i = 0; i < skins3D.Count; i++) {
						Effect_Controller.instance.DO_HitFX(skins3D[i].GetPos(), scaleVal * 5);
					}

					if (!Game_Controller.instance.InPerfect()) {
						if (autoDown) {
							Audio_Manager.instance.PlayCombo(multiplyVal);
						}
						else {
							Audio_Manager.instance.PlayCombo(0);
						}
					}
				}
			}
			else {
				// Missed the hole: a splash at each ball, with the ground effect only for a single
				// ball.
				if (!autoDown) {
					Audio_Manager.instance.Play(0, 0.5f);
				}

				if (skins3D.Count == 1) {
					Effect_Controller.instance.DO_GroundFX();
				}

				for (var i = 0; i < skins3D.Count; i++) {
					Effect_Controller.instance.DO_SplashFX(
						skins3D[i].GetPos(),
						skins3D[i].GetSkinData()
					);
				}
			}


			// The combo only grows on a perfect hit outside drop-through and outside the perfect
			// state.
			if (isPerfect && !autoDown && !Game_Controller.instance.InPerfect()) {
				Game_Controller.instance.IncrementCombo();
			}

			// In the perfect state the ball neither stops nor restarts here.
			if (!Game_Controller.instance.InPerfect()) {
				if (isHolePerfect) {
					var collPos = trColl.position;
					// Probes 0.06 down from just under the surface at the collider's x and z. Any
					// Water hit means another hole lies directly below, so the ball stops bouncing
					// and input is locked while it drops.
					RaycastHit[] hits = Physics.RaycastAll(new Vector3(collPos.x, -0.02f, trColl.position.z),
					                                       Vector3.down, 0.06f, lmTile);

					if (hits.Length > 0) {
						autoDown = true;
						StopJumpForce();
						Game_Controller.instance.Lock_Input(true);
					}
				}
				else {
					// A landing on solid ground ends drop-through, restarts the jump curve and the
					// trigger cooldown, and frees input.
					autoDown = false;
					StartJump();
					Reset_CoolDown();
					Game_Controller.instance.Reset_Input();
					Game_Controller.instance.Lock_Input(false);
				}
			}

			// Listeners hear only about hole landings, after score and state are updated.
			if (isHolePerfect && OnHitTile != null) {
				OnHitTile();
			}
		}

		private void OnTrigEnterBody(Collider _coll) {
			var go = _coll.gameObject;

			if (go.layer == LayerMask.NameToLayer("Obstacle")) {
				Die();
			}
		}

		private void OnTrigEnterZone(Collider _coll) {
			var go = _coll.gameObject;

			// Objects tagged Player in the zone are treated as coins: used at once, credited 0.5 s
			// later.
			if (go.CompareTag("Player")) {
				go.GetComponent<Coin>().Use();

				var delay = 0.5f;
				Run.After(delay, () => {
					Game_Controller.instance.AddCoin(1);
					Effect_Controller.instance.DO_CoinUI();
				});
			}
		}

		/// <summary>
		/// Ball skins in play: index 0 is the main ball and index 1 the second ball in double mode.
		/// Created in Awake.
		/// </summary>
		private List<Skin3D> skins3D;

		public void UpdateSkinRotation(float _delta) {
			foreach (var skin in skins3D) {
				skin.UpdateBallRotation(_delta);
				// Trail speed is a tenth of the spin delta, so a delta of 30 gives 3.
				skin.UpdateTrailVelocity(_delta / 10);
			}
		}

		public void UpdateSkin(Skin _skin) {
			// Destroy is deferred to frame end, so the old children still exist this frame; only
			// the list is cleared at once.
			foreach (Transform child in trSkin) {
				Destroy(child.gameObject);
			}

			skins3D.Clear();

			var goBall = _skin.pref_Ball;
			var go = Instantiate(goBall);
			go.transform.parent = trSkin;
			go.transform.localScale = Vector3.one;
			go.transform.localPosition = Vector3.zero;

			skins3D.Add(go.GetComponent<Skin3D>());
		}

		public void StopJumpForce() {
			jump = false;
			animSkin.enabled = false;
			// Parks the ball at the same resting position that Reset uses.
			trans.position = new Vector3(0, 0, -0.34f);

			StopCoroutine("IE_DoBounce");
		}

		public void StopJumpAtNext() {
			Run.After(0.2f, () => { willStop = true; });
		}

		public void StartJump() {
			jump = true;
			animSkin.enabled = true;
			timerJump = 0;
		}

		public void Die() {
			jump = false;
			animSkin.enabled = false;
			// Disabling the collider root stops further triggers after death.
			trColl.gameObject.SetActive(false);

			foreach (var skin in skins3D) {
				skin.Blow();
			}

			if (OnDie != null)
				OnDie();

			Vibro_Controller.instance.Vibrate_Medium();
			Audio_Manager.instance.Play(7);
		}

		/// <summary>
		/// Restores collider, transform and jump state for a new run; triggerReady starts true, so
		/// the first landing can score.
		/// </summary>
		public void Reset() {
			triggerReady = true;
			timerJump = 0;
			jump = true;
			animSkin.enabled = true;
			trColl.gameObject.SetActive(true);
			trColl.localPosition = Vector3.zero;
			trans.parent = null;
			trans.position = new Vector3(0, 0, -0.34f);
			trans.eulerAngles = Vector3.zero;
			trans.localScale = Vector3.one;
		}

		public bool IsAutoDown() {
			return autoDown;
		}

		public List<GameObject> GetSkinsGO() {
			var go = new List<GameObject>();
			for (var i = 0; i < skins3D.Count; i++) {
				go.Add(skins3D[i].gameObject);
			}
			return go;
		}

		private void Reset_CoolDown() {
			// Restarting cancels any pending cooldown so only one runs, and the 0.3 s window
			// counts from now.
			StopCoroutine("IE_TriggerCoolDown");
			StartCoroutine("IE_TriggerCoolDown");
		}

		private System.Collections.IEnumerator IE_TriggerCoolDown() {
			triggerReady = false;

			yield return new WaitForSeconds(0.3f);
			triggerReady = true;
		}

		private System.Collections.IEnumerator IE_DoBounce() {
			// Waits half a second scaled by speed (0.25 s at speed 2) before switching to the
			// bounce animation.
			yield return new WaitForSeconds(0.5f / speed);

			animSkin.Play("ballBounce");
			animSkin["ballBounce"].speed = speed;
		}

		public void InitDoubleSkin() {
			var skinIndex = Skin_Controller.instance.Get_CurrentSkinIndex();
			var skin = Skin_Controller.instance.Get_Skin(skinIndex);

			// Replaces any existing second ball instead of adding a third; expects skins3D to hold
			// the main ball at index 0 already.
			if (skins3D.Count > 1) {
				Destroy(skins3D[1].gameObject);
				skins3D.RemoveAt(1);
			}

			var goBall = skin.pref_Ball;
			var go = Instantiate(goBall);
			go.transform.parent = trSkin;
			go.transform.localScale = Vector3.one;
			skins3D.Add(go.GetComponent<Skin3D>());

			// The colliders follow the left ball, so landings are judged from its position.
			trColl.transform.localPosition = new Vector3(-0.24f, 0, 0.1f);
			skins3D[0].gameObject.SetActive(true);

			skins3D[0].transform.localPosition = new Vector3(-0.24f, 0, 0.1f);
			skins3D[1].transform.localPosition = new Vector3(0.24f, 0, 0.1f);
		}

		public void RemoveSkin(int _index) {
			// Only drops the list entry; the GameObject stays in the scene.
			skins3D.RemoveAt(_index);
		}
	}
}
