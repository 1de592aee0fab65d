/*
 * Loads a paywall definition as JSON from remote storage and fills in store prices for the
 * products on the running platform. Init caches the downloaded PayWallModel in a static field and
 * reuses it unless force is set. It then asks InAppBillingService about each product's platform
 * sku and copies the localized price into that PlatformProduct's defaultPrice. GetPlatformProduct
 * picks a product's entry for iOS or for droid. The store reply is cached statically too, so
 * prices are fetched once per process once that reply holds items.
 */
using App.Module.PayWall.Models;
using Newtonsoft.Json;
using Plugin.InAppBilling;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace App.Module.PayWall.Services
{
    public class PayWallUtils
    {
        /// <summary>
        /// One shared WebClient serves every download.
        /// </summary>
        private static WebClient _webClient = new WebClient();

        private static PayWallModel _payWall;
        private static List<InAppBillingProduct> _foundProducts = new List<InAppBillingProduct>();

        public static PayWallModel GetOne(string id)
        {
            // The file name is the paywall id followed by .json.
            var url = $"https://storage.example/paywalls/{id}.json";

            try
            {
                return JsonConvert.DeserializeObject<PayWallModel>(
                    _webClient.DownloadString(url));
            }
            catch (Exception ex)
            {
                // Any download or parse failure is reported as a crash event, and the method
                // returns null.
                App.Tools.AppAnalytics.TrackCrash(ex);
            }

            return null;
        }

        public static async Task<PayWallModel> Init(string id, bool force = false)
        {
            if (force || _payWall == null)
            {
                _payWall = GetOne(id);
            }

            // Null means the load failed. The cache stays null, so the next call downloads again.
            if (_payWall == null)
                return null;

            if (_payWall.products.Count == 0)
                return _payWall;

            var products = new List<PlatformProduct>();
            foreach (var prod in _payWall.products)
            {
                // Products without an entry for this platform, or with an empty sku, are left out
                // of the store query.
                var platProd = GetPlatformProduct(prod);
                if (platProd != null && !string.IsNullOrEmpty(platProd.sku))
                {
                    products.Add(platProd);
                }
            }

            if (products.Count == 0)
                return _payWall;

            var b = DependencyService.Get<InAppBillingService>();
            string[] items = products.Select(p => p.sku).ToArray();

            #region Get Products
            // The store is queried only while this cache is empty, so an empty reply means the
            // next Init asks again. After a non-empty reply, a forced reload keeps each
            // defaultPrice as it came in the JSON.
            if (_foundProducts.Count==0)
            { 
                _foundProducts = await b.GetProductInfoList(items);
                foreach (var prod in _foundProducts)
                {
                    var webPlat = products.FirstOrDefault(platP => platP.sku == prod.ProductId);
                    if (webPlat != null)
                    {
                        // webPlat is the PlatformProduct object inside _payWall, so the price
                        // lands on the cached model that is returned.
                        webPlat.defaultPrice = prod.LocalizedPrice;
                    }
                }
            }
            #endregion

            return _payWall;
        }

        public static PlatformProduct GetPlatformProduct(ProductModel product)
        {
            // Every platform other than iOS maps to droid.
            var myPlat = DeviceInfo.Platform == DevicePlatform.iOS ?
                "ios" : "droid";

            return product.platforms.FirstOrDefault(p => p.platform == myPlat);

        }

    }
}
