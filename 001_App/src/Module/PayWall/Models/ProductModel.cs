using System.Collections.Generic;
using App.Tools;
using Plugin.InAppBilling;
using Xamarin.Forms;

namespace App.Module.PayWall.Models
{
    /// <summary>
    /// One per platform inside a product. price may contain "{price}", which is replaced by
    /// defaultPrice, the localized store price set in PayWallUtils.Init.
    /// </summary>
    public class PlatformProduct
    {
        public string sku { get; set; }
        public string platform { get; set; }
        public string type { get; set; }
        public string price { get; set; }
        public string originalPrice { get; set; }

        public string defaultPrice { get; set; }
        public ButtonModel button { get; set; }
        /// <summary>
        /// The type field selects an offer; converters and the view model look up the first match.
        /// </summary>
        public List<OfferModel> offers { get; set; } = new List<OfferModel>();
    }

    public class OfferModel
    {
        public string text { get; set; }
        public string description { get; set; }
        public string type { get; set; }
        public string color { get; set; }
        public string background { get; set; }
    }
}
