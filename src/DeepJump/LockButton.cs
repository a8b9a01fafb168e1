/*
 * When any collider enters, unlocks the parent Floor and presses the button. It then lifts the
 * lock's content and, once that ends, plays a break burst tinted with the active spike color.
 */
using DG.Tweening;
using UnityEngine;

namespace DeepJump
{
    public class LockButton : MonoBehaviour
    {
        [SerializeField]
        private Transform trButton;

        [SerializeField]
        private Transform trLock;

        [SerializeField]
        private ParticleSystem psBreak;

        private void OnTriggerEnter(Collider _coll)
        {
            Audio_Manager.instance.Play(6, .3f);

            // Disabling its own collider makes this run only on the first entry.
            GetComponent<Collider>().enabled = false;
            GetComponentInParent<Floor>().Unlock();
            // Needs children named Up and arrow under trButton, content under trLock, and at least
            // two children on trLock.
            trButton.Find("Up").DOLocalMoveY(-0.015f, 0.2f);

            trButton.Find("arrow").gameObject.SetActive(false);
            Vibro_Controller.instance.Vibrate_Medium();

            var main = psBreak.main;
            main.startColor = new ParticleSystem.MinMaxGradient(Color_Controller.instance.Get_ActiveData().colorsSpike.colorMain);

            trLock.Find("content").DOLocalMoveY(0.08f, 0.3f)
                .SetEase(Ease.OutQuart)
                .OnComplete(() =>
                {
                    psBreak.Play();
                    trLock.GetChild(1).gameObject.SetActive(false);
                    Audio_Manager.instance.Play(9, 1f);
                });
        }
    }
}
