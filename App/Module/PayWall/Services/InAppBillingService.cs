/*
 * Wraps the cross-platform billing plugin to list subscription products, read purchases, buy items
 * and restore access, and records the outcome as folders under a Premium directory in the
 * documents folder. Each billing method opens its own store connection and closes it before
 * returning. Restore and BuyProduct turn store results into SystemActivation calls, and
 * IsActivated and IsPlanActivated only test whether those folders exist, so premium status
 * survives restarts without the store.
 */
using Plugin.InAppBilling;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.IO;

namespace App.Module.PayWall.Services
{
    public class InAppBillingService
    {
        /// <summary>
        /// Activation marker: its existence means premium is on, and each subfolder named after a
        /// product id marks that plan.
        /// </summary>
        private string _premiumFolder;

        public InAppBillingService()
        {
            var specialDir = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            _premiumFolder = Path.Combine(specialDir, "Premium");
        }

        /// <summary>
        /// Always queries the ids as subscriptions; if any step throws, the products gathered so
        /// far, possibly none, are returned.
        /// </summary>
        public async Task<List<InAppBillingProduct>> GetProductInfoList(string[] productIds)
        {
            var resuls = new List<InAppBillingProduct>();
            try
            {
                await CrossInAppBilling.Current.ConnectAsync();
                var products = await CrossInAppBilling.Current.GetProductInfoAsync(ItemType.Subscription, productIds);
                foreach (var item in products)
                {
                    resuls.Add(item);
                }
                await CrossInAppBilling.Current.DisconnectAsync();
            }
            catch (Exception ex)
            {
            }
            return resuls;
        }

        public async Task<List<InAppBillingPurchase>> GetPurchases(ItemType[] types)
        {
            var results = new List<InAppBillingPurchase>();
            var connect = false;
            try
            {
                connect = await CrossInAppBilling.Current.ConnectAsync();
            }
            catch (Exception ex)
            {

            }
            // A failed or throwing connect leaves connect false, so the empty list is returned
            // without calling DisconnectAsync.
            if (!connect)
            {
                return results;
            }

            try
            {
                // Each type is queried in turn; if one throws, results from earlier types are kept
                // and the disconnect below still runs.
                foreach (var type in types)
                {
                    var items = await CrossInAppBilling.Current.GetPurchasesAsync(type);
                    if (items != null)
                    {
                        results.AddRange(items);
                    }
                }
            }
            catch
            {
            }
            await CrossInAppBilling.Current.DisconnectAsync();
            return results;
        }

        public async Task<bool> Restore()
        {
            // Only items in the Purchased state count, whether one-time or subscription.
            var result = (await GetPurchases(new[] { ItemType.InAppPurchase, ItemType.Subscription }))
                .Where(p => p != null && p.State == PurchaseState.Purchased)
                .ToList();
            // No plan id is passed, so the whole Premium folder is removed and the app-wide flag
            // cleared.
            if (result.Count == 0)
            {
                SystemActivation(false);
                App.Forms.App.Activated = false;
                return false;
            }
            // The first owned item decides the plan: owning a then b creates Premium/a only.
            var activeSubscription = result.FirstOrDefault();
            var activeSubscriptionId = activeSubscription.ProductId;

            SystemActivation(true, activeSubscriptionId);
            App.Forms.App.Activated = true;
            return true;
        }

        public async Task<bool> BuyProduct(string productId, ItemType productType)
        {
            var activationResult = false;
            InAppBillingPurchase purchase = null;
            try
            {
                var connected = await CrossInAppBilling.Current.ConnectAsync();
                var requestGuid = Guid.NewGuid().ToString();
                if (connected)
                {
                    purchase = await CrossInAppBilling
                        .Current
                        .PurchaseAsync(productId,
                                        productType);
                    // Finalizing runs only when IsAcknowledged is reported as false; a null value
                    // is skipped.
                    if (purchase != null && purchase.State == PurchaseState.Purchased)
                    {
                        if (purchase.IsAcknowledged != null)
                        {
                            if (!purchase.IsAcknowledged.Value)
                            {
                                await CrossInAppBilling.Current.FinalizePurchaseAsync(purchase.PurchaseToken);
                            }
                        }
                    }
                }
            }
            catch (InAppBillingPurchaseException ex)
            {
                // An already-owned item counts as success but creates only the Premium folder,
                // with no plan subfolder.
                if (ex.PurchaseError == PurchaseError.AlreadyOwned)
                {
                    SystemActivation(true);
                    activationResult = true;
                }
            }
            catch
            {

            }
            finally
            {
                // Releases the connection whether the purchase succeeded or failed.
                await CrossInAppBilling.Current.DisconnectAsync();
            }

            // Depends only on the returned purchase, so one that came back Purchased still
            // activates even if finalizing it threw.
            if (purchase != null && purchase.State == PurchaseState.Purchased)
            {
                SystemActivation(true);
                activationResult = true;
            }

            return activationResult;
        }

        /// <summary>
        /// True whenever the Premium folder exists, whatever plan subfolders it holds.
        /// </summary>
        public bool IsActivated()
        {
            var result = Directory.Exists(_premiumFolder);
            return result;
        }

        /// <summary>
        /// Turning on creates missing folders and keeps existing ones; turning off deletes the plan
        /// subfolder and then the whole Premium folder recursively, so every plan is cleared
        /// whatever id is passed.
        /// </summary>
        public void SystemActivation(bool activate, string planId = null)
        {
            if (activate)
            {
                // Activar el premium
                if (!Directory.Exists(_premiumFolder))
                {
                    Directory.CreateDirectory(_premiumFolder);
                }

                if (!string.IsNullOrEmpty(planId))
                {
                    var activePlanDirName = planId;
                    var activePlanDir = Path.Combine(_premiumFolder, activePlanDirName);
                    if (!Directory.Exists(activePlanDir))
                    {
                        Directory.CreateDirectory(activePlanDir);
                    }
                }
            }
            else
            {
                // Desactivar el premium
                if (!string.IsNullOrEmpty(planId))
                {
                    var activePlanDirName = planId;
                    var activePlanDir = Path.Combine(_premiumFolder, activePlanDirName);
                    if (Directory.Exists(activePlanDir))
                    {
                        Directory.Delete(activePlanDir, true);
                    }
                }

                if (Directory.Exists(_premiumFolder))
                {
                    Directory.Delete(_premiumFolder, true);
                }
            }
        }

        /// <summary>
        /// A null or empty id never counts as an active plan.
        /// </summary>
        public bool IsPlanActivated(string planId)
        {
            if (string.IsNullOrEmpty(planId))
            {
                return false;
            }
            var activePlanDirName = planId;
            var activePlanDir = Path.Combine(_premiumFolder, activePlanDirName);
            return Directory.Exists(activePlanDir);
        }
    }
}
