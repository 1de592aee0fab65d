// Device stand-in (assembly Xamarin.Essentials), written from this project's callers
// (BrowserUtils, PayWallVM): the browser prints "Browser: <url>" and records what it opened.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Browser
    {
        /// <summary>
        /// Every URI opened, oldest first, as text; a test may read or clear it.
        /// </summary>
        public static List<string> OpenedUris { get; } = new List<string>();

        public static Task OpenAsync(string uri)
        {
            return OpenAsync(new Uri(uri), new BrowserLaunchOptions());
        }

        public static Task OpenAsync(Uri uri, BrowserLaunchOptions options)
        {
            OpenedUris.Add(uri.ToString());
            Console.WriteLine("Browser: " + uri);
            return Task.CompletedTask;
        }
    }

    public class BrowserLaunchOptions
    {
        public BrowserLaunchMode LaunchMode { get; set; }

        public BrowserTitleMode TitleMode { get; set; }
    }

    public enum BrowserLaunchMode
    {
        SystemPreferred
    }

    public enum BrowserTitleMode
    {
        Default
    }
}
