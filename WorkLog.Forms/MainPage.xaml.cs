/*
 * Builds the app's root tab page with a work-log tab and a settings tab, and keeps the page title
 * matched to the selected tab. Each time the page appears, it logs the device in to analytics. On
 * the first visit it also registers the device and offers the pay wall as a modal page.
 */
using System;
using System.Threading.Tasks;
using App.Forms;
using App.Module.AdMob.ViewModels;
using App.Module.PayWall.Services;
using App.Module.PayWall.Views;
using App.Services;
using App.Tools;
using WorkLog.Forms.Settings.Views;
using WorkLog.Forms.WorkLog.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WorkLog.Forms
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPage : TabbedPage
    {
        public MainPage()
        {
            this.InitializeComponent();

            // Tabs appear in the order they are added to Children, so this tab comes first.
            Children.Add(new WorkLogPage
            {
                Title = "Hours Report",
                IconImageSource = "forms"
            });

            this.Children.Add(new SettingsPage
            {
                Title = "Settings",
                IconImageSource = "settings"
            });

            // Bar colours are set only on Android, so other platforms keep their default tab bar
            // look.
            if (DeviceInfo.Platform == DevicePlatform.Android)
            {
                this.BarBackgroundColor = Color.FromHex("#484559");
                this.UnselectedTabColor = Color.White;
                this.BarTextColor = Color.White;
            }

            this.CurrentPageChanged += (_, __) => this.Title = this.CurrentPage?.Title ?? string.Empty;
            this.Title = this.CurrentPage?.Title ?? string.Empty;

            DependencyService.Get<AppRateService>().Invalidate();
        }

        protected override void OnAppearing()
        {
            try
            {
                var storage = new DeviceInfoStorage();
                var id = storage.DeviceInfo.Id;

                // Registration and the pay wall offer happen only on a first visit, while Login
                // runs on every appearance.
                if (storage.FirstVisit)
                {
                    AppAnalytics.Register(id);
                    // This call is not awaited, so Login runs while the pay wall is still loading.
                    TryToSubscribe();
                }

                AppAnalytics.Login(id);
            }
            catch (Exception) { }

            // Exceptions from storage or analytics are swallowed, so base.OnAppearing still runs.
            base.OnAppearing();
        }

        private async Task TryToSubscribe()
        {
            var payWallInfo = await PayWallUtils.Init(App.Forms.App.PayWallId, false);
            // A null result from Init means there is no pay wall to show, so nothing is pushed.
            if (payWallInfo == null) return;
            // The view model gets this page's Navigation so it can navigate from the modal page.
            var vm = new PayWallVM(payWallInfo)
            {
                Navigation = this.Navigation
            };
            vm.Activated += (ss, aa) => { };
            await Navigation.PushModalAsync(new PayWallPage(vm));
        }
    }
}
