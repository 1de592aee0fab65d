/*
 * Backs the settings screen: the constructor fills ItemList with section headers and menu rows,
 * and the page passes each tapped row to SelectMenuItemCommand. SelectMenuItem dispatches on the
 * row's Name, either pushing the customize page or opening the support form through the Navigation
 * the page assigns. RestoreCommand resolves the billing service from DependencyService and asks it
 * to restore purchases.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;

using Xamarin.Essentials;
using Xamarin.Forms;

using App.Module.PayWall.Services;
using App.Module.AdMob.ViewModels;
using App.Module.PayWall.Views;
using App.Module.PayWall.Tools;
using App.Module.Support;
using App.Module.Support.Models;

using WorkLog.Core.Form.Models;
using WorkLog.Core.Form.Services;
using WorkLog.Core.Form.Settings;
using App.Forms;
using WorkLog.Forms.Common;
using WorkLog.Forms.Customize.Views;
using WorkLog.Forms.Share.ViewModels;

namespace WorkLog.Forms.Settings.ViewModels
{
    public class SettingsVM: BaseViewModel
    {
        public event EventHandler Refresh;

        public ICommand RestoreCommand { get; }
        public ICommand SelectMenuItemCommand { get; }

        /// <summary>
        /// Rows are told apart by Type: "listview_section" entries are headers, "listview_menuitem"
        /// entries are tappable, and Name is the key SelectMenuItem matches on.
        /// </summary>
        public List<XElementModel> ItemList { get; } = new List<XElementModel>();

        public SettingsVM()
        {
            Title = "Settings";

            RestoreCommand = new Command(Restore);
            // The lambda wraps the async handler so that Command, which takes a plain action, can
            // run it.
            SelectMenuItemCommand = new Command(
                async (param) => await SelectMenuItem(param)
                );

            // List order sets the order rows appear in, so each header is added just before the
            // rows it groups.
            ItemList.Add(new XElementModel() { Text = "Customization", Type = "listview_section", Name = "section" });

            ItemList.Add(new XElementModel() { Text = "Customize Report", Type = "listview_menuitem", Icon = "document.png", Name = "customize_report" });


            ItemList.Add(new XElementModel() { Text = "Support", Type = "listview_section", Name = "section" });

            ItemList.Add(new XElementModel() { Text = "Open a Ticket", Type = "listview_menuitem", Icon = "support.png", Name = "account_support" });
        }

        private async Task SelectMenuItem(object param)
        {
            // Anything that is not an XElementModel, including null, ends the method with no
            // action.
            var menu = param as XElementModel;
            if (menu == null)
                return;

            if (menu.Name == "customize_report")
            {
                // A new CustomizePage is created on every tap, and Navigation must already be set
                // by the owning page for the push to work.
                var view = new CustomizePage();
                await this.Navigation.PushAsync(view);
                return;
            }

            if (menu.Name == "account_support")
            {
                Support();
                return;
            }

            if (menu.Name == "account_upgrade")
            {
                return;
            }

            if (menu.Name == "account_terms_of_use")
            {
                return;
            }

            if (menu.Name == "account_privacy_policy")
            {
                return;
            }

            if (menu.Name == "cloud_logout")
            {
                return;
            }

            if (menu.Name == "cloud_delete_account")
            {
                return;
            }
        }

        private async Task OnTerms()
        {
        }
        private async Task OnPolicy()
        {
        }

        private async void Restore()
        {
            // The billing service is resolved on every call rather than kept in a field.
            var service = DependencyService.Get<InAppBillingService>();
            await service.Restore();
        }        

        private void Support()
        {
            // The support request is tagged with the app key and platform taken from the AppState
            // singleton.
            var identity = new SupportIdentity()
            {
                AppKey = AppState.Instance.AppKey,
                Platform = AppState.Instance.AppPlatform
            };
            SupportModule.Support(Navigation, identity, "", "", "Support Form", "Send Message");            
        }        
    }
}
