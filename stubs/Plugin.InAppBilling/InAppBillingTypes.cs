// Billing stand-in (assembly Plugin.InAppBilling): the product, purchase and error types, written
// from this project's callers (InAppBillingService, PayWallUtils, PayWallVM, AppActivator).
using System;

namespace Plugin.InAppBilling
{
    public enum ItemType
    {
        InAppPurchase,
        Subscription
    }

    /// <summary>
    /// Unknown comes first, so a purchase whose state is not set is not a paid one.
    /// </summary>
    public enum PurchaseState
    {
        Unknown,
        Purchased
    }

    public enum PurchaseError
    {
        AlreadyOwned
    }

    public class InAppBillingProduct
    {
        public string ProductId { get; set; }

        public string LocalizedPrice { get; set; }
    }

    public class InAppBillingPurchase
    {
        public string ProductId { get; set; }

        public PurchaseState State { get; set; }

        public bool? IsAcknowledged { get; set; }

        public string PurchaseToken { get; set; }
    }

    public class InAppBillingPurchaseException : Exception
    {
        public InAppBillingPurchaseException(PurchaseError error)
            : base("Purchase failed: " + error)
        {
            PurchaseError = error;
        }

        public PurchaseError PurchaseError { get; }
    }
}
