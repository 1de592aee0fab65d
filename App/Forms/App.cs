using System;
using App.Module.PayWall.Services;
using App.Services;
using WorkLog.Core.Form.Services;
using WorkLog.Core.Report.Services;
using WorkLog.Forms;
using WorkLog.Forms.Common;
using WorkLog.Forms.Onboarding.Services;
using WorkLog.Forms.Onboarding.Views;
using Xamarin.CommunityToolkit.Initializer;
using Xamarin.Forms;

namespace App.Forms
{
    /// <summary>
    /// The application that a platform head loads: registers the services that the pages take
    /// from DependencyService, then shows onboarding until it is completed, else the main page.
    /// </summary>
    public class App : Application
    {
        /// <summary>
        /// Set by a purchase or a restore.
        /// </summary>
        public static bool Activated { get; set; }

        public static string PayWallId { get; set; } = "hourstracker";

        public App()
        {
            DependencyService.Register<CredentialsService>();
            DependencyService.Register<DialogService>();
            DependencyService.Register<InAppBillingService>();
            DependencyService.Register<XSettingsService>();
            DependencyService.Register<ReportService>();
            DependencyService.Register<AppRateService>();
            DependencyService.Register<OnboardingService>();

            new XCTInitCaller().CallInit();

            AppState.Instance.AppKey = "hourstracker";
            AppState.Instance.AppPlatform = Device.RuntimePlatform;
            // An empty key makes the telemetry client drop every event.
            ApplicationInsightsService.Instance.Setup(Environment.GetEnvironmentVariable("WORKLOG_APPINSIGHTS_KEY") ?? "");

            DependencyService.Get<AppRateService>().Init();

            var completed = DependencyService.Get<OnboardingService>().IsOnboardingCompletedAsync().Result;
            MainPage = completed ? new NavigationPage(new MainPage()) : new OnboardingPage();
        }

        protected override async void OnStart()
        {
            await SubCheck.Validate(1);
        }
    }
}
