/*
 * Hosts the settings list by creating a SettingsVM, giving it this page's Navigation so it can
 * push pages, and binding it as the page's context. Row taps are forwarded to the view model's
 * command, and UpdateUI runs on appearing and whenever the view model raises Refresh.
 */
using Xamarin.Essentials;  
using Xamarin.Forms;   
using Xamarin.Forms.Xaml;
using WorkLog.Core.Form.Settings;
using WorkLog.Forms.Settings.ViewModels;

namespace WorkLog.Forms.Settings.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsPage : ContentPage
    {
        SettingsVM _vm = null;

        public SettingsPage()
        {
            InitializeComponent();

            App.Tools.AppAnalytics.PageView(this);

            this._vm = new SettingsVM()
            {
                Navigation = this.Navigation
            };

            this._vm.Refresh += (ss, ee) =>
            {
                this.UpdateUI();
            };
            this.BindingContext = this._vm;
        }

        void OnItemSelected(object sender, SelectedItemChangedEventArgs args)        {
            var item = args.SelectedItem as XElementModel;
            // Clearing the selection lets the same row be tapped again; it raises ItemSelected
            // once more with a null item, which the null check below drops.
            this.listView.SelectedItem = null;

            if (item == null)
                return;

            _vm.SelectMenuItemCommand.Execute(item);
        }

        void UpdateUI()
        {
            var isActivated = App.Module.PayWall.Tools.AppActivator.IsActivated();
        }

        protected override void OnAppearing()
        {
            UpdateUI();

            base.OnAppearing(); 
        }
    }
}
