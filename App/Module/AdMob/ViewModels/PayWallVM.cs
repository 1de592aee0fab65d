/*
 * Drives a paywall screen: it turns a downloaded PayWallModel into the plan list and the button
 * and offer text a view binds to, and it runs the buy, restore and legal-link actions. The
 * constructor keeps the plans that have an entry for the current platform and fills their
 * "{price}" placeholders with the store price. Invalidate then derives the button state from the
 * plan flagged selected, and it runs again after a plan is chosen and around a purchase. A
 * successful buy or restore closes the modal and then raises Activated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using App.Forms;
using App.Module.PayWall.Models;
using App.Module.PayWall.Services;
using App.Module.PayWall.Tools;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace App.Module.AdMob.ViewModels
{
    public class PayWallVM : BaseViewModel
    {
        PayWallModel _model;
        public ICommand SelectPlanCommand { get; set; }
        public ICommand BuyCommand { get; set; }
        public ICommand RestoreCommand { get; set; }

        public ICommand PrivacyPolicyCommand { get; set; }
        public ICommand TermsOfUseCommand { get; set; }
        public ICommand LoadCommand { get; set; }

        public HeroSection Hero { get; set; }
        public List<ProductModel> Products { get; set; }
        public ButtonModel Checkbox { get; set; }
        public ButtonModel Button { get; set; }

        public event EventHandler Activated;

        public PayWallVM(PayWallModel payWall)
        {
            _model = payWall;
            var products = new List<ProductModel>();
            foreach (var product in payWall.products)
            {
                var platformProduct = PayWallUtils.GetPlatformProduct(product);
                // Plans with no entry for this platform are dropped, so Products can be shorter
                // than payWall.products.
                if (platformProduct == null) continue;
                var offer = platformProduct.offers.FirstOrDefault(offer => offer.type == "button");
                if (offer != null)
                {
                    // The text is rewritten on the model objects themselves. Example: "Buy for
                    // {price}" with defaultPrice "$4.99" becomes "Buy for $4.99".
                    offer.text = offer.text.Replace("{price}", platformProduct.defaultPrice);
                }

                if (product.button != null)
                {
                    product.button.text = product.button.text.Replace("{price}", platformProduct.defaultPrice);
                }
                // If defaultPrice is still null because the store lookup found nothing, Replace
                // removes "{price}", so the plan shows its price text without an amount.
                product.price = platformProduct.price.Replace("{price}", platformProduct.defaultPrice);
                product.originalPrice = platformProduct.originalPrice;
                products.Add(product);
            }
            Hero = payWall.hero;
            Products = products;
            Checkbox = payWall.checkbox;
            Button = payWall.button;
            BuyCommand = new Command(async obj => await OnBuy(obj));
            RestoreCommand = new Command(async obj => await Restore(obj));
            SelectPlanCommand = new Command(async obj => await OnSelectPlan(obj));
            PrivacyPolicyCommand = new Command(async obj => await OnPrivacyPolicy(obj));
            TermsOfUseCommand = new Command(async obj => await OnTermsOfUsePolicy(obj));
            // Uses the plan already marked selected in the data; if none is, the text properties
            // stay unset until a plan is chosen.
            Invalidate();
        }

        public string ButtonText { get; set; }
        public string OfferText { get; set; }
        public bool Trial { get; set; }
        /// <summary>
        /// Rebuilds the button state from the selected plan. ButtonText ends as the last of these
        /// that applies: the paywall button text, the plan's non-empty button text, the platform
        /// offer of type "button", and "Loading ..." while IsLoading. Example: "Continue", a plan
        /// button "Start" and a button offer "Try free" give "Try free". ButtonText is notified on
        /// every run; OfferText and Trial are notified only when their value changes.
        /// </summary>
        void Invalidate()
        {
            var product = Products.FirstOrDefault(i => i.selected);
            if (product == null) return;
            Button = _model.button;
            if (product.button != null && !string.IsNullOrEmpty(product.button.text))
            {
                Button = product.button;
            }
            ButtonText = _model.button.text;
            if (product.button != null && !string.IsNullOrEmpty(product.button.text))
            {
                ButtonText = product.button.text;
            }
            var platformProduct = PayWallUtils.GetPlatformProduct(product);
            if (platformProduct != null)
            {
                var offer = platformProduct.offers.FirstOrDefault(offer => offer.type == "button");
                if (offer != null)
                {
                    ButtonText = offer.text;
                }
            }
            
            if (IsLoading)
            {
                ButtonText = "Loading ...";
            }
            OnPropertyChanged("ButtonText");
            var offerText = GetOfferText(product);
            if (OfferText != offerText)
            {
                OfferText = offerText;
                OnPropertyChanged("OfferText");
            }
            if (Trial != product.trial)
            {
                Trial = product.trial;
                OnPropertyChanged("Trial");
            }
        }

        /// <summary>
        /// Takes the first offer of any type, not only "button"; a missing platform entry or an
        /// empty offer list gives an empty string.
        /// </summary>
        string GetOfferText(ProductModel product)
        {
            var platformProduct = PayWallUtils.GetPlatformProduct(product);
            if (platformProduct == null)
                return "";
            var offer = platformProduct.offers.FirstOrDefault();
            if(offer == null)
                return "";
            return offer.text;
        }

        async Task OnPrivacyPolicy(object obj)
        {
            await Browser.OpenAsync("https://legal.example/privacy-policy");
        }

        async Task OnTermsOfUsePolicy(object obj)
        {
            await Browser.OpenAsync("https://legal.example/terms-of-use");
        }

        async Task Restore(object obj)
        {
            bool isActivated = await AppActivator.Restore();
            if (!isActivated)
                return;

            await Activate();
        }

        public bool IsLoading { get; set; }
        async Task OnBuy(object obj)
        {
            if (AppActivator.IsActivated())
            {
                await DialogService.Info("Your account is already activated.");
                return;
            }
            Tools.AppAnalytics.BuyClick("");
            var product = Products.FirstOrDefault(i => i.selected);
            if (product == null)
                return;

            var platformProduct = PayWallUtils.GetPlatformProduct(product);
            if (platformProduct == null)
                return;
            var key = platformProduct.sku;
            // Only type "sub" is bought as a subscription; any other value, null included, is
            // bought as a one-time purchase.
            var type = platformProduct.type == "sub" ? Plugin.InAppBilling.ItemType.Subscription : Plugin.InAppBilling.ItemType.InAppPurchase;
            // Set and applied before the await so the button reads "Loading ..." during the store
            // flow, and undone after it so the plan's text returns.
            IsLoading = true;
            Invalidate();
            var isActivated = await AppActivator.Activate(key, type);
            IsLoading = false;
            Invalidate();
            if (!isActivated)
                return;

            await Activate();
        }

        /// <summary>
        /// The dialog is awaited before the modal is popped, and Activated is raised last, so
        /// handlers run after the paywall has closed.
        /// </summary>
        async Task Activate()
        {
            await DialogService.Info("Your account has been activated.");
            await Navigation.PopModalAsync();
            Activated?.Invoke(this, EventArgs.Empty);
        }

        async Task OnSelectPlan(object obj)
        {
            // A null or non-product parameter, as Switch_Toggled sends when no plan matches, is
            // ignored.
            if (!(obj is ProductModel selectedProduct))
                return;

            // All plans are cleared and notified first, so only the chosen one stays selected and
            // every bound item refreshes.
            foreach(var product in Products)
            {
                product.selected = false;
                product.OnPropertyChanged("selected");
            }

            selectedProduct.selected = true;
            selectedProduct.OnPropertyChanged("selected");
            Invalidate();
        }
    }

}
