// Replacement for the Rg.Plugins.Popup package, written from this project's callers
// (SupportPopupPage, SupportModule, SupportVM): popups are pushed and popped as Xamarin.Forms modals.
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Extensions
{
    public static class NavigationExtensions
    {
        public static Task PushPopupAsync(this INavigation navigation, PopupPage page)
        {
            return navigation.PushModalAsync(page);
        }

        public static Task PopPopupAsync(this INavigation navigation)
        {
            return navigation.PopModalAsync();
        }
    }
}
