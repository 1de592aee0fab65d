using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using App.Module.PayWall.Services;
using Plugin.InAppBilling;
using Plugin.StoreReview;
using WorkLog.Forms.Form.ViewModels;
using WorkLog.Forms.Onboarding.Services;
using WorkLog.Forms.WeekSelector.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Headless;

namespace WorkLog.Tests
{
    /// <summary>
    /// Does the phone's part for a test, as the host does: a fresh HOME with Documents, the
    /// platform stand-in, App.Forms.App started. The paywall and support servers point at a closed
    /// loopback port unless a test sets them. Also finds views in what shows.
    /// </summary>
    public sealed class AppDriver : IDisposable
    {
        public const string ClosedServer = "http://127.0.0.1:9";

        public TestHome Home { get; } = new TestHome();

        public App.Forms.App App { get; private set; }

        public AppDriver(bool onboarded = true)
        {
            Environment.SetEnvironmentVariable("WORKLOG_PAYWALL_SERVER", ClosedServer);
            Environment.SetEnvironmentVariable("WORKLOG_SUPPORT_SERVER", ClosedServer + "/");
            Environment.SetEnvironmentVariable("WORKLOG_CAMERA_PICTURE", null);
            global::App.Forms.App.Activated = false;
            CrossInAppBilling.Current.Reset();
            CrossStoreReview.Current.RequestCount = 0;
            Browser.OpenedUris.Clear();
            Share.Requests.Clear();
            FormVM.ForceRefresh = false;
            WeekSelectorVM.ForceRefresh = false;
            // The paywall and its store prices are cached for the process's lifetime.
            typeof(PayWallUtils).GetField("_payWall", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            typeof(PayWallUtils).GetField("_foundProducts", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new List<InAppBillingProduct>());
            // A real app is created once a process; here each test's app gets new services for its HOME.
            // The platform's system resources stay.
            var services = (System.Collections.IDictionary)typeof(DependencyService).GetField("DependencyImplementations", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            foreach (var service in services.Keys.Cast<Type>().Where(t => t != typeof(Xamarin.Forms.Internals.ISystemResourcesProvider)).ToList())
            {
                services.Remove(service);
            }
            HeadlessPlatform.Init();
            HeadlessPlatform.Clear();
            HeadlessPlatform.Answer = null;
            if (onboarded)
            {
                new OnboardingService().CompleteOnboardingAsync().Wait();
            }
        }

        /// <summary>Creates the app and starts it as a platform would.</summary>
        public App.Forms.App Start()
        {
            App = new App.Forms.App();
            HeadlessPlatform.Start(App);
            return App;
        }

        /// <summary>The page on screen: the top modal, else the main page, through navigation and tabs.</summary>
        public Page Top
        {
            get
            {
                var page = App.MainPage.Navigation.ModalStack.LastOrDefault() ?? App.MainPage;
                while (page is IPageContainer<Page> container && container.CurrentPage != null)
                {
                    page = container.CurrentPage;
                }
                return page;
            }
        }

        /// <summary>The first element of type T in root's tree that matches.</summary>
        public static T Find<T>(Element root, Func<T, bool> match = null) where T : Element
        {
            return All(root, match).First();
        }

        public static IEnumerable<T> All<T>(Element root, Func<T, bool> match = null) where T : Element
        {
            return new[] { root }.Concat(root.Descendants()).OfType<T>().Where(e => match == null || match(e));
        }

        /// <summary>Taps the button with that text in root's tree.</summary>
        public static void Tap(Element root, string text)
        {
            Find<Button>(root, b => b.Text == text).SendClicked();
        }

        /// <summary>Answers every dialog from the given texts in turn; a null answers Cancel.</summary>
        public static void Answers(params string[] answers)
        {
            var queue = new Queue<string>(answers);
            HeadlessPlatform.Answer = dialog => queue.Count > 0 ? queue.Dequeue() : null;
        }

        public void Dispose()
        {
            HeadlessPlatform.Answer = null;
            Home.Dispose();
        }
    }
}
