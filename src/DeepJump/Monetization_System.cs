using UnityEngine;
using Services;

namespace DeepJump
{
    /// <summary>
    /// Handler signature for Monetization_System's rewarded video events.
    /// </summary>
    public delegate void RewardDel();

    /// <summary>
    /// Ads, the no-ads purchase and the leaderboard, through the services stand-in. The no-ads
    /// product, once granted, is kept under "Monetization.noAds" (1 owned) and stops
    /// interstitials.
    /// </summary>
    public class Monetization_System : MonoBehaviour
    {
        #region VARIABLES
        public static Monetization_System instance;

        private const string PRODUCT_NO_ADS = "deepjump.noads";

        public event RewardDel OnReward;
        public event RewardDel OnRewardFail;
        #endregion

        #region UNITY FUNCTIONS
        void Awake()
        {
            instance = this;
        }
        #endregion

        #region PUBLIC FUNCTIONS
        /// <summary>
        /// OnReward follows a video watched to the end, OnRewardFail one that could not be shown.
        /// </summary>
        public void Show_RewardVideo()
        {
            RewardedVideo.Show(watched =>
            {
                if (watched)
                {
                    if (OnReward != null) OnReward();
                }
                else
                {
                    if (OnRewardFail != null) OnRewardFail();
                }
            });
        }

        /// <summary>
        /// Shows an interstitial unless no-ads is owned.
        /// </summary>
        public void Check_Inter(bool _force)
        {
            if (Is_NoAds()) return;

            Interstitials.Show();
        }

        public void Report_Score(int _score)
        {
            Leaderboard.ReportScore(_score);
        }

        public void Show_LeaderBoard()
        {
            Leaderboard.Show();
        }

        public void Purchase()
        {
            Store.Purchase(PRODUCT_NO_ADS, paid =>
            {
                if (paid) Grant_NoAds();
            });
        }

        public void Restore()
        {
            Store.Restore(products =>
            {
                for (int i = 0; i < products.Length; i++)
                {
                    if (products[i] == PRODUCT_NO_ADS) Grant_NoAds();
                }
            });
        }

        #endregion

        #region PRIVATE FUNCTIONS
        private bool Is_NoAds()
        {
            return PlayerPrefs.GetInt("Monetization.noAds") == 1;
        }

        private void Grant_NoAds()
        {
            PlayerPrefs.SetInt("Monetization.noAds", 1);
        }
        #endregion
    }
}
