// Stand-in for the publisher's Dradevo SDK billing (Welmeza.Billing): there is no store and no payment here, so every
// purchase answers unpaid and nothing is owned. Only a test's own call to SetBought makes a product owned.
using System;
using System.Collections.Generic;

namespace Welmeza.Billing
{
    public class DradevoInAppItem
    {
        readonly string _sku;
        readonly string _paymentKey;

        internal DradevoInAppItem(string sku, string paymentKey)
        {
            _sku = sku;
            _paymentKey = paymentKey;
        }

        public override string ToString()
        {
            return _sku + " (" + _paymentKey + ")";
        }
    }

    public class DradevoInventory
    {
        readonly List<DradevoInAppItem> _items;

        internal DradevoInventory(List<DradevoInAppItem> items)
        {
            _items = items;
        }

        public List<DradevoInAppItem> getInventory()
        {
            return _items;
        }
    }

    public static class DradevoInAppManager
    {
        static string _setupUserKey;
        static readonly Dictionary<string, string> _bought = new Dictionary<string, string>();

        // For tests only: marks a product as bought (or no longer bought). Nothing in the SDK or the game calls it.
        public static void SetBought(string sku, bool bought = true)
        {
            if (bought)
            {
                _bought[sku] = Guid.NewGuid().ToString("N");
            }
            else
            {
                _bought.Remove(sku);
            }
        }

        public static void StartSetup(string userKey, Action<bool, DradevoException> callback)
        {
            LocalUser user = DradevoUser.Instance.LocalUser;
            if (user == null || user.userKey.ToString() != userKey)
            {
                _setupUserKey = null;
                callback(false, new DradevoException(-1, "billing needs the signed-in user"));
                return;
            }
            _setupUserKey = userKey;
            callback(true, null);
        }

        // The owned products among those asked for.
        public static void QueryInventory(List<string> skus, Action<DradevoInventory, DradevoException> callback)
        {
            if (_setupUserKey == null)
            {
                callback(null, new DradevoException(-1, "billing is not set up"));
                return;
            }
            List<DradevoInAppItem> items = new List<DradevoInAppItem>();
            foreach (string sku in skus)
            {
                string paymentKey;
                if (_bought.TryGetValue(sku, out paymentKey))
                {
                    items.Add(new DradevoInAppItem(sku, paymentKey));
                }
            }
            callback(new DradevoInventory(items), null);
        }

        // No payment can be made here: the purchase is not paid.
        public static void BuyItem(string sku, int quantity, string payload, Action<string, DradevoException> callback)
        {
            callback(null, new DradevoException(-1, "payment not completed"));
        }

        public static void RestoreItems(Action<List<string>, DradevoException> callback)
        {
            if (_setupUserKey == null)
            {
                callback(null, new DradevoException(-1, "billing is not set up"));
                return;
            }
            callback(new List<string>(_bought.Values), null);
        }
    }
}
