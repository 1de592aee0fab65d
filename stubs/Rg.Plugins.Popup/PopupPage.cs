// Replacement for the Rg.Plugins.Popup package, written from this project's callers
// (SupportPopupPage, SupportModule, SupportVM): a popup is a Xamarin.Forms modal page.
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
    }
}
