// Replacement for the Acr.UserDialogs package, written from this project's callers (DialogService,
// ProgressService, FormView): each dialog is handed on to the current Xamarin.Forms page.
using System;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Acr.UserDialogs
{
    public class UserDialogs
    {
        public static UserDialogs Instance { get; } = new UserDialogs();

        Page _busyPage;

        /// <summary>
        /// The top modal page if one is shown, else the application's main page.
        /// </summary>
        static Page CurrentPage
        {
            get
            {
                var main = Application.Current.MainPage;
                var modals = main.Navigation.ModalStack;
                return modals.Count > 0 ? modals[modals.Count - 1] : main;
            }
        }

        public Task AlertAsync(string message, string title, string okText)
        {
            return CurrentPage.DisplayAlert(title, message, okText ?? "OK");
        }

        /// <summary>
        /// True when okText is chosen. The cancellation token is not used.
        /// </summary>
        public Task<bool> ConfirmAsync(string message, string title, string okText, string cancelText, CancellationToken? cancelToken = null)
        {
            return CurrentPage.DisplayAlert(title, message, okText ?? "OK", cancelText ?? "Cancel");
        }

        /// <summary>
        /// The chosen button's text. The cancellation token is not used.
        /// </summary>
        public Task<string> ActionSheetAsync(string title, string cancel, string destructive, CancellationToken? cancelToken = null, params string[] buttons)
        {
            return CurrentPage.DisplayActionSheet(title, cancel, destructive, buttons);
        }

        /// <summary>
        /// Opens with config.Text filled in; Ok is false when the prompt is cancelled.
        /// </summary>
        public async Task<PromptResult> PromptAsync(PromptConfig config)
        {
            var keyboard = config.InputType == InputType.DecimalNumber ? Keyboard.Numeric : Keyboard.Default;
            var text = await CurrentPage.DisplayPromptAsync(null, config.Message, keyboard: keyboard, initialValue: config.Text);
            return new PromptResult(text != null, text);
        }

        /// <summary>
        /// Writes the text to the console; nothing waits for it.
        /// </summary>
        public void Toast(string text)
        {
            Console.WriteLine(text);
        }

        /// <summary>
        /// Marks the current page busy until HideLoading. The text is not shown.
        /// </summary>
        public void ShowLoading(string text)
        {
            _busyPage = CurrentPage;
            _busyPage.IsBusy = true;
        }

        public void HideLoading()
        {
            if (_busyPage != null)
            {
                _busyPage.IsBusy = false;
                _busyPage = null;
            }
        }
    }

    public enum InputType
    {
        Default,
        DecimalNumber
    }

    public class PromptConfig
    {
        public string Message { get; set; }
        public string Text { get; set; }
        public InputType InputType { get; set; }
    }

    public class PromptResult
    {
        public PromptResult(bool ok, string text)
        {
            Ok = ok;
            Text = text;
        }

        public bool Ok { get; }
        public string Text { get; }
    }
}
