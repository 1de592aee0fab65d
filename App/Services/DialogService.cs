/*
 * Application-wide wrappers over the Acr.UserDialogs singleton, with the same members and behavior
 * as the support module's ProgressService. Nothing is stored between calls. The RunWithIndicator
 * overloads keep ShowLoading and HideLoading paired through a finally block, and the Func overload
 * starts the work on the thread pool and hands the resulting task to the Task<T> overload.
 */
using Acr.UserDialogs;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace App.Services
{
	public class DialogService
    {
        public async Task<string> ActionSheet(string title, string[] buttons)
        {
            // "Cancel" is the cancel label, and there is no destructive button.
            return await UserDialogs.Instance.ActionSheetAsync(title, "Cancel", null, null, buttons);
        }

        public async Task<string> Prompt(string message, string text)
        {
            var promptConfig = new PromptConfig
            {
                Message = message,
                Text = text,
            };

            var result = await UserDialogs.Instance.PromptAsync(promptConfig);
            // Cancelling yields an empty string, the same result as confirming an empty entry.
            if (result.Ok)
            {
                return result.Text;
            }
            return "";
        }

        public async Task Confirm(Action retry)
        {
            var value = await UserDialogs.Instance.ConfirmAsync("Are you sure?", "Alert", "Yes", "No");
            if (value)
            {
                // Only Yes runs the callback; a null callback is ignored.
                retry?.Invoke();
            }
        }
        public async Task<bool> Confirm(string message = "Are you sure?")
        {
            return await UserDialogs.Instance.ConfirmAsync(message, "Alert", "Yes", "No");
        }
        public async Task<bool> Confirm(string title, string message, string okText, string cancelText)
        {
            // Message comes before title in the UserDialogs call, hence the swapped order.
            return await UserDialogs.Instance.ConfirmAsync(message, title, okText, cancelText);
        }

        public async Task NoConnectionAlert(Action retry)
        {
            // Retry reruns the caller's action; Cancel does nothing.
            var confirmed = await Acr.UserDialogs.UserDialogs.Instance.ConfirmAsync("No internet connection. Please retry.", "Alert", "Retry", "Cancel", null);
            if (confirmed)
            {
                retry?.Invoke();
            }
        }

        public Task ShowAlertAsync(string title, string message, string buttonLabel)
        {
            return UserDialogs.Instance.AlertAsync(message, title, buttonLabel);
        }

        public void Toast(string text)
        {
            UserDialogs.Instance.Toast(text);
        }

        /// <summary>
        /// Shows a loading overlay while the given task runs. The task has usually started before
        /// this call. If it throws, the overlay is hidden and the exception passes on.
        /// </summary>
        public async Task<T> RunWithIndicator<T>(string text, Task<T> action)
        {
            var dialog = UserDialogs.Instance;
            dialog.ShowLoading(text);
            try
            {
                return await action;
            }
            finally
            {
                dialog.HideLoading();
            }
        }

        public async Task<T> RunWithIndicator<T>(string text, Func<T> action)
        {
            // Running the delegate through Task.Run keeps blocking work off the UI thread while
            // the overlay shows; an exception it throws comes back through the awaited task.
            return await RunWithIndicator<T>(text, Task.Run(() =>
            {
                return action.Invoke();
            }));
        }

        /// <summary>
        /// Same as the generic version without a result; an exception also hides the overlay.
        /// </summary>
        public async Task RunWithIndicator(string text, Task action)
        {
            var dialog = UserDialogs.Instance;
            dialog.ShowLoading(text);
            try
            {
                await action;
            }
            finally
            {
                dialog.HideLoading();
            }
        }

        /// <summary>
        /// Shows an alert with the given text.
        /// </summary>
        public Task Info(string text)
        {
            return UserDialogs.Instance.AlertAsync(text, null, null);
        }
	}

}
