using System.Collections.Generic;
using UnityEngine;
using Welmeza;
using Welmeza.Billing;

namespace TELRATO
{
    /// <summary>
    /// In-app purchases through the publisher's billing: product 1 and product 2 (the full-game
    /// package). A product counts as owned only when the store reports it bought, either from the
    /// inventory read once billing is set up for the signed-in user, or from a completed purchase.
    /// </summary>
    public class IAPManager : Singleton<IAPManager>
    {
        private const string PRODUCT_1 = "product_1";
        private const string PRODUCT_2 = "product_2";

        private HashSet<string> _ownedProducts = new HashSet<string>();
        private string _product2Price = string.Empty;

        // Billing is set up for one signed-in user; a failed setup is not retried for that user.
        private long _setupUserKey = 0;
        private bool _setup = false;
        private bool _setupRequested = false;

        private void Update()
        {
            LocalUser localUser = DradevoUser.Instance.LocalUser;
            if (localUser == null)
            {
                return;
            }

            if (_setupRequested == false || _setupUserKey != localUser.userKey)
            {
                Setup(null);
            }
        }

        /// <summary>
        /// True once either product is owned.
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

        /// <summary>
        /// Sets billing up for the signed-in user, then reads which products are owned.
        /// </summary>
        private void Setup(System.Action<bool> result)
        {
            LocalUser localUser = DradevoUser.Instance.LocalUser;
            if (localUser == null)
            {
                _setup = false;
                if (result != null)
                {
                    result(false);
                }
                return;
            }

            if (_setup && _setupUserKey == localUser.userKey)
            {
                if (result != null)
                {
                    result(true);
                }
                return;
            }

            _setupRequested = true;
            _setupUserKey = localUser.userKey;
            _setup = false;
            _ownedProducts.Clear();

            DradevoInAppManager.StartSetup(localUser.userKey.ToString(), (bool success, DradevoException exception) =>
            {
                _setup = success && exception == null;
                if (_setup)
                {
                    QueryProduct(PRODUCT_1);
                    QueryProduct(PRODUCT_2);
                }

                if (result != null)
                {
                    result(_setup);
                }
            });
        }

        private void QueryProduct(string productId)
        {
            List<string> skuList = new List<string>();
            skuList.Add(productId);

            DradevoInAppManager.QueryInventory(skuList, (DradevoInventory inventory, DradevoException exception) =>
            {
                if (exception != null || inventory == null)
                {
                    return;
                }

                // Only owned products come back, so any item means this one is owned.
                if (inventory.getInventory().Count > 0 && _ownedProducts.Add(productId))
                {
                    CheckIApUI(false);
                }
            });
        }

        private void BuyProduct(string productId)
        {
            Setup((bool ready) =>
            {
                if (ready == false)
                {
                    OnPurchaseResult(productId, false);
                    return;
                }

                DradevoInAppManager.BuyItem(productId, 0, null, (string paymentKey, DradevoException exception) =>
                {
                    OnPurchaseResult(productId, exception == null && string.IsNullOrEmpty(paymentKey) == false);
                });
            });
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
