/*
 * Store-side details of a product for one platform. sku is the store id that PayWallUtils queries,
 * platform holds ios or droid, and PayWallUtils overwrites defaultPrice with the store's localized
 * price. offers holds labels whose text and colors come from OfferModel.
 */
using System.Collections.Generic;

namespace App.Module.PayWall.Models
{
    public class PlatformProduct
    {
        public string sku { get; set; }
        public string platform { get; set; }
        public string type { get; set; }
        public string price { get; set; }
        public string originalPrice { get; set; }
        public string defaultPrice { get; set; }
        public ButtonModel button { get; set; }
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
