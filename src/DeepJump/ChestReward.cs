using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace DeepJump
{
    /// <summary>
    /// Popup after a level in which chests were collected: shows one slot per chest, credits
    /// coinsPerChest coins for each, and on OK, or by itself a few seconds later, closes and
    /// hands over to the level-passed screen.
    /// </summary>
    public class ChestReward : MonoBehaviour
    {
        #region SerializedFields
        [SerializeField]
        private Canvas canvasReward;
        [SerializeField]
        private CanvasGroup cgContent;
        [SerializeField]
        private Button btnOK;
        [SerializeField]
        private Text txtCoins;
        [SerializeField]
        private CanvasGroup[] cgChests;
        [SerializeField]
        private int coinsPerChest = 10;
        #endregion

        #region Fields
        private int chestCount;
        private int coins;
        private bool isOpen;
        private int showCount;
        #endregion

        private void Awake()
        {
            btnOK.onClick.AddListener(Close);
            // OK stays disabled until the coins are credited, so closing cannot skip the reward.
            btnOK.enabled = false;
        }

        public void Init(int chests)
        {
            chestCount = chests;
            coins = chests * coinsPerChest;
        }

        public void Show()
        {
            isOpen = true;
            // Each Show gets its own number, so a timed close left over from an earlier popup
            // cannot close this one.
            int session = ++showCount;

            canvasReward.enabled = true;
            btnOK.enabled = false;
            txtCoins.text = "+" + coins.ToString();

            for (int i = 0; i < cgChests.Length; i++)
            {
                cgChests[i].gameObject.SetActive(i < chestCount);
                cgChests[i].alpha = 0;
                cgChests[i].DOFade(1, .15f).SetEase(Ease.Linear).SetDelay(i * .04f);
            }

            cgContent.DOFade(1, .4f).SetEase(Ease.Linear);

            // The coins are credited at 1 s; the popup closes itself at 5 s unless OK was pressed.
            Run.After(1f, GiveReward);
            Run.After(5f, () =>
            {
                if (session == showCount) Close();
            });
        }

        private void GiveReward()
        {
            Game_Controller.instance.AddCoin(coins);
            Game_Controller.instance.SaveCoins();
            Effect_Controller.instance.DO_CoinUI();
            Audio_Manager.instance.Play(10, 1);

            btnOK.enabled = true;
        }

        private void Close()
        {
            // Whichever of OK and the timed close comes second does nothing, so the level-passed
            // screen is asked for once.
            if (!isOpen)
                return;

            isOpen = false;
            btnOK.enabled = false;
            Hide();
            UI_Controller.instance.GameToFinish();
        }

        private void Hide()
        {
            cgContent.DOFade(0, .15f).SetEase(Ease.OutCubic).OnComplete(DoHide);
        }

        private void DoHide()
        {
            for (int i = 0; i < cgChests.Length; i++)
            {
                cgChests[i].alpha = 0;
            }

            canvasReward.enabled = false;
        }
    }
}
