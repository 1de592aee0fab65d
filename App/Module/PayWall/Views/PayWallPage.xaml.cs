/*
 * Code-behind for the paywall modal: it binds the view model, adjusts the layout for platform and
 * tablet, and maps the close button and the trial switch onto the view model.
 */
using System;

using Xamarin.Forms;
using App.Forms;
using App.Module.AdMob.ViewModels;
using System.Linq;
using App.Tools;
using Xamarin.Essentials;

namespace App.Module.PayWall.Views
{
    public partial class PayWallPage : ContentPage
    {
        PayWallVM _vm;
        public PayWallPage(PayWallVM vm)
        {
            _vm = vm;
            BindingContext = vm;
            InitializeComponent();
            AppAnalytics.ShowOffer();
            if (DeviceInfo.Platform != DevicePlatform.iOS)
            {
                headerView.Margin = new Thickness(0, 10, 0, 0);
            }
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                gridView.ColumnDefinitions[0].Width = 500;
            }
            // Logo and checkbox visibility are computed once here from the view model rather than
            // bound, so later changes to Hero or Checkbox do not show or hide them.
            logoImage.IsVisible = _vm.Hero != null && !string.IsNullOrEmpty(_vm.Hero.logo);
            checkboxControl.IsVisible = _vm.Checkbox != null && !string.IsNullOrEmpty(_vm.Checkbox.text);
        }

        void OnCloseClicked(object sender, EventArgs e)
        {
            AppAnalytics.CloseOffer();
            Navigation.PopModalAsync();
        }

        void Switch_Toggled(object sender, ToggledEventArgs e)
        {
            var selectedFreeTrial = e.Value;
            var currentSelected = _vm.Products.FirstOrDefault(p => p.selected);
            if (currentSelected != null && currentSelected.trial != selectedFreeTrial)
            {

                // Picks the first plan whose trial flag matches the switch; if none matches, null
                // is sent and OnSelectPlan ignores it.
                var productToSelect = _vm.Products.FirstOrDefault(p => p.trial == selectedFreeTrial);
                _vm.SelectPlanCommand.Execute(productToSelect);
            }
        }
    }
}
