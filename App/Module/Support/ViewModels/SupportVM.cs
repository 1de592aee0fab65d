/*
 * Backs the support form: holds the ticket being written and sends it when OnSendCommand fires.
 * The constructor fills the ticket from the identity and user details, the form edits Model, and
 * OnSend validates it, sends it through SupportService on a background thread under a loading
 * overlay, then closes the popup and raises Sent on success. Navigation must be set, as
 * SupportPopupPage does, before a successful send.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using App.Module.Support.Models;
using App.Module.Support.Services;
using App.Module.Support.Views;
using App.Tools;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace App.Module.Support.ViewModels
{
	public class SupportVM 
    {
        public INavigation Navigation { get; set; }

        public string WindowTitle { get; set; } = "Support Form";

        public TicketModel Model { get; set; }

        public ICommand OnSendCommand { get; }

        public string ButtonText { get; set; } = "Send Message";

        public bool SuccessAlert { get; set; } = true;

        protected ProgressService DialogService;

        public SupportVM(SupportIdentity identity, string name, string email)
        {
            DialogService = new ProgressService();

            Model = new TicketModel
            {
                app = new AppModel
                {
                    key = identity.AppKey,
                    platform = identity.Platform,
                },
                user = new CustomerModel
                {
                    name = name,
                    email = email,
                },
                
                message = "",
                archived = false,
                createdAt = DateTime.UtcNow.Ticks,
                priority = "normal"
            };
            OnSendCommand = new Command(async () => await OnSend());
        }
        
        public event EventHandler Sent;

        async Task OnSend()
        {
            // All three fields must be non-empty; whitespace-only text still passes this check.
            if (string.IsNullOrEmpty(Model.message) || string.IsNullOrEmpty(Model.user.email) || string.IsNullOrEmpty(Model.user.name))
            {
                await DialogService.Info("Please fill out all required fields.");
                return;
            }

            var supportService = new SupportService();

            // Prefixes the title into the message for the send only; Model.message gets back what
            // was typed, so a second attempt after a failure is prefixed once.
            var message = Model.message;
            if (!string.IsNullOrEmpty(WindowTitle))
            {
                // With the default title and "App crashes" typed, the server receives "Support
                // Form:App crashes".
                Model.message = WindowTitle + ":" + message;
            }

            bool result = await DialogService.RunWithIndicator("", () => { return supportService.Send(Model); });
            Model.message = message;
            if (result)
            {
                // The popup closes before the success alert and before Sent fires; on failure it
                // stays open with the typed text intact so the user can try again.
                await Navigation.PopPopupAsync();

                if (SuccessAlert)
                {
                    await DialogService.Info("Message has been sent.");
                }

                Sent?.Invoke(this, EventArgs.Empty);
            }
            else
            {
                await DialogService.Info("Something went wrong. Please contact technical support.");
            }
        }
    }
}
