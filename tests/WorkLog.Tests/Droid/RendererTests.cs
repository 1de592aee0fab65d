/*
 * Checks that the assembly registers MyWebViewRenderer as the renderer for PDFWebView through a
 * single ExportRenderer attribute. It also checks that rendering a PDF element turns on file
 * access, including access from file URLs, keeps universal access from file URLs off, and loads
 * the element's Uri.
 */
using System.Linq;
using Android.Content;
using WorkLog.Droid.Renderers;
using WorkLog.Forms.Common;
using Xamarin.Forms;
using Xunit;

namespace WorkLog.Tests.Droid
{
    public class RendererTests
    {
        [Fact]
        public void RendererLoadsPdfFileWithFileAccessOnAndUniversalAccessOff()
        {
            var export = typeof(MyWebViewRenderer).Assembly.GetCustomAttributesData().Single(a => a.AttributeType == typeof(ExportRendererAttribute));
            Assert.Equal(new object[] { typeof(PDFWebView), typeof(MyWebViewRenderer) }, export.ConstructorArguments.Select(a => a.Value));

            var renderer = new MyWebViewRenderer(new Context());
            renderer.SetElement(new PDFWebView { IsPdf = true, Uri = "file:///tmp/Week.pdf" });

            Assert.True(renderer.Control.Settings.AllowFileAccess);
            Assert.True(renderer.Control.Settings.AllowFileAccessFromFileURLs);
            Assert.False(renderer.Control.Settings.AllowUniversalAccessFromFileURLs);
            Assert.Equal("file:///tmp/Week.pdf", renderer.Control.Url);
        }
    }
}
