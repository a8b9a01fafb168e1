/*
 * Drives one floor platform of the game. Awake caches its tile and platform renderers and the
 * hidden perfect-point markers, Activate brings the floor into play, and Blow breaks it apart with
 * physics. A floor with a button starts locked, with its tile and perfect colliders off, until
 * Unlock springs the tiles and restores those colliders; a floor without a button springs at once.
 * The rotation setters store the offset in angle units so Get_RotationStep can recover the step,
 * and the getters expose the serialized layout to callers.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace DeepJump {
    /***
     * Main gameplay class. Represents it's visuals and logic.
     */
    public class Floor : MonoBehaviour {
        [SerializeField] float height = 0.06f;
        [SerializeField] FloorType floorType;
        [SerializeField] int size;

        [SerializeField, Space (10)] bool hasWall;
        [SerializeField] bool leftSide;

        [SerializeField, Space (10)] bool hasButton;

        float rotOffset;
        bool locked;

        Transform trVisual, trColl, trFX;
        MeshRenderer[] mRendTiles, mRendPlatforms;
        Transform[] trPerfectPoints;
        public Chest chest;

        void Awake () {
            trVisual = transform.Find ("Visual");
            trColl = transform.Find ("Coll");
            trFX = transform.Find ("FX");
            // Tiles and perfect points are parallel arrays: trPerfectPoints[i] is the point under
            // tile i. Every tile needs a point child that carries a SpriteRenderer.
            mRendTiles = new MeshRenderer[trVisual.Find ("tiles").childCount];
            for (int i = 0; i < mRendTiles.Length; i++) {
                mRendTiles[i] = trVisual.Find ("tiles").GetChild (i).GetComponent<MeshRenderer> ();
            }
            mRendPlatforms = new MeshRenderer[trVisual.Find ("platforms").childCount];
            for (int i = 0; i < mRendPlatforms.Length; i++) {
                mRendPlatforms[i] = trVisual.Find ("platforms").GetChild (i).GetComponent<MeshRenderer> ();
            }
            trPerfectPoints = new Transform[mRendTiles.Length];
            for (int i = 0; i < trPerfectPoints.Length; i++) {
                trPerfectPoints[i] = mRendTiles[i].transform.Find ("point");
                trPerfectPoints[i].GetComponent<SpriteRenderer> ().enabled = false;
            }
        }

        public void Activate () {
            for (int i = 0; i < mRendTiles.Length; i++) {
                mRendTiles[i].gameObject.layer = LayerMask.NameToLayer ("Default");
            }
            for (int i = 0; i < mRendPlatforms.Length; i++) {
                mRendPlatforms[i].gameObject.layer = LayerMask.NameToLayer ("Default");
            }

            if (!hasButton) ActivateSpring ();

            // While Game_Controller reports perfect mode, the wall and button are not raised, and
            // the floor is not marked locked.
            if (hasWall && !Game_Controller.instance.InPerfect ()) {
                trVisual.Find ("Wall").gameObject.SetActive (true);
                trVisual.Find ("Wall").DOScale (1, .3f).SetEase (Ease.OutBack).SetDelay (0.1f);
                trColl.Find ("collWall").GetComponent<Collider> ().enabled = true;
            }
            if (hasButton && !Game_Controller.instance.InPerfect ()) {
                locked = true;
                trVisual.Find ("button").gameObject.SetActive (true);
                trVisual.Find ("button").DOScaleY (1.25f, 0.3f).SetEase (Ease.OutBack).SetDelay (0.1f);
                trVisual.Find ("lock").gameObject.SetActive (true);
                trVisual.Find ("lock").Find ("content").DOScale (1, 0.3f).SetEase (Ease.OutBack).SetDelay (0.1f);
                trColl.Find ("collButton").GetComponent<Collider> ().enabled = true;
                // Landing goes only through the button collider here; collTile and collPerfect
                // stay off until Unlock turns them back on.
                trColl.Find ("collTile").GetComponent<Collider> ().enabled = false;
                trColl.Find ("collPerfect").GetComponent<Collider> ().enabled = false;

                Transform trArrow = trVisual.Find ("button").Find ("arrow");
                trArrow.DOLocalMoveY (0.1f, .3f, false).SetEase (Ease.InOutSine).SetLoops (-1, LoopType.Yoyo);
            }
        }

        public void Set_RotationOffset (int _step) {
            // Example: step 2 stores 2 * angleUnit and turns the floor by minus that amount around
            // local Y; Get_RotationStep divides it back to 2.
            rotOffset = _step * Game_Controller.angleUnit;
            transform.localEulerAngles = Vector3.zero;
            transform.localEulerAngles -= new Vector3 (0, rotOffset, 0);
        }
        /// <summary>
        /// Works like Set_RotationOffset but sets world angles, so a parent's rotation is ignored.
        /// </summary>
        public void Set_RotationOffsetWorld (int _step) {
            rotOffset = _step * Game_Controller.angleUnit;
            transform.eulerAngles = Vector3.zero;
            transform.eulerAngles -= new Vector3 (0, rotOffset, 0);
        }

        public void Set_PlatformColor (ColorData _colorData) {
            for (int i = 0; i < mRendPlatforms.Length; i++) {
                // Every platform gets the chest floor material from Color_Controller.
                mRendPlatforms[i].material = Color_Controller.instance.Get_MatFLoorChest ();
            }
        }

        public void Reset_Rotation () {
            transform.DORotate (Vector3.zero, 0.3f, RotateMode.Fast).SetEase (Ease.OutCubic).SetDelay (0.2f);
        }

        public void Blow () {
            // Disabling the whole collision root means nothing can touch the floor once it breaks.
            trColl.gameObject.SetActive (false);

            for (int i = 0; i < mRendPlatforms.Length; i++) {
                Vector3 posCenter = mRendPlatforms[i].transform.GetChild (0).position;
                // Each platform is pushed along the direction from its pivot to its first child.
                // The direction is normalized, so the push is 150 whatever the distance, plus 200
                // upward.
                Vector3 dir = posCenter - mRendPlatforms[i].transform.position;
                Rigidbody rb = mRendPlatforms[i].GetComponent<Rigidbody> ();
                rb.isKinematic = false;
                rb.AddForce (dir.normalized * 150);
                rb.AddForce (Vector3.up * 200);
            }
            for (int i = 0; i < mRendTiles.Length; i++) {
                mRendTiles[i].gameObject.SetActive (false);
            }
            if (hasWall) trVisual.Find ("Wall").gameObject.SetActive (false);
            if (hasButton) {
                trVisual.Find ("button").gameObject.SetActive (false);
                trVisual.Find ("lock").gameObject.SetActive (false);
            }
        }

        public void Unlock () {
            locked = false;
            ActivateSpring ();
            trColl.Find ("collTile").GetComponent<Collider> ().enabled = true;
            trColl.Find ("collPerfect").GetComponent<Collider> ().enabled = true;
            Game_Controller.instance.Hide_ActiveObjects ();
        }

        public bool Has_Button () {
            return hasButton;
        }
        public bool Has_Wall () {
            return hasWall;
        }
        public bool Is_LeftSideWall () {
            return leftSide;
        }
        public bool IsLocked () {
            return locked;
        }
        public float Get_Height () {
            return height;
        }
        public int Get_Size () {
            return size;
        }
        public FloorType Get_Type () {
            return floorType;
        }

        public int Get_RotationStep () {
            // Divides the stored offset back into angle units and truncates the result to an int.
            return (int) (rotOffset / Game_Controller.angleUnit);
        }

        public Vector3 Get_LockerPos () {
            // Floors without a button return Vector3.zero, which callers cannot tell apart from a
            // lock that really sits at the origin.
            if (hasButton) return trVisual.Find ("lock").position;
            return Vector3.zero;
        }

        public List<Vector3> Get_Points () {
            // Points from GizmoPoint are rewritten one by one from local space to world space
            // using this floor's transform.
            List<Vector3> points = GetComponent<GizmoPoint> ().Get_Points ();
            for (int i = 0; i < points.Count; i++) {
                points[i] = transform.TransformPoint (points[i]);
            }
            return points;
        }

        public void ActivateSpring () {
            for (int i = 0; i < mRendTiles.Length; i++) {
                // Each tile swaps its Inactive child for Active. After 0.15 s, tileUp springs to
                // local Z -0.0345 with an elastic ease, while its point pulses for 50 yoyo loops.
                mRendTiles[i].transform.Find ("Inactive").gameObject.SetActive (false);
                Transform trAct = mRendTiles[i].transform.Find ("Active");
                Transform tileUp = trAct.Find ("tileUp");
                trAct.gameObject.SetActive (true);
                tileUp.DOLocalMoveZ (-0.0345f, .5f).SetEase (Ease.OutElastic, 3).SetDelay (0.15f);
                tileUp.Find ("point").DOScale (0.02f, .3f).SetEase (Ease.OutCubic).SetLoops (50, LoopType.Yoyo);
            }
        }
    }
}
