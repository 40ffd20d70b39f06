/*
 * In-app purchases through the store: product 0 removes the ads; a restore brings that back.
 */
using UnityEngine;

namespace Function
{
    public class PurchaseManager : MonoBehaviour
    {
        private static PurchaseManager _instance;
        public static PurchaseManager Instance { get { return _instance; } }

        /// <summary>
        /// PRODUCT_IDS and PRICES are parallel by index. Only index 0 exists, and any other index
        /// throws IndexOutOfRangeException.
        /// </summary>
        private static readonly string[] PRODUCT_IDS = { "remove_ads" };
        private static readonly string[] PRICES = { "1.99" };

        void Awake()
        {
            _instance = this;
        }

        public void OnPurchaseClicked(int p_index)
        {
            StoreService.Current.Purchase(PRODUCT_IDS[p_index], (p_paid) =>
            {
                if (p_paid)
                {
                    RemoveAds();
                    // The price text goes to the event only after a paid purchase.
                    GameSdksManager.SendPurchaseEvent(PRICES[p_index]);
                }
            });
        }

        public void RestorePurchases()
        {
            StoreService.Current.Restore((p_paid) =>
            {
                // A restore that reports false changes nothing.
                if (p_paid)
                {
                    RemoveAds();
                }
            });
        }

        private void RemoveAds()
        {
            // ironSourceMgr checks this value of 1 to skip banners and interstitials. Saving at
            // once keeps the setting across restarts.
            GameDataManager.Instance.gameData.REMOVE_ADS = 1;
            GameDataManager.Instance.Save();
            View_set.Instance.RefreshAdsShow();
        }
    }
}
