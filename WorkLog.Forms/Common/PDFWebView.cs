using Xamarin.Forms;

namespace WorkLog.Forms.Common
{
    /// <summary>
    /// A web view that shows the PDF file at Uri; each platform's renderer loads it.
    /// </summary>
    public class PDFWebView : WebView
    {
        public bool IsPdf { get; set; }
        public string Uri { get; set; }
    }
}
