// Stand-in for the Android host (assembly Mono.Android), written from the Droid files' calls:
// a plain Context, a web view that records the URL it loads, and resource ids that stay as built.
namespace Android.Content
{
    public class Context
    {
    }
}

namespace Android.Webkit
{
    public class WebView
    {
        public WebView(Android.Content.Context context)
        {
        }

        public WebSettings Settings { get; } = new WebSettings();

        /// <summary>
        /// The URL last handed to LoadUrl.
        /// </summary>
        public string Url { get; private set; }

        public void LoadUrl(string url)
        {
            Url = url;
        }
    }

    public class WebSettings
    {
        public bool AllowFileAccess { get; set; }
        public bool AllowFileAccessFromFileURLs { get; set; }
        public bool AllowUniversalAccessFromFileURLs { get; set; }
    }
}

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        /// <summary>
        /// Does nothing: there is no app resource table here, so the generated ids stay as built.
        /// </summary>
        public static void UpdateIdValues()
        {
        }
    }
}
