/*
 * Data shapes for a paywall as read from JSON: a hero block with features, a list of plans, and
 * button-style blocks that hold text plus color and background strings.
 */
using System.Collections.Generic;

namespace App.Module.PayWall.Models
{
    public class HeroSection
    {
        public string logo { get; set; }
        public string text { get; set; }
        public List<FeatureModel> features { get; set; } = new List<FeatureModel>();
    }

    public class FeatureModel
    {
        public string text { get; set; }
        public string description { get; set; }
    }

    public class ButtonModel
    {
        public string text { get; set; }
        public string color { get; set; }
        public string background { get; set; }
    }

    public class PayWallModel
    {
        public string id { get; set; }
        public string parentId { get; set; }
        public string version { get; set; }
        public string text { get; set; }
        public HeroSection hero { get; set; }
        /// <summary>
        /// Starts as an empty list, so code can iterate and count products when the JSON omits the
        /// field.
        /// </summary>
        public List<ProductModel> products { get; set; } = new List<ProductModel>();
        public ButtonModel checkbox { get; set; }
        public ButtonModel button { get; set; }
    }
}
