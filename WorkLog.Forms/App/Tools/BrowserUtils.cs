/*
 * Opens a URL in the platform's preferred browser; a malformed or null URL and any launch error
 * are swallowed, so callers get no signal of failure.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace App.Tools
{
    public class BrowserUtils
    {
        public static async Task Open(string url)
        {
            try
            {
                await Browser.OpenAsync(new Uri(url),
                    new BrowserLaunchOptions
                    {
                        LaunchMode = BrowserLaunchMode.SystemPreferred,
                        TitleMode = BrowserTitleMode.Default
                    });
            }
            catch (Exception)
            {
            }
        }
    }
}
