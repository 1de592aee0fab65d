/*
 * Opens a URL in the platform's preferred browser. Any failure, including a null or malformed URL
 * rejected by the Uri constructor, is caught and dropped, so callers get no signal.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace App.Tools
{
    public class BrowserUtils
    {
        public static async Task Open(string url)
        {
            try
            {
                await Browser.OpenAsync(new Uri(url), new BrowserLaunchOptions
                {
                    LaunchMode = BrowserLaunchMode.SystemPreferred,
                    TitleMode = BrowserTitleMode.Default
                });
            }
            catch (Exception ex)
            {
                 
            }
        }
    }
}
