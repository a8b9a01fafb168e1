/*
 * Runs the end-of-level scene where the player presses a button to free a jailed skin. Init is
 * called each time the scene is shown: it places the scene under pivot, replays the intro, shows
 * the locks for this level's place in a group of three and spawns a preview of the next skin. Hide
 * undoes the placement and the trigger subscription. The collider assistant's trigger starts
 * IE_Unlock, which levels up and breaks the matching lock. On the third level of a group it also
 * unlocks the skin and blows the jail apart, then calls Game_Controller.Finish.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace DeepJump {
    public class FinishSceneController : MonoBehaviour {
        [SerializeField, Space (10)] Transform pivot;
        [SerializeField] Transform transPlayer;
        [SerializeField, Space (10)] Animation anim;
        [SerializeField] Transform transJail;
        [SerializeField] Transform transButton;
        [SerializeField] Transform pivotSkins;
        [SerializeField] Collider collWall;
        [SerializeField] Collider_Assistant collAssist;
        [SerializeField] Rigidbody[] rigidJails;
        [SerializeField] Transform[] transLocks;

        /// <summary>
        /// Level captured by Init; levelFirst, levelMiddle and levelLast are the three consecutive
        /// levels of the current group.
        /// </summary>
        int level, levelFirst, levelMiddle, levelLast;
        float pivotAngle;
        GameObject goSkin;

        private void OnTrigEnter (Collider coll) {
            StartCoroutine (IE_Unlock ());
        }

        public void Init () {
            // Each Init adds this handler again, so Hide must run between calls, or IE_Unlock
            // would start once per subscription.
            collAssist.OnTrigEnter += OnTrigEnter;
            level = Game_Controller.instance.Get_Level ();
            //bonus level will have its level number
            //but we need just to determine where to show jail locks, so we round to last jail lock lvl
            if (level % 3 == 0) levelLast = level;
            else levelLast = level + 3 - level % 3;
            levelMiddle = levelLast - 1;
            levelFirst = levelLast - 2;

            // The pivot's current Y angle is saved so IE_Unlock can turn the pivot back to it with
            // the player attached.
            pivotAngle = pivot.localEulerAngles.y;

            gameObject.SetActive (true);
            transform.position = Vector3.zero;
            transform.eulerAngles = Vector3.zero;
            transform.parent = pivot;

            anim.Play ("FinishScene_Init");

            collAssist.Enable_Collider (true);

            transButton.DOScaleY (1, 0.3f).SetEase (Ease.OutBack);

            transJail.gameObject.SetActive (true);
            transJail.DOScaleY (1, 0.3f).SetEase (Ease.OutBack);
            for (int i = 0; i < rigidJails.Length; i++) {
                rigidJails[i].isKinematic = true;
            }

            transButton.Find ("arrow").gameObject.SetActive (true);
            // The bob from the previous Init is killed so only one loop moves the arrow.
            transButton.Find ("arrow").DOKill ();
            transButton.Find ("arrow").DOLocalMoveY (0.1f, 0.3f, false).SetEase (Ease.InOutSine).SetLoops (-1, LoopType.Yoyo);

            transLocks[0].DOScale (0.7f, 0.3f).SetEase (Ease.OutBack);
            transLocks[1].DOScale (0.7f, 0.3f).SetEase (Ease.OutBack);
            transLocks[2].DOScale (0.7f, 0.3f).SetEase (Ease.OutBack);

            // Locks already broken in the group are hidden: the first level shows all three, the
            // middle level shows the last two, and the last level shows only lock 2.
            if (level == levelFirst) {
                transLocks[0].gameObject.SetActive (true);
                transLocks[1].gameObject.SetActive (true);
                transLocks[2].gameObject.SetActive (true);
            } else if (level == levelMiddle) {
                transLocks[0].gameObject.SetActive (false);
                transLocks[1].gameObject.SetActive (true);
                transLocks[2].gameObject.SetActive (true);
            } else if (level == levelLast) {
                transLocks[0].gameObject.SetActive (false);
                transLocks[1].gameObject.SetActive (false);
                transLocks[2].gameObject.SetActive (true);
            }

            if (Skin_Controller.instance.Is_AllNonPricedSkinsUnlocked ()) {
                transJail.gameObject.SetActive (false);
                transLocks[0].gameObject.SetActive (false);
                transLocks[1].gameObject.SetActive (false);
                transLocks[2].gameObject.SetActive (false);
            } else {
                // The count of unlocked non-priced skins is used as the index of the skin to
                // preview. The previous preview is destroyed first, so only one exists at a time.
                int skinOffset = Skin_Controller.instance.Get_NonPricedUnlockedSkinsCount ();
                Skin skin = Skin_Controller.instance.Get_Skin (skinOffset);

                Destroy (goSkin);
                goSkin = GameObject.Instantiate (skin.pref_Ball);
                goSkin.transform.position = pivotSkins.position;
                goSkin.transform.parent = transform;

                goSkin.transform.DOKill ();
                goSkin.transform.DOMoveY (0.07f, 0.5f).SetEase (Ease.OutSine).SetLoops (-1, LoopType.Yoyo).SetDelay (.5f);

            }
        }

        public void Hide () {
            collAssist.OnTrigEnter -= OnTrigEnter;
            gameObject.SetActive (false);
            transform.parent = null;
        }

        IEnumerator IE_Unlock () {
            // Disabling the collider first stops further triggers during the sequence. The level
            // field is not re-read after LevelUp, so the comparisons below still use the level
            // captured in Init.
            collAssist.Enable_Collider (false);
            Audio_Manager.instance.Play (AudioID.Unlock, 0.3f);
            Effect_Controller.instance.DO_TubeGradientFX (3);
            Game_Controller.instance.Lock_Input (true);
            Game_Controller.instance.LevelUp ();

            // With every non-priced skin unlocked there is nothing to free, so the lock and jail
            // animations and the final one-second wait are skipped.
            bool levelEndWithSkinOpen = true;
            if (Skin_Controller.instance.Is_AllNonPricedSkinsUnlocked ()) {
                levelEndWithSkinOpen = false;
            }

            transButton.Find ("Up").DOLocalMoveY (-0.015f, 0.2f, false);
            transButton.Find ("arrow").gameObject.SetActive (false);
            if (levelEndWithSkinOpen) {
                // Parenting the player to pivot lets the pivot rotation carry the player back to
                // the saved angle.
                transPlayer.parent = pivot;
                Transform tLock = null;
                if (level == levelFirst) tLock = transLocks[0];
                else if (level == levelMiddle) tLock = transLocks[1];
                else if (level == levelLast) tLock = transLocks[2];
                pivot.DOLocalRotate (new Vector3 (0, pivotAngle, 0), .3f, RotateMode.Fast).SetEase (Ease.OutCubic);
                yield return new WaitForSeconds (.3f);
                Effect_Controller.instance.DO_FinishFX ();
                // For non-negative levels, Init's rounding makes level equal one of the three
                // group levels, so a lock is chosen here.
                tLock.DOMove (new Vector3 (0, 0.4f, -0.237f), .3f).SetEase (Ease.OutCubic);
                yield return new WaitForSeconds (.3f);
                var breakPS = tLock.Find ("psBreak").GetComponent<ParticleSystem> ();
                var main = breakPS.main;
                main.startColor = Color_Controller.instance.Get_ActiveData().colorsSpike.colorMain;
                breakPS.Play ();
                tLock.Find ("content").gameObject.SetActive (false);
                transPlayer.parent = null;
                transPlayer.position = new Vector3 (0, 0, -0.34f);
                transPlayer.localEulerAngles = Vector3.zero;
                transPlayer.Find ("Coll").gameObject.SetActive (false);
                Transform skin = transPlayer.Find ("Skins");
                skin.GetChild (0).localPosition = new Vector3 (-0.24f, 0, 0.1f);
                skin.GetChild (0).GetChild (0).DOLocalRotate (new Vector3 (-90, 0, -180), .8f, RotateMode.Fast).SetEase (Ease.OutCubic);
                Audio_Manager.instance.Play (AudioID.UnlockSkin, 1);
            }
            if (level == levelLast) {
                // UpdateSkin is detached while the next skin is unlocked, so the player does not
                // switch to that skin, and it is reattached afterwards.
                Skin_Controller.instance.OnSkinUpdate -= Player.instance.UpdateSkin;
                UI_Controller.instance.UnlockNextSkin ();
                Skin_Controller.instance.OnSkinUpdate += Player.instance.UpdateSkin;

                if (levelEndWithSkinOpen) {
                    Game_Controller.instance.prepareForBonusLvl = true;
                    Player.instance.InitDoubleSkin ();
                    goSkin.SetActive (false);

                    // Gravity is reset globally before the jail pieces fall. dir is not
                    // normalized, so pieces farther from the skin pivot get a larger push, scaled
                    // by a random factor between 2000 and 5000.
                    Physics.gravity = new Vector3 (0, -9.8f, 0);
                    for (int i = 0; i < rigidJails.Length; i++) {
                        Vector3 dir = rigidJails[i].transform.position - pivotSkins.position;
                        rigidJails[i].isKinematic = false;
                        rigidJails[i].AddForce (Vector3.up * 300);
                        rigidJails[i].AddForce (dir * UnityEngine.Random.Range (2000f, 5000f));
                        rigidJails[i].AddTorque (Vector3.left * 100);
                    }
                }
            }
            if (levelEndWithSkinOpen) {
                yield return new WaitForSeconds (1);
            }
            Game_Controller.instance.Finish ();

        }
    }
}
