using System.Collections.Generic;
using UnityEngine;

namespace TELRATO
{
    /// <summary>
    /// In-app purchases: product 1 and product 2 (the full-game package). A product counts as
    /// owned only after the store confirms its purchase; with no store nothing is ever bought.
    /// </summary>
    public class IAPManager : Singleton<IAPManager>
    {
        private const string PRODUCT_1 = "product_1";
        private const string PRODUCT_2 = "product_2";

        private HashSet<string> _ownedProducts = new HashSet<string>();
        private string _product2Price = string.Empty;

        /// <summary>
        /// True once either product has been bought.
        /// </summary>
        public bool HasProduct()
        {
            return _ownedProducts.Contains(PRODUCT_1) || _ownedProducts.Contains(PRODUCT_2);
        }

        public void BuyProduct_1()
        {
            BuyProduct(PRODUCT_1);
        }

        public void BuyProduct_2()
        {
            BuyProduct(PRODUCT_2);
        }

        /// <summary>
        /// Localised price of the package as the store shows it; empty until the store gives one.
        /// </summary>
        public string GetProduct_2_Price()
        {
            return _product2Price;
        }

        /// <summary>
        /// Refreshes the purchase buttons of the lobby screens; after a purchase the purchase popup
        /// shows its notice.
        /// </summary>
        public void CheckIApUI(bool purchased)
        {
            if (ContentsManager.IsExist() == false)
            {
                return;
            }

            ContentsManager contents = TSingleton<ContentsManager>.instance;

            if (purchased && contents._purchaseUI.IsVisible())
            {
                contents._purchaseUI.SetActivePurchaseUI(false);
                contents._purchaseUI.SetActiveNoticeUI(true);
            }

            contents._gunshipInfoUI.CheckPurchaseUI();
            contents._episodeSelectMenuUI.CheckPurchaseUI();
            contents._missionSettingMenuUI.CheckPurchaseUI();
        }

        private void BuyProduct(string productId)
        {
            // No store is connected, so the purchase is not made.
            OnPurchaseResult(productId, false);
        }

        private void OnPurchaseResult(string productId, bool success)
        {
            if (success)
            {
                _ownedProducts.Add(productId);
                CheckIApUI(true);
                return;
            }

            Debug.Log("Purchase failed : " + productId);
            CheckIApUI(false);
        }
    }
}
