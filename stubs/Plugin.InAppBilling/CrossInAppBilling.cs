// Billing stand-in (assembly Plugin.InAppBilling), written from this project's callers
// (InAppBillingService). It answers unpaid: the store connects but knows no products and no
// purchases, and a purchase is not made (PurchaseAsync returns null), unless a test's own call
// adds products, purchases or approval. Everything is in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Plugin.InAppBilling
{
    public static class CrossInAppBilling
    {
        public static InAppBillingImplementation Current { get; } = new InAppBillingImplementation();
    }

    public class InAppBillingImplementation
    {
        private readonly List<(ItemType Type, InAppBillingProduct Product)> _products = new List<(ItemType, InAppBillingProduct)>();
        private readonly List<(ItemType Type, InAppBillingPurchase Purchase)> _purchases = new List<(ItemType, InAppBillingPurchase)>();

        /// <summary>
        /// Test only: while true, PurchaseAsync makes the purchase; false (the default) means the
        /// user did not pay.
        /// </summary>
        public bool ApprovePurchases { get; set; }

        /// <summary>
        /// Test only: the store offers this product.
        /// </summary>
        public void AddProduct(ItemType itemType, string productId, string localizedPrice)
        {
            _products.Add((itemType, new InAppBillingProduct { ProductId = productId, LocalizedPrice = localizedPrice }));
        }

        /// <summary>
        /// Test only: the store holds this purchase.
        /// </summary>
        public void AddPurchase(ItemType itemType, InAppBillingPurchase purchase)
        {
            _purchases.Add((itemType, purchase));
        }

        /// <summary>
        /// Test only: no products, no purchases, no approval.
        /// </summary>
        public void Reset()
        {
            _products.Clear();
            _purchases.Clear();
            ApprovePurchases = false;
        }

        public Task<bool> ConnectAsync()
        {
            return Task.FromResult(true);
        }

        public Task DisconnectAsync()
        {
            return Task.CompletedTask;
        }

        public Task<IEnumerable<InAppBillingProduct>> GetProductInfoAsync(ItemType itemType, params string[] productIds)
        {
            var products = _products
                .Where(p => p.Type == itemType && productIds.Contains(p.Product.ProductId))
                .Select(p => p.Product)
                .ToList();
            return Task.FromResult<IEnumerable<InAppBillingProduct>>(products);
        }

        public Task<IEnumerable<InAppBillingPurchase>> GetPurchasesAsync(ItemType itemType)
        {
            var purchases = _purchases.Where(p => p.Type == itemType).Select(p => p.Purchase).ToList();
            return Task.FromResult<IEnumerable<InAppBillingPurchase>>(purchases);
        }

        /// <summary>
        /// Null (not paid) unless ApprovePurchases is set, when the purchase is recorded
        /// unacknowledged with a new token.
        /// </summary>
        public Task<InAppBillingPurchase> PurchaseAsync(string productId, ItemType itemType)
        {
            if (!ApprovePurchases)
            {
                return Task.FromResult<InAppBillingPurchase>(null);
            }
            var purchase = new InAppBillingPurchase
            {
                ProductId = productId,
                State = PurchaseState.Purchased,
                IsAcknowledged = false,
                PurchaseToken = Guid.NewGuid().ToString()
            };
            _purchases.Add((itemType, purchase));
            return Task.FromResult(purchase);
        }

        /// <summary>
        /// Marks the purchases with these tokens acknowledged.
        /// </summary>
        public Task FinalizePurchaseAsync(params string[] purchaseTokens)
        {
            foreach (var (_, purchase) in _purchases.Where(p => purchaseTokens.Contains(p.Purchase.PurchaseToken)))
            {
                purchase.IsAcknowledged = true;
            }
            return Task.CompletedTask;
        }
    }
}
