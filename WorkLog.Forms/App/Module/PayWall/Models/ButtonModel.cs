/*
 * Text and colors for a paywall button, read from JSON keys.
 */
namespace App.Module.PayWall.Models
{
    public class ButtonModel
    {
        public string text { get; set; }
        public string color { get; set; }
        public string background { get; set; }
    }
}
