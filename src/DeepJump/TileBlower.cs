/*
 * Breaks a set of tile rigidbodies apart. Start records their local positions and leaves a random
 * subset active. Blow frees the active tiles to physics and pushes and spins them, ScaleDown
 * shrinks them away, and Repose snaps every tile back to kinematic rest. RandomizeColors gives
 * each active tile a random material, and Repose relies on the poses Start stored in
 * initPoseArray.
 */
using UnityEngine;
using DG.Tweening;
using System.Linq;
using System.Collections.Generic;
using Sirenix.OdinInspector;

namespace DeepJump
{
    public class TileBlower : MonoBehaviour
    {
        [SerializeField]
        private float radius = 1f;

        [SerializeField]
        private float radius2 = 0.1f;

        [SerializeField]
        private float explodeForce = 100f;

        [SerializeField]
        private float explodeForce2 = 300;

        [SerializeField]
        private float upForce = 0.5f;

        [SerializeField]
        private float zOffset = 0f;

        [SerializeField]
        private float zOffset2 = -0.4f;
        
        [SerializeField]
        private Rigidbody[] rBodyArray;

        [SerializeField]
        private Material[] matRandom;

        [SerializeField]
        private Vector3[] initPoseArray;

        List<Rigidbody> rBodyList;

        #region Unity methods

        private void Start()
        {
            // The serialized initPoseArray is rebuilt here, so Inspector values are replaced by
            // the poses at Start.
            initPoseArray = new Vector3[rBodyArray.Length];

            for (int j = 0; j < rBodyArray.Length; j++)
            {
                initPoseArray[j] = rBodyArray[j].transform.localPosition;
            }

            rBodyList = new List<Rigidbody>(rBodyArray);

            // Deactivates 200 distinct random bodies, removing each from the list so none is
            // picked twice; rBodyArray needs at least 200 entries.
            for (int i = 0; i < 200; i++)
            {
                int _index = Random.Range(0, rBodyList.Count);
                rBodyList[_index].gameObject.SetActive(false);
                rBodyList.RemoveAt(_index);
            }
        }

        #endregion

        [Button("Repose", ButtonSizes.Small)]
        public void Repose()
        {
            for (int i = 0; i < rBodyArray.Length; i++)
            {
                // The body is made kinematic first so physics stops moving it before its pose is
                // restored; deactivated tiles stay inactive.
                rBodyArray[i].isKinematic = true;
                rBodyArray[i].transform.localPosition = initPoseArray[i];
                rBodyArray[i].transform.localEulerAngles = new Vector3(-180, 0, 0);
                // Undoes ScaleDown, including a shrink still waiting on its delay.
                rBodyArray[i].transform.DOKill();
                rBodyArray[i].transform.localScale = Vector3.one;
            }
        }

        [Button("Blow", ButtonSizes.Small)]
        public void Blow()
        {
            Blow(new Vector3(0, 0, zOffset));
        }

        public void Blow(Vector3 blowOrigin, float forceMultiplier = 1f)
        {
            // v is a fixed world point, used both as a second blast centre and as the reference
            // distance for torque.
            Vector3 v = new Vector3(0, 0, zOffset2);

            for (int i = 0; i < rBodyArray.Length; i++)
            {
                if (!rBodyArray[i].gameObject.activeSelf)
                    continue;

                rBodyArray[i].isKinematic = false;

                // Main blast from blowOrigin with a random ±10% jitter; Unity applies no explosion
                // force to bodies beyond radius.
                rBodyArray[i].AddExplosionForce(explodeForce * forceMultiplier * Random.Range(0.9f, 1.1f), blowOrigin, radius, upForce);

                rBodyArray[i].AddExplosionForce(explodeForce2 * Random.Range(0.5f, 1.5f), v, radius2, upForce);
                float dist = Vector3.Distance(rBodyArray[i].transform.position, v);
                // Torque falls with squared distance: at 0.5 units rForce is 800 and at 2 units it
                // is 50, and each axis is scaled by a random 0–1.
                float rForce = (1 / Mathf.Pow(dist, 2)) * 200;
                rBodyArray[i].AddTorque(rForce * Random.value, rForce * Random.value, rForce * Random.value);
            }
        }

        public void ScaleDown()
        {
            for (int i = 0; i < rBodyArray.Length; i++)
            {
                if (!rBodyArray[i].gameObject.activeSelf)
                    continue;

                rBodyArray[i].transform.DOScale(0, 1)
                    .SetEase(Ease.OutCubic)
                    .SetDelay(1f);
            }
        }

        public void RandomizeColors()
        {
            for (int i = 0; i < rBodyArray.Length; i++)
            {
                if (!rBodyArray[i].gameObject.activeSelf)
                    continue;

                rBodyArray[i].GetComponent<Renderer>().material = matRandom[Random.Range(0, matRandom.Length)];
            }
        }
    }
}
