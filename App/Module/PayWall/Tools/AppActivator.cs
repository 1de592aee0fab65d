/*
 * Answers whether the app is unlocked, and runs the store restore and purchase through the
 * registered billing service, logging each outcome to analytics. A successful purchase also sets
 * the app-wide Activated flag.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using App.Module.PayWall.Services;
using App.Tools;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace App.Module.PayWall.Tools
{
    public class AppActivator
    {
        public static bool IsActivated()
        {
            var packageName = AppInfo.PackageName;
            if (packageName.Contains("paid"))
            {
                // App activated. it just a paid version.
                return true;
            }
            // Otherwise the billing service decides; if none is registered, the app counts as not
            // activated.
            var billingService = DependencyService.Get<InAppBillingService>();
            if (billingService != null)
            {
                return billingService.IsActivated();
            }
            return false;
        }

        public static async Task<bool> Restore()
        {
            AppAnalytics.Restore();
            var billingService = DependencyService.Get<InAppBillingService>();
            var isActivated = await billingService.Restore();
            if (!isActivated)
            {
                return false;
            }
            return true;
        }

        public static async Task<bool> Activate(string key, Plugin.InAppBilling.ItemType type)
        {
            // Maps the store item type to the analytics purchase type: a subscription stays a
            // subscription, and everything else is logged as in-app.
            var purchaseType = type == Plugin.InAppBilling.ItemType.Subscription ? PurchaseType.subscription : PurchaseType.Inapp;
            AppAnalytics.BuyClick("");
            var BillingService = DependencyService.Get<InAppBillingService>();
            bool isActivated = await BillingService.BuyProduct(key, type);
            if (!isActivated)
            {
                AppAnalytics.TrackPurchaseWithError(purchaseType, $"Billing.BuyProduct - Failed");
                return false;
            }
            Forms.App.Activated = true;
            AppAnalytics.TrackPurchase(purchaseType, "");
            return true;
        }
    }
}
