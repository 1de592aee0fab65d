/*
 * Shows the support form as a popup built on a SupportVM; the task ends once the popup is pushed,
 * not when it closes.
 */
using System;
using System.Threading.Tasks;
using App.Module.Support.Models;
using App.Module.Support.ViewModels;
using App.Module.Support.Views;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;

namespace App.Module.Support
{
    public class SupportModule
    {
        public static async Task  Support(INavigation navigation, SupportIdentity identity, string name, string email, string title = "Support Form", string buttonText = "Send Message")
        {
            var vm = new SupportVM(identity, name, email);
            vm.WindowTitle = title;
            // Null or empty button text keeps the VM default; the title goes in as given, and an
            // empty one skips SupportVM's message prefix.
            vm.ButtonText = (string.IsNullOrEmpty(buttonText)) ? vm.ButtonText : buttonText ;
            
            var view = new SupportPopupPage(vm);
            
            await navigation.PushPopupAsync(view);
        }
    }
}
