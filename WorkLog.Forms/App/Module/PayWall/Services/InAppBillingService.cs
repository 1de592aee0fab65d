/*
 * Wraps the in-app billing plugin and records premium status on disk: a Premium folder under the
 * documents folder means activated, and a subfolder named after a plan id marks that plan. Each
 * store call connects, does its work and disconnects. Exceptions are mostly swallowed, so callers
 * see empty lists or false rather than errors. Restore queries both item types, rewrites the
 * marker from the result and sets App.Forms.App.Activated. BuyProduct writes the marker after a
 * purchased or already-owned result, and IsActivated and IsPlanActivated only read the folders.
 */
using Plugin.InAppBilling;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace App.Module.PayWall.Services
{
    public class InAppBillingService
    {
        /// <summary>
        /// Path of the marker folder, fixed at construction.
        /// </summary>
        string _premiumFolder;
        public InAppBillingService()
        {
            var docFolder = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            _premiumFolder = Path.Combine(docFolder, "Premium");
        }

        /// <summary>
        /// Asks the store for product details, always as subscriptions. Any failure returns
        /// whatever was gathered before it, usually an empty list.
        /// </summary>
        public async Task<List<InAppBillingProduct>> GetProductInfoList(string[] productIds)
        {
            var resuls = new List<InAppBillingProduct>();

            try
            {
                await CrossInAppBilling.Current.ConnectAsync(true);

                var products = await CrossInAppBilling.Current.GetProductInfoAsync(ItemType.Subscription, productIds);

                foreach (var p in products)
                {
                    resuls.Add(p);
                }

                await CrossInAppBilling.Current.DisconnectAsync();
            }
            catch (Exception)
            {

            }

            return resuls;
        }

        public async Task<List<InAppBillingPurchase>> GetPurchases(ItemType[] types)
        {
            List<InAppBillingPurchase> purchaseResult = new List<InAppBillingPurchase>();
            bool connected = false;
            try
            {
                connected = await CrossInAppBilling.Current.ConnectAsync(true);
            }
            catch (Exception)
            {
            }
            
            // A connection that returns false or throws gives an empty list without calling
            // DisconnectAsync.
            if(!connected)
            {
                return purchaseResult;
            }

            try
            {
                // A failure on one item type keeps the results from earlier types and skips the
                // remaining ones.
                foreach (var t in types)
                {
                    var rez = await CrossInAppBilling.Current.GetPurchasesAsync(t);
                    if (rez != null)
                        purchaseResult.AddRange(rez);
                }
            }
            catch (Exception)
            {
            }

            await CrossInAppBilling.Current.DisconnectAsync();
            return purchaseResult;
        }

        public async Task<bool> Restore()
        {
            // Any purchase of either type counts as active. With no purchases, Premium and all its
            // plan folders are deleted and the flag becomes false. With purchases [A, B], Premium
            // and Premium/A are created and B gets no folder. This path never removes plan folders
            // that already exist.
            var purchases = await GetPurchases(new ItemType[]
            {
                ItemType.InAppPurchase,
                ItemType.Subscription
            });

            if (purchases.Count == 0)
            {
                SystemActivation(false);
                App.Forms.App.Activated = false;
                return false;
            }

            // The list is non-empty here, so FirstOrDefault returns a purchase.
            var firstPurchaseItemId = purchases.FirstOrDefault().ProductId;

            SystemActivation(true, firstPurchaseItemId);
            App.Forms.App.Activated = true;
            return true;
        }

        public async Task<bool> BuyProduct(string productId, ItemType productType)
        {
            // Becomes true for a Purchased or AlreadyOwned outcome. The marker is written without
            // a plan id, so IsPlanActivated stays false for the bought product.
            bool activationResult = false;
            InAppBillingPurchase purchase = null;
            try
            {
                var connected = await CrossInAppBilling.Current.ConnectAsync(true);
                string _key = Guid.NewGuid().ToString();
                if (connected)
                {
                    purchase = await CrossInAppBilling.Current.PurchaseAsync(productId,
                        productType,
                        null,
                        null,
                        null);
                    if (purchase != null && purchase.State == PurchaseState.Purchased)
                    {

                        // FinalizePurchaseAsync runs only when IsAcknowledged is explicitly false;
                        // a null leaves the purchase as it is.
                        if (purchase.IsAcknowledged.HasValue)
                        {
                            if (!purchase.IsAcknowledged.Value)
                            {
                                await CrossInAppBilling.Current.FinalizePurchaseAsync(purchase.PurchaseToken);
                            }
                        }

                    }
                }
            }
            catch (InAppBillingPurchaseException purchaseEx)
            {
                // An item the account already owns counts as activation; other purchase errors
                // leave the result false.
                if (purchaseEx.PurchaseError == PurchaseError.AlreadyOwned)
                {
                    SystemActivation(true);
                    activationResult = true;
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // Runs on every path, including when ConnectAsync returned false or threw.
                await CrossInAppBilling.Current.DisconnectAsync();
            }

            //processes purchase returned from the store.
            if (purchase != null && purchase.State == PurchaseState.Purchased)
            {
                // This check sits outside the try, so a Purchased result still activates even when
                // FinalizePurchaseAsync threw.
                SystemActivation(true);
                activationResult = true;
            }

            return activationResult;
        }

        public bool IsActivated()
        {
            return Directory.Exists(_premiumFolder);
        }

        public void SystemActivation(bool activate, string planId=null)
        {
            // Activation creates Premium and, when a plan id is given, Premium/planId.
            // Deactivation deletes Premium recursively, so every plan folder goes with it whether
            // or not planId is given.
            if (activate)
            {
                if (!Directory.Exists(_premiumFolder))
                {
                    Directory.CreateDirectory(_premiumFolder);
                }

                if (!string.IsNullOrEmpty(planId))
                {
                    var productFolder=Path.Combine(_premiumFolder, planId);
                    if(!Directory.Exists(productFolder))
                        Directory.CreateDirectory(productFolder);
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(planId))
                {
                    var productFolder = Path.Combine(_premiumFolder, planId);
                    if (Directory.Exists(productFolder))
                        Directory.Delete(productFolder, true);
                }
                if (Directory.Exists(_premiumFolder))
                    Directory.Delete(_premiumFolder, true);
            }
        }

        public bool IsPlanActivated(string planId)
        {
            // A null or empty plan id counts as not activated; otherwise only the subfolder's
            // existence is checked.
            if (string.IsNullOrEmpty(planId))
                return false;

            return Directory.Exists(
                Path.Combine(_premiumFolder, planId)
                );
        }
    }
}
