/*
 * One paywall feature line: its headline text and a description.
 */
namespace App.Module.PayWall.Models
{
    public class FeatureModel
    {
        public string text { get; set; }
        public string description { get; set; }
    }
}
