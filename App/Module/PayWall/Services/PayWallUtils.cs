/*
 * Loads a paywall definition over HTTP as JSON, caches it in a static field, and asks the in-app
 * billing service for the localized prices of the plans on the current platform. Init is the entry
 * point. GetPlatformProduct picks a plan's entry for this device and is used by the view model and
 * the converters.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using App.Module.PayWall.Models;
using App.Tools;
using Newtonsoft.Json;
using Plugin.InAppBilling;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace App.Module.PayWall.Services
{
    public class PayWallUtils
    {
        private static WebClient _webClient = new WebClient();

        static PayWallModel _payWall;
        public static PayWallModel GetOne(string id)
        {
            // The paywall server is a setting; the address written here is its default.
            var url = $"{System.Environment.GetEnvironmentVariable("WORKLOG_PAYWALL_SERVER") ?? "https://paywalls.example"}/paywalls/{id}.json";
            try
            {
                // A blocking download on a shared WebClient; any download or parse failure is sent
                // to crash tracking, and null is returned.
                var json = _webClient.DownloadString(url);
                return JsonConvert.DeserializeObject<PayWallModel>(json);
            }
            catch (System.Exception ex)
            {
                AppAnalytics.TrackCrash(ex);
            }
            return null;
        }

        private static List<InAppBillingProduct> _foundProducts = new List<InAppBillingProduct>();
        public static async System.Threading.Tasks.Task<PayWallModel> Init(string id, bool force = false)
        {
            // The cached paywall is reused unless force is set or no load has succeeded yet, so a
            // failed load is tried again on the next call.
            if(force || _payWall == null)
            {
                _payWall = GetOne(id);
            }
            if (_payWall == null)
                return null;
            if (_payWall.products.Count == 0)
                return _payWall;
            var platformProducts = new List<PlatformProduct>();
            foreach (var product in _payWall.products)
            {
                var platformProduct = GetPlatformProduct(product);
                if (platformProduct == null) continue;
                // Entries without a sku are left out of the store lookup.
                if (string.IsNullOrEmpty(platformProduct.sku)) continue;
                platformProducts.Add(platformProduct);
            }

            if (platformProducts.Count == 0) return _payWall;
            var billingService = DependencyService.Get<InAppBillingService>();
            var productIds = platformProducts.Select(p => p.sku).ToArray();
            // The store is queried only while no results are cached; once a query returns
            // products, later calls skip it and leave defaultPrice as it is.
            if (_foundProducts.Count == 0)
            {
                _foundProducts = await billingService.GetProductInfoList(productIds);
                foreach (var product in _foundProducts)
                {
                    var platformProduct = platformProducts.FirstOrDefault(p => p.sku == product.ProductId);
                    if (platformProduct != null)
                    {
                        platformProduct.defaultPrice = product.LocalizedPrice;
                    }
                }
            }

            return _payWall;
        }

        public static PlatformProduct GetPlatformProduct(ProductModel product)
        {
            // Every platform other than iOS is matched as "droid"; the first entry with that
            // platform wins, and null means the plan has no entry here.
            var platform = DeviceInfo.Platform == DevicePlatform.iOS ? "ios" : "droid";
            return product.platforms.FirstOrDefault(p => p.platform == platform);
        }
    }
}
