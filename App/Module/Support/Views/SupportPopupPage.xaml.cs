/*
 * Popup page for the support form: it hands its Navigation to the SupportVM, which closes the
 * popup after a successful send, and binds the form to that VM.
 */
using System;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using App.Module.Support.ViewModels;

namespace App.Module.Support.Views
{
    public partial class SupportPopupPage : PopupPage
    {
        public SupportPopupPage(SupportVM vm)
        {
            InitializeComponent();

            vm.Navigation = Navigation;
            BindingContext = vm;
        }

        async void OnClose(object sender, System.EventArgs e)
        {
            await Navigation.PopPopupAsync();
        }
    }
}
