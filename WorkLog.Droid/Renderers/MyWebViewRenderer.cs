/*
 * Android renderer for PDFWebView: when an element attaches, it lets the native web view read
 * local files and loads the element's Uri.
 */
using Android.Webkit;
using WorkLog.Forms.Common;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Android.Content;

[assembly: ExportRenderer(typeof(PDFWebView), typeof(WorkLog.Droid.Renderers.MyWebViewRenderer))]

namespace WorkLog.Droid.Renderers
{
    public class MyWebViewRenderer : WebViewRenderer
    {
        public MyWebViewRenderer(Context context) : base(context)
        {

        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.WebView> e)
        {

            // Runs first because the base call creates the native Control used below.
            base.OnElementChanged(e);
            if (e.NewElement != null)
            {
                PDFWebView fileWebView = e.NewElement as PDFWebView;

                Control.Settings.AllowFileAccess = true;
                Control.Settings.AllowFileAccessFromFileURLs = true;
                // Pages loaded from file URLs may read other files but may not reach other
                // origins.
                Control.Settings.AllowUniversalAccessFromFileURLs = false;
                
                Control.LoadUrl(fileWebView.Uri);
            }
        }
    }

}
