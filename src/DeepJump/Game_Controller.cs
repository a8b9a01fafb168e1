/*
 * Runs one play session of a vertical jumping game. It keeps a stack of floor prefabs inside a
 * container and turns a pivot from horizontal mouse drags. On each tile hit from the player it
 * advances a step counter, destroys the top floor, spawns hazards on the new top floor and appends
 * a floor to keep the cache full. Init loads level, best score and coins from PlayerPrefs and
 * rebuilds the floors, while Finish and Fail write best score and coins back. A combo counter can
 * switch on a perfect mode that locks input and clears hazards for a set number of platforms.
 * Bonus mode swaps the OnHitTile handler for a variant that pays coins on every step, and Finish
 * swaps it back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Rendering;
using UnityEngine.SceneManagement;
using DG.Tweening;

namespace DeepJump
{
	/// <summary>
	/// Other scripts reach this object through instance, which is only set in Awake. Start
	/// subscribes to other singletons, so those must already exist when it runs.
	/// </summary>
	public class Game_Controller : MonoBehaviour {
		// Singleton
		public static Game_Controller instance;

		/// <summary>
		/// trPivot is turned around world Y by drags. trFloorContainer parents every floor and
		/// moves up one floor height per step. trActiveContainer holds the hazards of the current
		/// step. trRayOrigin casts the short side rays that block turning into a wall.
		/// </summary>
		[Header("_REFS_"), SerializeField] Transform trPivot;
		[SerializeField] Transform trFloorContainer;
		[SerializeField] Transform trActiveContainer;
		[SerializeField] Transform trRayOrigin;

		[SerializeField] FinishSceneController finishSceneController;

		[Header("_PREFABS_"), SerializeField] GameObject goPrefFinish;
		[SerializeField] GameObject goPrefSpike;
		[SerializeField] GameObject goPrefOrb;
		[SerializeField] GameObject goPrefLongWall;
		[SerializeField] GameObject goPrefShortWall;
		[SerializeField] GameObject goPrefCoin;
		[SerializeField] GameObject goPrefChest;

		[Space(10), SerializeField] Texture2D textureFinish;

		/// <summary>
		/// Y used for coins spawned on top of a floor.
		/// </summary>
		public const float floorGlobalHeight = 0.06f;
		public const float angleUnit = 5.8f;
		public const float angleUnitBonus = 5.625f;

		// Private
		List<Floor> listFloors;
		Floor floorLast;
		Floor floorFirst;
		/// <summary>
		/// This many floors are built up front. Each step removes one floor and appends one until
		/// the level end is near, so the cache size stays constant.
		/// </summary>
		const int initalFloorCount = 15;
		const float deltaHeight = 1f;
		const int stepError = 2;
		/// <summary>
		/// Counts floors appended after the first one in normal mode. Generate_Floor compares
		/// floorCounter + 2 with the level's chest indexes.
		/// </summary>
		int floorCounter;
		int level;
		int stepCurrent;
		/// <summary>
		/// Number of tile hits that completes the level. Init and InitBonus reload it from the
		/// level data.
		/// </summary>
		int stepLevelMax;
		/// <summary>
		/// While false, Update ignores all drag input. Lock_Input is what changes it.
		/// </summary>
		bool isControl;

		// Mouse Control
		float delta;
		Vector3 posOld, posNew;
		float rot;
		float rotSmooth;
		/// <summary>
		/// A drag gives rot = -delta * 0.25 degrees, and frames with |rot| below 0.3 are ignored.
		/// </summary>
		const float sensitivity = 0.25f;
		const float rotMin = 0.3f;
		const float lerpSpeed = 1f;

		// Perfect Mode
		bool inPerfect;
		/// <summary>
		/// The combo is capped at 4, and reaching 4 may start perfect mode.
		/// </summary>
		const int countMaxCombo = 4;
		int counterCombo;

		/// <summary>
		/// Set to platformPerfectMax + 1. Perfect mode ends once counterPlatformPerfect reaches
		/// this value.
		/// </summary>
		int countMaxPlatformPerfect;
		int counterPlatformPerfect;

		// Score/Cash
		int score;
		int scoreBest;
		/// <summary>
		/// Turns true the first time score passes the stored best during this session.
		/// </summary>
		bool newBest;
		int coin;
		int collectedChestCount;

		// Flags
		public bool continueUsed;
		public bool ready;

		/// <summary>
		/// Bit mask containing only the Default layer, used by the side raycasts in Update.
		/// </summary>
		int lMaskDefault;
		/// <summary>
		/// Generate_Spikes fills points with the first floor's points and indexes with those not
		/// taken by a spike. Generate_Coins reads both, so it relies on a spike pass having run on
		/// the same floor.
		/// </summary>
		List<int> indexes;
		List<Vector3> points;

		// Bonus 
		public bool prepareForBonusLvl;
		public bool bonusMode;


		// Callback
		public event LevelUpDel OnLevelUp;

		public event ScoreDel OnScoreUpdate;
		public event ScoreDel OnCoinUpdate;

		#region MONOBEHAVIOUR
		/// <summary>
		/// Sets the singleton and allocates the lists before any other script's Start can call into
		/// this object.
		/// </summary>
		void Awake() {
			Debug.Log(this.gameObject.name + "-------------==========**************");
			Debug.Log("Game_Controller_Awake===========");
			instance = this;

			// Private init
			listFloors = new List<Floor>();
			// NameToLayer returns a layer index. Shifting 1 by that index gives the single-bit
			// mask that Raycast expects.
			lMaskDefault = 1 << LayerMask.NameToLayer("Default");
			points = new List<Vector3>();
			indexes = new List<int>();


            // Walks every active Text in the scene and swaps known English labels for fixed
            // replacement strings, matching by substring. The checks run one after another on the
            // text as it has already been changed, so a later check sees any earlier replacement.
            foreach (var item in FindObjectsOfType<Text>()) {
				Debug.Log(item.gameObject.name + "++++====" + item.text + "********");
				if (item.text.Contains("PASSED")) {
					Debug.Log(item.gameObject.transform.parent.name+ "==(1)(1)(1)(1)================");
					foreach (var item2 in item.gameObject.transform.parent.GetComponentsInChildren<Text>()) {
						Debug.Log(item2.text+ "()()()()============");
						if (item2.text.Contains("LEVEL")) {
							item.text = "关卡";
						}
					}

						item.text = "通关成功";
				}
				if (item.text.Contains("DAY 1"))
                {
					item.text = "第1天";

				}
				if (item.text.Contains("DAY 2"))
                {
					item.text = "第2天";
				}
				if (item.text.Contains("DAY 3"))
					{
						item.text = "第3天";
					}
					if (item.text.Contains("DAY 4"))
					{
						item.text = "第4天";
					}
					if (item.text.Contains("DAY 5"))
					{
						item.text = "第5天";
					}
					if (item.text.Contains("DAY 6"))
					{
						item.text = "第6天";
					}
					if (item.text.Contains("DAY 7"))
					{
						item.text = "第7天";
					}
					if (item.text.Contains("LEVEL"))
					{
						item.text = "关卡";
					}
					if (item.text.Contains("NEXT"))
					{
						item.text = "下一关";
					}
					if (item.text.Contains("OK"))
					{
						item.text = "确定";
					}
					// These forms match labels split over two lines, which the space-separated
					// checks above do not catch.
					if (item.text.Contains("DAY\n3"))
					{
						item.text = "第3天";

					}
					if (item.text.Contains("DAY\n7"))
					{
						item.text = "第7天";
					}
					if (item.text.Contains("COMING\nSOON"))
					{
						item.text = "快到了";
					}
					if (item.text.Contains("REPLAY"))
					{
						item.text = "从新开始";
					}
					if (item.text.Contains("COMPLETED"))
					{
						// Only the matched word is replaced, so the rest of the label stays. The
						// other checks overwrite the whole text.
						item.text = item.text.Replace("COMPLETED","完成");
					}

			}

			
        }


		/// <summary>
		/// Subscribing happens here rather than in Awake so that every singleton has been assigned.
		/// A multicast delegate calls its handlers in subscription order, so on a hit the floors
		/// advance before BackGround.MoveUp runs. Init then builds the level, and CheckDay may open
		/// the daily reward.
		/// </summary>
		void Start() {
			Debug.Log("Game_Controller_Start===========");
			Player.instance.OnHitTile += Generation_Check;
			Player.instance.OnHitTile += BackGround.instance.MoveUp;
			Player.instance.OnDie += Fail;

			Skin_Controller.instance.OnSkinUpdate += Player.instance.UpdateSkin;
			OnLevelUp += Level_Controller.instance.LevelUpCallback;
			Monetization_System.instance.OnReward += Continue;

			Init();
			CheckDay();
		}

		void Update() {
			// Nothing is handled until another script sets ready.
			if (!ready) return;

			if (!isControl) return;

			/* CONTROL */
			if (Input.GetMouseButtonDown(0)) {
				Reset_Input();
			}

			if (Input.GetMouseButton(0)) {
				posNew = Input.mousePosition;
				// Dividing by screen width makes the same fraction of the screen turn the same
				// amount on any resolution. Example: a 5 px move on a 1080 px wide screen gives
				// delta ≈ 4.63 and rot ≈ -1.16 degrees.
				delta = (posNew.x - posOld.x) / Screen.width * 1000;
				posOld = posNew;

				rot = -delta * sensitivity;
				rotSmooth = rot;

				// posOld has already moved forward, so motion skipped here is discarded rather
				// than stored up.
				if (Mathf.Abs(rot) < rotMin) return;

				// A wall within 0.07 units on the right blocks turns with negative delta. The left
				// ray is only cast when the right one misses.
				if (Physics.Raycast(trRayOrigin.position, Vector3.right, .07f, lMaskDefault)) {
					if (delta < 0) //Going Right
						return;
				} else if (Physics.Raycast(trRayOrigin.position, -Vector3.right, .07f, lMaskDefault)) {
					if (delta > 0) //Going Left
						return;
				}

				// The skin tilts by -2 * rot and the background moves by rot / 200 in the same
				// frame as the pivot.
				trPivot.Rotate(0, rotSmooth, 0, Space.World);
				Player.instance.UpdateSkinRotation(-2 * rot);
				BackGround.instance.MoveParallax(rot / 200f);
			}
		}
		#endregion

		#region CALLBACK

		// Broadcast
		public void Generation_Check() {
			// Normal-mode handler for every tile hit. The chest on the floor just hit is used
			// before that floor is blown up, because floorFirst still points at it here.
			// Afterwards hazards are cleared, the container moves up and the progress bar updates.
			Debug.Log("Game_Controller_Generation_Check===========");
			stepCurrent++;

			if (floorFirst.chest != null)
				floorFirst.chest.Use();

			Remove_CurrentFloor();
			Remove_ActiveObjects();
			MoveUp_Platform();

			UI_Controller.instance.Update_ProgressBar(Get_LevelProgress());

			//End of level
			if (stepCurrent < stepLevelMax) {
				// After RemoveAt(0), index 0 holds the next floor down.
				floorFirst = listFloors[0];
				floorFirst.Activate();

				Level _levelData = Level_Controller.instance.Get_Level(level);

				bool hasGenSpike = _levelData.generateSpike;

				// combo
				if (inPerfect) {
					// In perfect mode no hazards spawn. Each hit is counted, and perfect mode ends
					// on the hit that reaches countMaxPlatformPerfect.
					counterPlatformPerfect++;

					if (counterPlatformPerfect == countMaxPlatformPerfect)
						DisablePerfectMode();

				} else{

					if (hasGenSpike)
						Generate_Spikes(_levelData, floorFirst);

					// A floor that already has a wall gets no extra obstacle. The weighted pick
					// chooses orb, short wall, long wall or nothing, where index 3 falls to
					// default.
					if (!floorFirst.Has_Wall()) {
						float[] _probabilities = {
							_levelData.probabilityOrbs,
							_levelData.probabilityShortWall,
							_levelData.probabilityLongWall,
							_levelData.probabilityNoneObs
						};

						switch (Get_RandomWeightedIndex(_probabilities)) {
							case 0: 
								Generate_Orb(_levelData);
								break;
							case 1:
								Generate_ShortWall(_levelData);
								break;
							case 2:
								Generate_LongWall(_levelData);
								break;
							default: break;
						}
					}
				}


				//Cache Floor Generation
				if (stepCurrent <= stepLevelMax - initalFloorCount) {
					Generate_Floor(_levelData);
				} else if (stepCurrent == stepLevelMax - initalFloorCount + 1) {
					Generate_FloorFinish();
				}

			} else if (stepCurrent == stepLevelMax) {
				//Do Finish
				finishSceneController.Init();
			}
		}

		/* GENEARTION */
		public void Generate_Floor(Level _levelData, bool _reset = false) {
			// Builds one floor, places it under the stack, may attach a chest, sets its rotation
			// offset and appends it. The first floor of an empty list uses the first-floor prefab
			// and gets offset Random.Range(8, 8), which is 8.
			Debug.Log("Game_Controller_Generate_Floor===========");

			int minRot = _levelData.offsetFloorRotationMin;
			int maxRot = _levelData.offsetFloorRotationMax;

			// With _reset on a non-empty list, regular floors get offset Random.Range(0, 0) = 0.
			// Reset_VisibleFloors uses this to lay flat floors for perfect mode.
			if (listFloors.Count > 0 & _reset) {
				minRot = maxRot = 0;
			}

			GameObject goFloor;
			if (listFloors.Count == 0) {
				goFloor = Level_Controller.instance.Get_FirstFloor();
			} else {
				goFloor = Level_Controller.instance.Get_FLoor(_levelData);
			}

			GameObject goNP = Instantiate(goFloor, Vector3.zero, Quaternion.identity);
			floorLast = goNP.GetComponent<Floor>();

			// The depth index is listFloors.Count + stepCurrent, counted from the container's
			// starting position. Since the container has risen stepCurrent heights, a new floor
			// lands just below the last cached one. Example: at step 3 with 14 floors left it goes
			// to index 17, which is slot 14 as seen.
			float floorY = (listFloors.Count + stepCurrent) * floorLast.Get_Height();

			goNP.transform.parent = trFloorContainer;
			goNP.transform.localPosition = new Vector3(0f, -deltaHeight * floorY, 0f);

			if (_levelData.chestIndexes.Length != 0) {
				for (int i = 0; i < _levelData.chestIndexes.Length; i++) {
					// The break leaves at most one chest on a floor, even if several indexes
					// match.
					if (_levelData.chestIndexes[i] == floorCounter+2)
					{
						//Do Generate Chest
						floorLast.Set_PlatformColor(Color_Controller.instance.Get_ActiveData());
						GameObject goChest = Instantiate(goPrefChest);

						Chest chest = goChest.GetComponent<Chest>();
						chest.Init(floorLast.transform, trFloorContainer);
						floorLast.chest = chest;
						break;
					}
				}
			}

			if (listFloors.Count == 0) {
				minRot = maxRot = 8;
				floorLast.Set_RotationOffset(Random.Range(minRot, maxRot));
				listFloors.Add(floorLast);
				return;
			}

			// An offset for a floor with a wall builds on the previous floor's rotation step. It
			// adds 10 to 29 for a left-side wall and subtracts it otherwise, because the int Range
			// excludes its upper bound. Plain floors get an independent offset in [minRot,
			// maxRot).
			int floorLastRotStep = listFloors[listFloors.Count - 1].Get_RotationStep();

			if (floorLast.Has_Wall()) {
				if (floorLast.Is_LeftSideWall()) {
					floorLast.Set_RotationOffset(floorLastRotStep + Random.Range(10, 30));
				} else {
					floorLast.Set_RotationOffset(floorLastRotStep - Random.Range(10, 30));
				}

			} else {
				//normal offset
				int currentOffSet = Random.Range(minRot, maxRot);
				floorLast.Set_RotationOffset(currentOffSet);

			}

			listFloors.Add(floorLast);
			// floorCounter only advances for floors after the first.
			floorCounter++;
		}

		public void Generate_FloorFinish() {
			// The finish floor uses the same depth formula as a regular floor but is not added to
			// listFloors, so Remove_CurrentFloor never takes it. Only Remove_AllFloors, by
			// destroying container children, deletes it. It needs a Visual/side child with a
			// Renderer. Reading .material gives that renderer its own material instance, which
			// then gets the finish texture tiled 30 times across.
			Debug.Log("Game_Controller_Generate_FloorFinish===========");
			GameObject goNF = Instantiate(goPrefFinish, Vector3.zero, Quaternion.identity);

			goNF.transform.parent = trFloorContainer;

			float floorY = (listFloors.Count + stepCurrent) * floorLast.Get_Height();

			goNF.transform.localPosition = new Vector3(0, -deltaHeight * floorY, 0);

			Renderer renderer = goNF.transform.Find("Visual").Find("side").GetComponent<Renderer>();
			renderer.material.SetTexture("_MainTex", textureFinish);
			renderer.material.SetTextureScale("_MainTex", new Vector2(30, 1));
		}

		// NO STEP
		public void Generate_Spikes(Level _levelData, Floor _floorData) {

			// Chooses a spike count, splits it into random groups of 1 to 5, and places each group
			// as a run of consecutive floor points with gaps between runs. Every used point index
			// is removed from indexes so coins avoid it.
			int countMin = _levelData.countSpikeMin;
			int countMax = _levelData.countSpikeMax;

			int simplifyVal = Level_Controller.instance.Get_SimplifyLevel();

			// The simplify value lowers the bounds only when they exceed 3 and 7, and never takes
			// them below those values. Example: countMin 6 with simplify 5 gives 1, which is
			// clamped back to 3.
			if (countMin > 3) {
				countMin -= simplifyVal;
				countMin = Mathf.Clamp(countMin, 3, 100);
			}

			if (countMax > 7) {
				countMax -= simplifyVal;
				countMax = Mathf.Clamp(countMax, 7, 100);
			}

			// Because of the wall we can have too much spike
			if (_floorData.Has_Wall()) {
				// Floors with a wall allow at most 10 spikes.
				countMax = Mathf.Clamp(countMax, 0, 10);
			}	

			// The int Range excludes its upper bound, so the + 1 lets countMax itself be picked.
			int countSpike = Random.Range(countMin, countMax + 1);
			int[] groups = Get_DividedGroups(countSpike);

			points.Clear();
			points = floorFirst.Get_Points();

			// Get a reverse list
			if (Random.value > 0.5f) {
				// Reversed half the time, so spike runs start from either end of the point list.
				points.Reverse();
			}

			indexes.Clear();
			for (int i = 0; i < points.Count; i++) {
				indexes.Add(i);
			}

			int selector = 0;
			// Example: 40 points, 10 spikes and 3 groups give (40 - 10) / 3 = 10 points between
			// group starts. The Clamp raises any value below 2 up to 2.
			int stepMulti = (points.Count - countSpike) / groups.Length;
			// can be aggressive below
			stepMulti = Mathf.Clamp(stepMulti, 2, stepMulti);
			for (int i = 0; i < groups.Length; i++) {
				selector += stepMulti;
				for (int j = 0; j < groups[i]; j++) {
					// Once the selector passes the last point, the whole placement stops and any
					// later groups are dropped.
					if (selector > points.Count - 1) return;

					bool doGenerate = true;

					// Points in the band |x| < 0.08 with z < 0 get no spike. They still advance
					// the selector and stay available to coins.
					if (points[selector].x > -0.08f && points[selector].x < 0.08f && points[selector].z < 0) {
						doGenerate = false;
					}

					if (doGenerate) {
						indexes.Remove(selector);
						GameObject goSpike = Instantiate(goPrefSpike, Vector3.zero, Quaternion.identity);
						goSpike.transform.parent = trActiveContainer;
						goSpike.transform.position = new Vector3(points[selector].x, 0f, points[selector].z);

					}

					selector++;
				}
			}
		}

		public void Generate_Orb(Level _levelData) {
			Debug.Log("Game_Controller_Generate_Orb===========");
			// The obstacle receives the level speed and the negated pivot yaw.
			GameObject goO = Instantiate(goPrefOrb, Vector3.zero, Quaternion.identity);
			goO.transform.parent = trActiveContainer;
			goO.GetComponent<Orb>().Init(_levelData.speedOrb, -trPivot.eulerAngles.y);
		}

		public void Generate_LongWall(Level _levelData) {
			Debug.Log("Game_Controller_Generate_LongWall===========");
			// Walls get the same setup as orbs, using the level's speed for the wall type and the
			// negated local yaw of the pivot.
			GameObject goW = Instantiate(goPrefLongWall, Vector3.zero, Quaternion.identity);
			goW.transform.parent = trActiveContainer;
			goW.transform.position = new Vector3(0, 0, 0);
			goW.GetComponent<Wall>().Init(_levelData.speedLongWall, -trPivot.localEulerAngles.y);
		}

		public void Generate_ShortWall(Level _levelData) {
			Debug.Log("Game_Controller_Generate_ShortWall===========");
			GameObject goW = Instantiate(goPrefShortWall, Vector3.zero, Quaternion.identity);
			goW.transform.parent = trActiveContainer;
			goW.transform.position = new Vector3(0, 0, 0);
			goW.GetComponent<Wall>().Init(_levelData.speedShortWall, -trPivot.localEulerAngles.y);
		}

		// NO STEP
		public void Generate_Coins() {
			// Picks a random free point left by Generate_Spikes. It rerolls while the point lies
			// in |x| < 0.15 with z < 0, then removes the chosen index so two coins never share a
			// point.
			Debug.Log("Game_Controller_Generate_Coins===========");
			GameObject goC = Instantiate(goPrefCoin);
			goC.transform.parent = trActiveContainer;

			int indexRand = indexes[Random.Range(0, indexes.Count)];
			while (points[indexRand].x > -0.15f && points[indexRand].x < 0.15f && points[indexRand].z < 0) {
				indexRand = indexes[Random.Range(0, indexes.Count)];
			}

			indexes.Remove(indexRand);

			goC.transform.position = new Vector3(points[indexRand].x, floorGlobalHeight, points[indexRand].z);
			goC.GetComponent<Coin>().Activate();
		}

		public void Generate_CoinAuto() {
			// Spawns a coin at the floor centre. Half a second later it credits one coin and plays
			// the coin UI effect.
			Debug.Log("Game_Controller_Generate_CoinAuto===========");
			GameObject goC = Instantiate(goPrefCoin);
			goC.transform.position = new Vector3(0f, floorGlobalHeight, 0f);
			goC.GetComponent<Coin>().Use(-1);

			Run.After(0.5f, () => {
				AddCoin(1);
				Effect_Controller.instance.DO_CoinUI();
			});
		}

		IEnumerator Generate_CoinsPerfect() {
			// After 0.7 s this coroutine spawns four coins 0.1 s apart, alternating Use arguments
			// 0 and 1. Each coin credits one coin 0.5 s after its own spawn, giving 4 in total.
			Debug.Log("Game_Controller_Generate_CoinsPerfect===========");
			yield return new WaitForSeconds(0.7f);
			GameObject goC = Instantiate(goPrefCoin);
			goC.transform.position = new Vector3(0f, floorGlobalHeight, 0f);
			goC.GetComponent<Coin>().Use(0);

			Run.After(0.5f, () =>
			{
				AddCoin(1);
				Effect_Controller.instance.DO_CoinUI();
			});

			yield return new WaitForSeconds(0.1f);
			GameObject goCc = Instantiate(goPrefCoin);
			goCc.transform.position = new Vector3(0f, floorGlobalHeight, 0f);
			goCc.GetComponent<Coin>().Use(1);

			Run.After(0.5f, () =>
			{
				AddCoin(1);
				Effect_Controller.instance.DO_CoinUI();
			});

			yield return new WaitForSeconds(0.1f);
			GameObject goCcc = Instantiate(goPrefCoin);
			goCcc.transform.position = new Vector3(0f, floorGlobalHeight, 0f);
			goCcc.GetComponent<Coin>().Use(0);

			Run.After(0.5f, () =>
			{
				AddCoin(1);
				Effect_Controller.instance.DO_CoinUI();
			});

			yield return new WaitForSeconds(0.1f);
			GameObject goCccc = Instantiate(goPrefCoin);
			goCccc.transform.position = new Vector3(0f, floorGlobalHeight, 0f);
			goCccc.GetComponent<Coin>().Use(1);

			Run.After(0.5f, () =>
			{
				AddCoin(1);
				Effect_Controller.instance.DO_CoinUI();
			});
		}

		/* REMOVAL */
		public void Remove_CurrentFloor() {
			// Blows up the floor at index 0 and removes it. Callers rely on the list not being
			// empty.
			listFloors[0].Blow();
			listFloors.RemoveAt(0);
		}

		public void Remove_ActiveObjects() {
			// Unity's Destroy takes effect at the end of the frame, so the children can be
			// destroyed while iterating, but they still exist for the rest of this frame.
			foreach (Transform item in trActiveContainer) {
				Destroy(item.gameObject);
			}
		}

		// Animation
		public void Hide_ActiveObjects() {
			Debug.Log("Game_Controller_Hide_ActiveObjects===========");
			// Removal is scheduled for the same 0.15 s as the squash tween, so objects disappear
			// as their Y scale reaches 0.
			Run.After(.15f, () => {
				Remove_ActiveObjects();
			});

			foreach (Transform item in trActiveContainer) {
				item.DOScaleY(0, .15f).SetEase(Ease.InBack);
			}
		}

		public void Remove_AllFloors() {
			Debug.Log("Game_Controller_Remove_AllFloors===========");
			// The children are copied to an array first, so destroying them does not disturb the
			// indexed walk. The finish floor goes too, since it is also a child.
			Transform[] childList = new Transform[trFloorContainer.childCount];

			for (int i = 0; i < childList.Length; i++) {
				childList[i] = trFloorContainer.GetChild(i);
			}

			for (int i = 0; i < childList.Length; i++) {
				Destroy(childList[i].gameObject);
			}

			listFloors.Clear();
		}

		// Reeuse Cache
		public void Reset_VisibleFloors(int _count) {
			Debug.Log("Game_Controller_Reset_VisibleFloors===========");
			// Resets the rotation of the first min(_count, Count) floors and generates any
			// shortfall with reset, which gives flat offsets. Example: _count 5 with 15 cached
			// resets 5 and adds none, while _count 20 resets 15 and adds 5.
			int _minList = Mathf.Clamp(_count, 0, listFloors.Count);
			int _delta = _count - listFloors.Count;

			for (int i = 0; i < _minList; i++) {
				listFloors[i].Reset_Rotation();
			}

			if (_delta > 0) {
				Level _levelData = Level_Controller.instance.Get_Level(level);
				for (int i = 0; i < _delta; i++) {
					Generate_Floor(_levelData, true);
				}
			}
		}

		// Self Management
		public void MoveUp_Platform() {
			float moveTime = .2f;
			if (inPerfect) {
				moveTime = .2f;
			}
			// The target is an absolute height, stepCurrent * height, so repeated or overlapping
			// tweens still end at the same place. floorLast's height is used for every step.
			trFloorContainer.DOLocalMoveY(stepCurrent * floorLast.Get_Height() * deltaHeight, moveTime).SetEase(Ease.OutQuad);
		}

		// Getter
		public Floor Get_ActiveFloor() {
			return floorFirst;
		}

		public Floor Get_Floor(int _index) {
			Debug.Log("Game_Controller_Get_Floor===========");
			return listFloors[_index];
		}

		public int Get_Level() {
			Debug.Log("Game_Controller_Get_Level===========");
			return level;
		}

		public float Get_LevelProgress()
		{
			// Example: step 10 of 40 gives 0.25. The result is clamped to [0, 1].
			return Mathf.Clamp01((float)stepCurrent / stepLevelMax);
		}

		// Update Current Data
		public void LevelUp() {
			Debug.Log("Game_Controller_LevelUp===========");
			level++;
            // The new level is saved before listeners are notified.
            PlayerPrefs.SetInt("gameplay.level", level);

			if (OnLevelUp != null) {
				OnLevelUp(level);
			}
		}

		public void AddScore(int _s) {
			score += _s;

			// The best score updates in memory as soon as it is passed. It is written to
			// PlayerPrefs only by Finish and Fail.
			if (score > scoreBest) {
				scoreBest = score;
				if (!newBest) {
					newBest = true;
				}
			}

            if (OnScoreUpdate != null) {
				OnScoreUpdate(score);
            }
		}

		public int GetBest() {
			Debug.Log("Game_Controller_GetBest===========");
			return scoreBest;
		}

		public void AddCoin(int _c) {
			Debug.Log("Game_Controller_AddCoin===========");
			// Coins are held in memory until SaveCoins writes them.
			coin += _c;

			if (OnCoinUpdate != null) {
                OnCoinUpdate(coin);
            }
        }

		public int GetCoins() {
			Debug.Log("Game_Controller_GetCoins===========");
			return coin;
		}

		public void SaveCoins() {
			Debug.Log("Game_Controller_SaveCoins===========");
			PlayerPrefs.SetInt("gameplay.coin", coin);
		}

		// Collected chests have a direct impact on the bonus
		public int GetChestCount() {
			Debug.Log("Game_Controller_GetChestCount===========");
			return collectedChestCount;
		}

		public void AddChest() {
			Debug.Log("Game_Controller_AddChest===========");
			collectedChestCount++;
		}
		#endregion

		#region PERFECT_MODE
		public void IncrementCombo() {
			Debug.Log("Game_Controller_IncrementCombo===========");
			// Hits during perfect mode do not build the combo.
			if (inPerfect) return;

			counterCombo++;
			if (counterCombo >= countMaxCombo) {
				counterCombo = countMaxCombo;
			}

			// Perfect mode starts only if enough steps remain to finish it before the level end.
			// Example: 40 steps with platformPerfectMax 3 needs stepCurrent below 36. Otherwise
			// the combo stays at 4 and each later call checks again.
			if ((counterCombo == countMaxCombo) && (stepCurrent < stepLevelMax - countMaxPlatformPerfect)) {
				EnablePerfectMode();
			}
			Debug.Log("comboIncrement");
		}

		public void ResetCombo() {
			counterCombo = 0;
		}

		public void EnablePerfectMode() {
			Debug.Log("Game_Controller_EnablePerfectMode===========");
			inPerfect = true;

			// Input is locked, hazards are cleared and the next countMaxPlatformPerfect floors are
			// flattened before the player is told to stop at the next jump.
			Lock_Input(true);
			Remove_ActiveObjects();
			Reset_VisibleFloors(countMaxPlatformPerfect);

			Player.instance.StopJumpAtNext();
		}

		public void DisablePerfectMode() {
			Debug.Log("Game_Controller_DisablePerfectMode===========");
			counterCombo = 0;
			counterPlatformPerfect = 0;
			inPerfect = false;

			Lock_Input(false);
			// Resetting input stops the first drag after unlocking from using a stale mouse
			// position.
			Reset_Input();

			Player.instance.StartJump();

			Audio_Manager.instance.IncrementCombo();
		}

		public bool InPerfect() {
			return inPerfect;
		}

		public int Get_ComboStage() {
			Debug.Log("Game_Controller_Get_ComboStage===========");
			return counterCombo;
		}
        #endregion

        #region INIT
        /// <summary>
        /// Rebuilds a normal level from saved state. resetScore false keeps the current score. Step
        /// and floor counters are zeroed before the floors are generated, so depths start at zero.
        /// The container is reset after generation, and floorFirst is activated only once the list
        /// exists. PlayerPrefs.GetInt returns 0 for keys that are missing.
        /// </summary>
        public void Init(bool resetScore = true) {
			Debug.Log("Game_Controller_Init===========");

			Lock_Input(true);

			level = PlayerPrefs.GetInt("gameplay.level");
			Level _levelData = Level_Controller.instance.Get_Level(level);

            if (resetScore) score = 0;
			scoreBest = PlayerPrefs.GetInt("gameplay.best");
			coin = PlayerPrefs.GetInt("gameplay.coin");

			stepCurrent = 0;

			stepLevelMax = _levelData.levelPlatformMax;

			inPerfect = false;
			continueUsed = false;
			counterCombo = 0;
			counterPlatformPerfect = 0;
			countMaxPlatformPerfect = _levelData.platformPerfectMax + 1;
			collectedChestCount = 0;
			floorCounter = 0;

			trPivot.localEulerAngles = Vector3.zero;

			Remove_AllFloors();
			Remove_ActiveObjects();

			for (int i = 0; i < initalFloorCount; i++) {
				Generate_Floor(_levelData);
			}

			trFloorContainer.localPosition = Vector3.zero;

			floorFirst = listFloors[0];
			floorFirst.Activate();
			
			Physics.gravity = new Vector3(0, -5f, 0);
			Player.instance.Reset();

			Skin_Controller.instance.Load_currentSkin();
			Enviro_Controller.instance.Load_currentEnviro();

			Color_Controller.instance.Update_Colors();

			Effect_Controller.instance.Stop_FinishFX();
			Effect_Controller.instance.CleanUP();

			if (Music_Controller.instance.is_Music_Playing() == false) {
				Music_Controller.instance.Play_Music(5, true);
			}
			Music_Controller.instance.Set_Audio_Filter(false);

			UI_Controller.instance.notEnoughCoinTwo = false;

			UI_Controller.instance.InitSkins();
			UI_Controller.instance.InitEnviro();
			UI_Controller.instance.Load_AudioVibro();

			UI_Controller.instance.Update_Score(scoreBest);
			UI_Controller.instance.Update_ProgressBar(0f);
			UI_Controller.instance.Update_Level(level);
			UI_Controller.instance.Update_Coin(coin);
		}

		public void Finish() {
			Debug.Log("Game_Controller_Finish===========");

			// Save Progress
			PlayerPrefs.SetInt("gameplay.best", scoreBest);
			SaveCoins();

			Lock_Input(true);

			Audio_Manager.instance.Play(8, .4f);
			Music_Controller.instance.Set_Audio_Filter(true);

			// Ads Stuff
			Monetization_System.instance.Report_Score(scoreBest);

			// If chests were collected outside bonus mode, the finish goes through
			// PreGameToFinish, otherwise through GameToFinish.
			if (collectedChestCount > 0 && !bonusMode) {

				UI_Controller.instance.PreGameToFinish();
			} else {
				UI_Controller.instance.GameToFinish();
			}

			// Remove bonus block on finish
			if (bonusMode == true) {
				bonusMode = false;
				// Restores the normal hit handler that InitBonus swapped out.
				Player.instance.OnHitTile -= Generation_Check_Bonus;
				Player.instance.OnHitTile += Generation_Check;
				// Give back single skin
				Player.instance.RemoveSkin(0);
			}

		}

		public void Fail() {
			Debug.Log("Game_Controller_Fail===========");
			// Save Progress
			PlayerPrefs.SetInt("gameplay.best", scoreBest);
			SaveCoins();

			Lock_Input(true);

			UI_Controller.instance.GameToFail();

			// Simplify runs on each failure. Generate_Spikes later reads it back through
			// Get_SimplifyLevel.
			Level_Controller.instance.Simplify();
			Music_Controller.instance.Set_Audio_Filter(true);

			// Ads Stuff
			Monetization_System.instance.Report_Score(scoreBest);
		}

		/// <summary>
		/// Start subscribes this to the monetization reward. It marks the continue as used, unlocks
		/// input, clears hazards and resets the player after 0.15 s.
		/// </summary>
		public void Continue() {
			Debug.Log("Game_Controller_Continue===========");

			continueUsed = true;

			Lock_Input(false);
			Remove_ActiveObjects();

			UI_Controller.instance.FailToGame();

			Music_Controller.instance.Set_Audio_Filter(false);
			Run.After(.15f, () => {
				Player.instance.Reset();
				// Reset on Ball
				Skin_Controller.instance.Load_currentSkin();
			});

		}

		#endregion

		#region BONUS
		/* BONUS */
		public void InitBonus() {
			// Starts a bonus run on top of the current session and does not reload level, score or
			// coins. It builds floors with the bonus level data. It removes the normal hit handler
			// before adding the bonus one, and removing a delegate that is not subscribed has no
			// effect.
			Debug.Log("Game_Controller_InitBonus===========");
			prepareForBonusLvl = false;
			bonusMode = true;

			Lock_Input(false);

			Level _levelData = Level_Controller.instance.Get_LevelBonus();

			stepCurrent = 0;

			stepLevelMax = _levelData.levelPlatformMax;

			inPerfect = false;
			counterCombo = 0;
			counterPlatformPerfect = 0;
			countMaxPlatformPerfect = _levelData.platformPerfectMax + 1;

			trPivot.localEulerAngles = Vector3.zero;

			Remove_AllFloors();
			Remove_ActiveObjects();

			for (int i = 0; i < initalFloorCount; i++) {
				Generate_FloorBonus(_levelData);
			}

			trFloorContainer.localPosition = Vector3.zero;
			floorFirst = listFloors[0];
			floorFirst.Activate();

			Physics.gravity = new Vector3(0, -5f, 0);

			Player.instance.Reset();
			Player.instance.InitDoubleSkin();


			Player.instance.OnHitTile -= Generation_Check;
			Player.instance.OnHitTile += Generation_Check_Bonus;

			Color_Controller.instance.Update_Colors();

			Effect_Controller.instance.Stop_FinishFX();
			Effect_Controller.instance.CleanUP();

			Music_Controller.instance.Set_Audio_Filter(false);

			UI_Controller.instance.Update_LevelBonus();
		}

		/* BONUS_PROCESSING */
		public void Generation_Check_Bonus() {
			// Works like Generation_Check, with these differences: coins are paid on every hit,
			// there is no chest handling, and the final step calls Finish directly and plays the
			// finish effect.
			Debug.Log("Game_Controller_Generation_Check_Bouns===========");
			//WhenHittingTile
			stepCurrent++;

			Remove_CurrentFloor();
			Remove_ActiveObjects();
			MoveUp_Platform();
			Generate_CoinsBonus();

			UI_Controller.instance.Update_ProgressBar(Get_LevelProgress());

			//End of level
			if (stepCurrent < stepLevelMax) {
				floorFirst = listFloors[0];
				floorFirst.Activate();

				Level _levelData = Level_Controller.instance.Get_LevelBonus();

				bool hasGenSpike = _levelData.generateSpike;

				// combo
				if (inPerfect) {
					counterPlatformPerfect++;

					if (counterPlatformPerfect == countMaxPlatformPerfect)
						DisablePerfectMode();

				} else {

					if (hasGenSpike)
						Generate_Spikes(_levelData, floorFirst);

					if (!floorFirst.Has_Wall()) {
						float[] _probabilities = {
							_levelData.probabilityOrbs,
							_levelData.probabilityShortWall,
							_levelData.probabilityLongWall,
							_levelData.probabilityNoneObs
						};

						switch (Get_RandomWeightedIndex(_probabilities)) {
							case 0:
								Generate_Orb(_levelData);
								break;
							case 1:
								Generate_ShortWall(_levelData);
								break;
							case 2:
								Generate_LongWall(_levelData);
								break;
							default: break;
						}
					}
				}


				//Cache Floor Generation
				if (stepCurrent <= stepLevelMax - initalFloorCount) {
					Generate_FloorBonus(_levelData);
				} else if (stepCurrent == stepLevelMax - initalFloorCount + 1) {
					Generate_FloorFinish();
				}

			} else if (stepCurrent == stepLevelMax) {
				//Do Finish
				Finish();
				Effect_Controller.instance.DO_FinishFX();
			}
		}

		/// <summary>
		/// Like Generate_Floor but without chests, wall-relative offsets or floorCounter.
		/// </summary>
		public void Generate_FloorBonus(Level _levelData, bool reset = false) {
			Debug.Log("Game_Controller_Generate_FloorBonus===========");
			int minRot = _levelData.offsetFloorRotationMin;
			int maxRot = _levelData.offsetFloorRotationMax;

			if (listFloors.Count > 0 & reset) {
				minRot = maxRot = 0;
			}

			GameObject goFloor = Level_Controller.instance.Get_FloorBonus();

			GameObject goNP = Instantiate(goFloor, Vector3.zero, Quaternion.identity);
			floorLast = goNP.GetComponent<Floor>();

			float floorY = (listFloors.Count + stepCurrent) * floorLast.Get_Height();

			goNP.transform.parent = trFloorContainer;
			goNP.transform.localPosition = new Vector3(0f, -deltaHeight * floorY, 0f);

			if (listFloors.Count == 0) {
				minRot = maxRot = 8;
				floorLast.Set_RotationOffset(Random.Range(minRot, maxRot));
				listFloors.Add(floorLast);
				return;
			}

			//normal offset
			int currentOffSet = Random.Range(minRot, maxRot);
			floorLast.Set_RotationOffset(currentOffSet);

			listFloors.Add(floorLast);
		}

		void Generate_CoinsBonus() {
			// Spawns two coins at x = ±0.235, z = -0.235. Half a second later it credits 2 coins
			// and saves them at once.
			Debug.Log("Game_Controller_Generate_CoinsBonus===========");
			GameObject goC = Instantiate(goPrefCoin);
			goC.transform.position = new Vector3(-.235f, floorGlobalHeight, -.235f);
			goC.GetComponent<Coin>().Use(3);

			GameObject goCc = Instantiate(goPrefCoin);
			goCc.transform.position = new Vector3(.235f, floorGlobalHeight, -.235f);
			goCc.GetComponent<Coin>().Use(2);

			Run.After(.5f, () => {
				AddCoin(2);
				SaveCoins();
				Effect_Controller.instance.DO_CoinUI();
			});
		}
		#endregion

		#region MISC

		public void CheckDay() {
			Debug.Log("Game_Controller_CheckDay===========");
			System.DateTime now = System.DateTime.Now;
			int currentDay = PlayerPrefs.GetInt("gameplay.Day", 1);

			System.DateTime lastPlayTime;
			// If parsing fails, lastPlayTime stays DateTime.MinValue, so the gap counts as many
			// days. The time is stored with now.ToString() and read back with TryParse, both using
			// the current culture.
			System.DateTime.TryParse(PlayerPrefs.GetString("gameplay.LastPlayTime"), out lastPlayTime);

			// Day 1 always offers the reward. Days 2 to 7 need at least one whole day since the
			// last claim. After day 7 the counter reaches 8 and no further rewards are offered.
			if ((now - lastPlayTime).Days >= 1 || currentDay == 1) {

				if (currentDay <= 7) {
					UI_Controller.instance.Get_DailyUI().InitReward(currentDay);

					PlayerPrefs.SetString("gameplay.LastPlayTime", now.ToString());
					PlayerPrefs.SetInt("gameplay.Day", currentDay + 1);
				}
			}
		}

		public void Reset_Input() {
			posOld = posNew = Input.mousePosition;
			rotSmooth = rot = 0;
		}

		public void Lock_Input(bool _b) {
			isControl = !_b;
		}

		public bool Is_InputLocked() {
			Debug.Log("Game_Controller_Is_InputLocked===========");
			// Returns isControl, which is true when input is unlocked.
			return isControl;
		}

		/// <summary>
		/// Splits _countTotal into random parts of at most _maxInGroup that sum exactly to the
		/// total. The cap shrinks to whatever remains. Example: 7 might give 3, then a cap of 4 and
		/// a 4, so [3, 4]. A total of 0 returns an empty array.
		/// </summary>
		public int[] Get_DividedGroups(int _countTotal, int _maxInGroup = 5) {
			List<int> parts = new List<int>();
			int step = 0;

			while (step < _countTotal) {
				if (_maxInGroup > _countTotal - step) {
					_maxInGroup = _countTotal - step;
				}

				int i = Random.Range(1, _maxInGroup + 1);
				step += i;
				parts.Add(i);
			}

			return parts.ToArray();
		}

		/// <summary>
		/// Decides index by index: it draws in [0, w) against weights[n], then removes that weight
		/// from w, which keeps the picks proportional to the weights. Example: {2, 1, 1, 6} gives
		/// 20%, 10%, 10% and 60%. The last index is returned without a draw, so all-zero weights
		/// always give the last index.
		/// </summary>
		int Get_RandomWeightedIndex(float[] weights) {
			float w = 0;
			for (int i = 0; i < weights.Length; ++i) {
				w += weights[i];
			}

			int n = 0;
			int m = weights.Length - 1;
			while (n < m) {
				if (Random.Range(0f, w) < weights[n]) {
					return n;
				}

				w -= weights[n++];
			}

			return n;
		}

		/// <summary>
		/// Forward Fisher–Yates shuffle: each slot swaps with a random slot in [i, Length), because
		/// the int Range excludes its upper bound.
		/// </summary>
		public void Shuffle(int[] array) {
			Debug.Log("Game_Controller_Shuffle===========");
			for (int i = 0; i < array.Length; i++) {
				int _a = array[i];
				int _r = Random.Range(i, array.Length);

				array[i] = array[_r];
				array[_r] = _a;
			}
		}
		#endregion
	}
}
