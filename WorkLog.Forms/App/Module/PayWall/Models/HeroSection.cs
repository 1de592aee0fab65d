/*
 * Top part of a paywall with logo and text; features start as an empty list.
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
}
