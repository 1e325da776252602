// Stand-in for a store billing SDK (not a real store): every purchase answers unpaid unless a test approves purchases.
using System;
using System.Collections.Generic;
using System.Linq;

namespace BillingSdk
{
    public static class BillingStandIn
    {
        public const decimal DefaultPrice = 0.99m;
        public const string DefaultIsoCurrencyCode = "USD";

        private static readonly Dictionary<string, BillingProduct> Products = new Dictionary<string, BillingProduct>();
        private static readonly List<string> OwnedProducts = new List<string>();
        private static int _transactionCounter;

        public static bool ApprovePurchasesForTests { get; set; }
        public static bool IsInitialized { get; private set; }
        public static bool SupportsRestore => true;

        public static void Initialize(IEnumerable<string> productIds)
        {
            foreach (var productId in productIds)
                AddProduct(productId);

            IsInitialized = true;
        }

        public static void SetPriceForTests(string productId, decimal price, string isoCurrencyCode)
        {
            Products[productId] = new BillingProduct(productId, price, isoCurrencyCode);
        }

        public static void QueryProduct(string productId, Action<BillingProduct> onResult)
        {
            if (string.IsNullOrEmpty(productId))
            {
                onResult(null);
                return;
            }

            onResult(AddProduct(productId));
        }

        public static void Purchase(string productId, Action<BillingPurchaseResult> onResult)
        {
            if (!IsInitialized || string.IsNullOrEmpty(productId) || !ApprovePurchasesForTests)
            {
                onResult(new BillingPurchaseResult(productId, false, null));
                return;
            }

            AddProduct(productId);
            if (!OwnedProducts.Contains(productId))
                OwnedProducts.Add(productId);

            _transactionCounter++;
            onResult(new BillingPurchaseResult(productId, true, $"standin-{_transactionCounter}"));
        }

        public static void RestorePurchases(Action<bool, IList<string>> onResult)
        {
            onResult(IsInitialized, OwnedProducts.ToList());
        }

        public static void ResetForTests()
        {
            Products.Clear();
            OwnedProducts.Clear();
            ApprovePurchasesForTests = false;
            IsInitialized = false;
        }

        private static BillingProduct AddProduct(string productId)
        {
            if (!Products.TryGetValue(productId, out var product))
            {
                product = new BillingProduct(productId, DefaultPrice, DefaultIsoCurrencyCode);
                Products.Add(productId, product);
            }

            return product;
        }
    }
}
