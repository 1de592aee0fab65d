/*
 * Handles purchases and activation status, pairing billing calls with analytics events.
 * IsActivated accepts a package name containing paid and otherwise reads the premium folder.
 * Restore and Activate log an event and then delegate to InAppBillingService. Activate also sets
 * App.Forms.App.Activated and logs either a successful or a failed purchase.
 */
using App.Forms;
using App.Module.PayWall.Services;
using App.Tools;
using Plugin.InAppBilling;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace App.Module.PayWall.Tools
{
    public class AppActivator
    {
        public static bool IsActivated()
        {
            if (AppInfo.PackageName.Contains("paid"))
                return true;
            var billing = DependencyService.Get<InAppBillingService>();
            // When no service is registered, the app counts as not activated.
            return billing != null && billing.IsActivated();
        }

        public static async Task<bool> Restore()
        {
            AppAnalytics.Restore();
            return await DependencyService.Get<InAppBillingService>().Restore();
        }

        public static async Task<bool> Activate(string key, ItemType type)
        {
            // Any item type other than Subscription is logged as a product purchase.
            var purchaseType = type == ItemType.Subscription
                ? PurchaseType.Subscription
                : PurchaseType.Product;

            AppAnalytics.BuyClick();
            if (!await DependencyService.Get<InAppBillingService>().BuyProduct(key, type))
            {
                AppAnalytics.TrackPurchaseWithError(purchaseType, "Billing.BuyProduct - Failed");
                return false;
            }

            App.Forms.App.Activated = true;
            // Success is logged without a product name.
            AppAnalytics.TrackPurchase(purchaseType);
            return true;
        }
    }
}
