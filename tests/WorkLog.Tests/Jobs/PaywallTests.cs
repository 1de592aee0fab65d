/*
 * Drives the paywall through AppDriver against a stub store: plans and prices, plan and trial
 * switching, purchase and restore, policy links, and the check run at start. Prices and purchases
 * are added to CrossInAppBilling.Current before driver.Start, because the paywall opens on the
 * first start. ApprovePurchases decides whether a buy succeeds. Activation is read from the static
 * App.Activated flag and from the Premium folder under Documents, which gets a folder named after
 * the product. validation.json records when purchases were last checked.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using App.Module.AdMob.ViewModels;
using App.Module.PayWall.Models;
using App.Module.PayWall.Services;
using App.Module.PayWall.Views;
using Newtonsoft.Json;
using Plugin.InAppBilling;
using WorkLog.Forms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Headless;
using Xunit;

namespace WorkLog.Tests.Jobs
{
    public class PaywallTests
    {
        [Fact]
        public void TheFirstVisitOffersThePlansWithStorePricesAndOnlyAnApprovedBuyActivates()
        {
            using (var driver = new AppDriver())
            using (new Servers())
            {
                // Prices must exist before Start, because the paywall opens on the first start.
                AddPrices();
                driver.Start();
                var page = Assert.IsType<PayWallPage>(driver.Top);
                Assert.Contains("$29.99 / year", Texts(page));

                Choose(page, "Monthly");
                // This first attempt is not approved, so the paywall stays open and nothing is
                // activated.
                AppDriver.Tap(page, "Subscribe for $4.99 a month");
                Assert.Same(page, driver.Top);
                Assert.False(global::App.Forms.App.Activated);

                CrossInAppBilling.Current.ApprovePurchases = true;
                AppDriver.Tap(page, "Subscribe for $4.99 a month");
                // An approved buy shows the activation dialog, closes the modal paywall and
                // creates the Premium folder.
                Assert.Equal("Your account has been activated.", HeadlessPlatform.Dialogs.Single().Message);
                Assert.Empty(driver.App.MainPage.Navigation.ModalStack);
                Assert.True(global::App.Forms.App.Activated);
                Assert.True(Directory.Exists(Path.Combine(driver.Home.Documents, "Premium")));
            }
        }

        [Fact]
        public void PlanAndTrialChoicesMoveTheSelectionAndTheButtonAndOfferTexts()
        {
            using (var driver = new AppDriver())
            using (new Servers())
            {
                AddPrices();
                driver.Start();
                var page = (PayWallPage)driver.Top;
                var vm = (PayWallVM)page.BindingContext;
                var trial = AppDriver.Find<Switch>(page);
                var buy = AppDriver.Find<Button>(page, b => b.Command == vm.BuyCommand);
                // The state is summarised as "selected plans: button text / offer text / trial
                // switch", so one string comparison covers all four parts.
                Func<string> shown = () => string.Join(" / ", vm.Products.Where(p => p.selected).Select(p => p.name)) + ": " + buy.Text + " / " + vm.OfferText + " / " + trial.IsToggled;

                // Paywall button, first offer of any type (a badge).
                Assert.Equal("Yearly: Continue / Save 50% / False", shown());
                trial.IsToggled = true;
                // Turning the trial on selects the weekly trial plan and uses the trial wording
                // for both the button and the offer.
                Assert.Equal("Weekly: Start free trial, then $1.99 a week / Start free trial, then $1.99 a week / True", shown());
                // The product's own button; no offers.
                Choose(page, "Monthly");
                // Choosing a plan turns the trial off and clears the offer text, which leaves two
                // spaces between the slashes.
                Assert.Equal("Monthly: Subscribe for $4.99 a month /  / False", shown());
                trial.IsToggled = true;
                // Switching the trial off again returns to the yearly plan and its badge, not to
                // the plan chosen last.
                trial.IsToggled = false;
                Assert.Equal("Yearly: Continue / Save 50% / False", shown());
            }
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void RestoreOnThePaywallActivatesAndClosesItOnlyWhenTheStoreHoldsAPurchase(bool held)
        {
            using (var driver = new AppDriver())
            using (new Servers())
            {
                // When held is true, the store already has a yearly purchase before the first
                // start.
                if (held)
                {
                    AddPurchase();
                }
                driver.Start();

                AppDriver.Tap(driver.Top, "Restore");

                Assert.Equal(held, global::App.Forms.App.Activated);
                Assert.Equal(held, Directory.Exists(Path.Combine(driver.Home.Documents, "Premium", "hourstracker.yearly")));
                // Restore closes the paywall only when it succeeds. Otherwise the paywall stays as
                // the only modal page.
                Assert.Equal(held ? 0 : 1, driver.App.MainPage.Navigation.ModalStack.Count);
            }
        }

        [Fact]
        public void PolicyLinksReachTheBrowserAndTheCloseButtonPopsThePaywall()
        {
            using (var driver = new AppDriver())
            using (new Servers())
            {
                driver.Start();
                var page = driver.Top;

                AppDriver.Tap(page, "Privacy Policy");
                AppDriver.Tap(page, "Terms of Use");
                AppDriver.Tap(page, "X");

                // Both links reach Browser.OpenedUris in the order tapped, and X closes the modal
                // paywall.
                Assert.Equal(new[] { "https://legal.example/privacy-policy", "https://legal.example/terms-of-use" }, Browser.OpenedUris);
                Assert.Empty(driver.App.MainPage.Navigation.ModalStack);
            }
        }

        [Fact]
        public void ThePaywallIsOfferedOnTheFirstVisitOnlyAndOpensWithoutStorePrices()
        {
            using (var driver = new AppDriver())
            using (new Servers())
            {
                driver.Start();
                // The store knows no price: the placeholder goes, the rest stays.
                Assert.Contains(" / month", Texts(Assert.IsType<PayWallPage>(driver.Top)));

                // A second start on the same home no longer shows the paywall.
                driver.Start();
                Assert.Empty(driver.App.MainPage.Navigation.ModalStack);
            }
        }

        [Fact]
        public void SettingsRestoreActivatesWithAPurchaseTheStoreHoldsAndDeactivatesWithout()
        {
            using (var driver = new AppDriver())
            {
                var main = (MainPage)((NavigationPage)driver.Start().MainPage).CurrentPage;
                main.CurrentPage = main.Children[1];
                // This is the Settings tab's toolbar Restore, invoked through
                // IMenuItemController.Activate instead of a tap.
                var restore = (IMenuItemController)main.Children[1].ToolbarItems.Single(t => t.Text == "Restore");
                var premium = Path.Combine(driver.Home.Documents, "Premium");

                AddPurchase();
                restore.Activate();
                Assert.True(global::App.Forms.App.Activated);
                Assert.True(Directory.Exists(Path.Combine(premium, "hourstracker.yearly")));

                // After Reset the store holds nothing, so the same restore deactivates and deletes
                // the whole Premium folder.
                CrossInAppBilling.Current.Reset();
                restore.Activate();
                Assert.False(global::App.Forms.App.Activated);
                Assert.False(Directory.Exists(premium));
            }
        }

        [Fact]
        public void TheFirstStartRecordsTheValidationDateAndAStartAfterADayRestores()
        {
            using (var driver = new AppDriver())
            {
                var validation = Path.Combine(driver.Home.Documents, "validation.json");
                AddPurchase();

                // The first start writes validation.json. A start soon after that leaves the held
                // purchase inactive.
                driver.Start();
                Assert.True(File.Exists(validation));
                driver.Start();
                Assert.False(global::App.Forms.App.Activated);

                // Moving the validation date back one day makes the next start restore from the
                // store and write a new date.
                File.WriteAllText(validation, JsonConvert.SerializeObject(new SubCheckModel { ValidationDate = DateTime.Now.AddDays(-1) }));
                driver.Start();
                Assert.True(global::App.Forms.App.Activated);
                // The rewritten date falls within the last minute.
                Assert.True(JsonConvert.DeserializeObject<SubCheckModel>(File.ReadAllText(validation)).ValidationDate > DateTime.Now.AddMinutes(-1));
            }
        }

        /// <summary>The store's prices for the three plans of stubs/paywalls/hourstracker.json.</summary>
        private static void AddPrices()
        {
            CrossInAppBilling.Current.AddProduct(ItemType.Subscription, "hourstracker.yearly", "$29.99");
            CrossInAppBilling.Current.AddProduct(ItemType.Subscription, "hourstracker.monthly", "$4.99");
            CrossInAppBilling.Current.AddProduct(ItemType.Subscription, "hourstracker.weekly.trial", "$1.99");
        }

        private static void AddPurchase()
        {
            // A purchased yearly subscription that a restore will find.
            CrossInAppBilling.Current.AddPurchase(ItemType.Subscription, new InAppBillingPurchase { ProductId = "hourstracker.yearly", State = PurchaseState.Purchased });
        }

        private static IEnumerable<string> Texts(Page page)
        {
            // Every label on the page, so shown prices can be searched as text.
            return AppDriver.All<Label>(page).Select(l => l.Text);
        }

        /// <summary>Taps the plan's frame.</summary>
        private static void Choose(Page page, string plan)
        {
            // Finds the frame bound to the product with this name and fires its single tap
            // recognizer, as a tap would.
            var frame = AppDriver.Find<Frame>(page, f => ((ProductModel)f.BindingContext).name == plan);
            ((TapGestureRecognizer)frame.GestureRecognizers.Single()).SendTapped(frame);
        }
    }
}
