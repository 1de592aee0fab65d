/*
 * Page with a web view that shows either HTML read from an embedded resource or a URL. The title
 * is passed to the constructor, and the close handler pops the page off the navigation stack.
 */
using System.IO;
using App.Tools;
using Xamarin.Forms;

namespace App.Module.UI.Base.Views
{
    public partial class HtmlViewPage : ContentPage
    {
        void OnCloseClicked(object sender, System.EventArgs e)
        {
            Navigation.PopAsync();
        }

        public HtmlViewPage(string title)
        {
            InitializeComponent();
            Title = title;
        }

        public void LoadFromEmbedded(string resourceName)
        {
            var source = new HtmlWebViewSource();
            // The whole resource is read as text into an HtmlWebViewSource, and the stream and
            // reader are closed before the source is assigned.
            using (var stream = ResourceUtils.GetResource(resourceName))
            {
                using (var reader = new StreamReader(stream))
                {
                    string text = reader.ReadToEnd();
                    source.Html = text;
                }
            }
            webView.Source = source;
        }

        public void LoadUrl(string url)
        {
            // The string is implicitly converted to a UrlWebViewSource.
            webView.Source = url; 
        }
    }
}
