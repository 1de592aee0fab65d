/*
 * Checks the paywall offer converters against a product that Value builds for each row. The
 * converter parameter picks an offer by its type, and a missing type, platform entry or product
 * falls back to empty text, hidden, or the yellow #FFC300. VisElementConverter is checked on its
 * own against raw values. Each converter gets only a value and a parameter; the target type and
 * the culture are null.
 */
using System.Collections.Generic;
using App.Module.PayWall.Converters;
using App.Module.PayWall.Models;
using Xunit;

namespace WorkLog.Tests.Jobs
{
    public class ConverterTests
    {
        /// <summary>
        /// Offer lookup by the type in the parameter, on the platform entry the device reads ("droid"
        /// here): text, description and visibility, each with its fallback.
        /// </summary>
        [Theory]
        [InlineData("droid", "badge", "Save 50%", "Two months free", true)]
        [InlineData("droid", "plain", "", "Only a description", false)]
        [InlineData("droid", "button", "", "", false)]
        [InlineData("droid", "", "", "", false)]
        [InlineData("droid", null, "", "", false)]
        [InlineData("ios", "badge", "", "", false)]
        [InlineData("none", "badge", "", "", false)]
        public void OfferTextDescriptionAndVisibilityFallBackToEmptyAndHidden(string product, string type, string text, string description, bool visible)
        {
            var value = Value(product);

            Assert.Equal(text, new OfferTextConverter().Convert(value, null, type, null));
            Assert.Equal(description, new OfferDescriptionConverter().Convert(value, null, type, null));
            Assert.Equal(visible, new OfferVisibilityConverter().Convert(value, null, type, null));
        }

        /// <summary>
        /// Only "badge" on droid has its own colours (#FFFFFF on #2E7D32). "plain" sets no colours,
        /// so it falls back just as a missing type does.
        /// </summary>
        [Theory]
        [InlineData("droid", "badge", "#FFFFFF", "#2E7D32")]
        [InlineData("droid", "plain", "#FFC300", "#FFC300")]
        [InlineData("droid", "button", "#FFC300", "#FFC300")]
        [InlineData("droid", null, "#FFC300", "#FFC300")]
        [InlineData("ios", "badge", "#FFC300", "#FFC300")]
        [InlineData("none", "badge", "#FFC300", "#FFC300")]
        public void OfferColourAndBackgroundFallBackToTheHighlightYellow(string product, string type, string color, string background)
        {
            var value = Value(product);

            Assert.Equal(color, new OfferColorConverter().Convert(value, null, type, null));
            Assert.Equal(background, new OfferBackgroundConverter().Convert(value, null, type, null));
        }

        [Theory]
        [InlineData("Save 50%", true)]
        [InlineData("", false)]
        [InlineData(null, false)]
        [InlineData(50, false)]
        public void OnlyANonEmptyStringIsVisible(object value, bool visible)
        {
            // The row with 50 shows that a value that isn't null is still hidden unless it is a
            // string.
            Assert.Equal(visible, new VisElementConverter().Convert(value, null, null, null));
        }

        /// <summary>
        /// "droid": a product with a badge offer and a "plain" offer without text or colours on its
        /// droid entry; "ios": a product with only an ios entry; "none": not a product.
        /// </summary>
        private static object Value(string product)
        {
            var badge = new OfferModel { type = "badge", text = "Save 50%", description = "Two months free", color = "#FFFFFF", background = "#2E7D32" };
            // Its text is empty but its description is set, and the "plain" row expects it hidden.
            // Visibility follows the text, not the description.
            var plain = new OfferModel { type = "plain", text = "", description = "Only a description" };
            if (product == "none")
            {
                // This is a bare string rather than a ProductModel, so each converter must take a
                // value of the wrong type and fall back.
                return "Yearly";
            }
            // Both offers sit on one entry named by the product argument. "ios" holds the same
            // offers, yet every converter still falls back for it.
            var platform = new PlatformProduct { platform = product, offers = new List<OfferModel> { badge, plain } };
            return new ProductModel { platforms = new List<PlatformProduct> { platform } };
        }
    }
}
