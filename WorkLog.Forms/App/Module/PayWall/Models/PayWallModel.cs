/*
 * Root of a paywall definition that PayWallUtils deserializes from JSON, with lowercase names
 * matching the keys. products starts empty, so a definition without products still yields a list.
 */
using System.Collections.Generic;

namespace App.Module.PayWall.Models
{
    public class PayWallModel
    {
        public string id { get; set; }
        public string parentId { get; set; }
        public string version { get; set; }
        public string text { get; set; }
        public HeroSection hero { get; set; }
        public ButtonModel checkbox { get; set; }
        public ButtonModel button { get; set; }
        public List<ProductModel> products { get; set; } = new List<ProductModel>();
    }
}
