/*
 * Grows a spike in from zero height over 0.3s after a 0.1s delay and enables its collider;
 * Set_RotationOffset yaws it by a whole number of angle units.
 */
using UnityEngine;
using DG.Tweening;

namespace DeepJump
{
    public class Spike: MonoBehaviour, IRemovable
    {
        private float rotOffset;

        #region Unity methods

        void Start()
        {
            transform.localScale = new Vector3(1, 0, 1);
            transform.DOScaleY(1, 0.3f)
                .SetDelay(0.1f)
                .SetEase(Ease.OutBack);

            // The collider turns on at 0.3s, before the 0.4s growth ends.
            Invoke("Activate", 0.3f);
        }

        void Activate()
        {
            GetComponent<Collider>().enabled = true;
        }
        #endregion


        public void Set_RotationOffset(int _step)
        {
            rotOffset = _step * Game_Controller.angleUnit;
            transform.localEulerAngles = Vector3.zero;
            transform.localEulerAngles -= new Vector3(0, rotOffset, 0);
        }

        public void Remove()
        {
        }
    }
}
