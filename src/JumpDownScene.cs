/*
 * Plays the drop into the next level once the player reaches the floor. Init arms it by enabling
 * Update and spawning a fresh tube cover; Update then fires Process once the player's y falls to
 * 0.01. IE_Process clones the ball skins into two holders, animates and tweens the fall, resets
 * camera and backgrounds, and starts the next normal or bonus game. It then blows the tube cover
 * apart and destroys it. Init must run before Process, since the coroutine uses the cover Init
 * creates.
 */
using System.Collections;
using System.Collections.Generic;
using DeepJump;
using DG.Tweening;
using UnityEngine;

public class JumpDownScene : MonoBehaviour {
	public static JumpDownScene instance;
	
	[SerializeField] private Transform trPlayer;
	[SerializeField] private Transform trCamera;
	[SerializeField] private Transform trBack1;
	[SerializeField] private Transform trBack2;
	[SerializeField] private Animation anim;
	[SerializeField] private Transform trSkins;
	[SerializeField] private AnimationCurve curveFall;
	[SerializeField] private GameObject prefTubeCover;
	
	private Transform trTubeCover;

	// METHODS ==============================
	private void Start() {
		instance = this;

		// Stays disabled so Update does not poll until Init.
		enabled = false;
	}

	private void Update() {
		// Fires once, then disables itself until the next Init.
		if (trPlayer.position.y <= 0.01f) {
			Process();
			enabled = false;
		}
	}

	private IEnumerator IE_Process() {
		Effect_Controller.instance.Stop_FinishFX();
		
		// Clones are animated while the originals are hidden, so the player's own objects do not
		// move.
		var skins3D = Player.instance.GetSkinsGO().ToArray();

		if (skins3D.Length == 1) {
			var go = Instantiate(skins3D[0]);
			skins3D[0].SetActive(false);

			var pos = go.transform.position;
			// A single ball goes to the left holder if it is left of center, otherwise the right
			// one; the animation choice below uses the same test.
			if (pos.x < 0) {
				go.transform.parent = trSkins.GetChild(0);
			}
			else { go.transform.parent = trSkins.GetChild(1); }

			go.transform.localPosition = Vector3.zero;
		} else if (skins3D.Length == 2) {
			var go01 = Instantiate(skins3D[0]);
			var go02 = Instantiate(skins3D[1]);

			skins3D[0].SetActive(false);
			skins3D[1].SetActive(false);

			go01.transform.parent = trSkins.GetChild(0);
			go02.transform.parent = trSkins.GetChild(1);

			go01.transform.localPosition = Vector3.zero;
			go02.transform.localPosition = Vector3.zero;
		}

		trBack1.gameObject.SetActive(false);
		trBack2.gameObject.SetActive(true);

		if (skins3D.Length == 1) {
			if (skins3D[0].transform.position.x < 0) {
				anim.Play("jumpDown1");
			}
			else {
				anim.Play("jumpDown2");
			}
		}
		else {
			anim.Play("jumpDownDouble");
		}

		yield return new WaitForSeconds(0.667f);

		var duration = 0.7f;

		// fall anims
		trCamera.DOMoveY(-5, duration).SetEase(curveFall);
		trSkins.DOMoveY(-5f, duration).SetEase(curveFall);
		trBack2.DOLocalMoveY(58.9f, duration).SetEase(curveFall);

		if (skins3D.Length == 1) {
			// Holders move to the center for one ball and to ±0.24 for two, matching the
			// double-skin spacing.
			trSkins.GetChild(0).DOLocalMove(new Vector3(0, 0.0485f, 0f), duration).SetEase(curveFall);
			trSkins.GetChild(1).DOLocalMove(new Vector3(0, 0.0485f, 0f), duration).SetEase(curveFall);
		} else {
			trSkins.GetChild(0).DOLocalMove(new Vector3(-0.24f, 0.0485f, 0.1f), duration).SetEase(curveFall);
			trSkins.GetChild(1).DOLocalMove(new Vector3(0.24f, 0.0485f, 0.1f), duration).SetEase(curveFall);
		}

		yield return new WaitForSeconds(duration);

		trCamera.DOKill();
		trCamera.position = Vector3.zero;
		trTubeCover.position = Vector3.zero;
		trBack1.gameObject.SetActive(true);
		trBack2.gameObject.SetActive(false);
		// Removes the clones, one per holder.
		if (trSkins.GetChild(0).childCount != 0) {
			Destroy(trSkins.GetChild(0).GetChild(0).gameObject);
		}

		if (trSkins.GetChild(1).childCount != 0) {
			Destroy(trSkins.GetChild(1).GetChild(0).gameObject);
		}


		// Either the bonus level or a normal game starts next.
		if (Game_Controller.instance.prepareForBonusLvl) {
			Game_Controller.instance.InitBonus();
		}
		else {
			Game_Controller.instance.Init();
			UI_Controller.instance.ShowMain(true);
		}

		Game_Controller.instance.Lock_Input(false);

		// TubeCover
		trTubeCover.Find("inside").gameObject.SetActive(false);
		trTubeCover.Find("top1").gameObject.SetActive(false);
		trTubeCover.Find("top2").gameObject.SetActive(false);
		var trParts = trTubeCover.Find("parts");

		Audio_Manager.instance.Play(7);

		// Sixteen pairs of parts, children i and i + 16, are pushed apart with force 200 in
		// opposite directions, 0.04 s apart, so the burst lasts about 0.64 s. The parts object
		// needs at least 32 Rigidbody children.
		for (var i = 0; i < 16; i++) {
			var power = 200f;
			var rb01 = trParts.GetChild(i).GetComponent<Rigidbody>();
			var rb02 = trParts.GetChild(i + 16).GetComponent<Rigidbody>();

			rb01.isKinematic = false;
			rb01.AddForce(Vector3.right * power);
			rb02.isKinematic = false;
			rb02.AddForce(-Vector3.right * power);

			Vibro_Controller.instance.Vibrate_Medium();

			yield return new WaitForSeconds(0.04f);
		}

		// Destroyed one second later, after the parts fly.
		Destroy(trTubeCover.gameObject, 1);
	}

	public void Init() {
		enabled = true;

		trBack1.gameObject.SetActive(true);
		trBack2.gameObject.SetActive(false);

		trCamera.position = Vector3.zero;
		// Each Init creates a new cover, placed 5 units below this object's origin.
		trTubeCover = Instantiate(prefTubeCover).transform;
		trTubeCover.parent = transform;
		trTubeCover.localPosition = new Vector3(0, -5, 0);

		trSkins.localPosition = new Vector3(0, 0, -0.34f);
		trBack2.position = trBack1.position;

		trSkins.GetChild(0).localPosition = new Vector3(-0.24f, 0.0485f, 0.1f);
		// Holders start at the double-skin spacing.
		trSkins.GetChild(1).localPosition = new Vector3(0.24f, 0.0485f, 0.1f);
	}

	public void Process() {
		StartCoroutine(IE_Process());
	}

	public void Hide() {
	}
}
