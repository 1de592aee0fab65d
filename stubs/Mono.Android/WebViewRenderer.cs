// Stand-in for the Android host's Xamarin.Forms platform (assembly Mono.Android), written from the
// Droid files' calls: ExportRenderer, and a plain WebViewRenderer that makes its Android web view
// when the platform hands it an element.
using System;

namespace Xamarin.Forms
{
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target)
        {
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }
        public TElement NewElement { get; }
    }

    public class WebViewRenderer
    {
        public WebViewRenderer(global::Android.Content.Context context)
        {
            Context = context;
        }

        protected global::Android.Content.Context Context { get; }

        public global::Android.Webkit.WebView Control { get; private set; }

        public WebView Element { get; private set; }

        /// <summary>
        /// Hands the element over, as the platform does, and raises OnElementChanged.
        /// </summary>
        public void SetElement(WebView element)
        {
            var oldElement = Element;
            Element = element;
            OnElementChanged(new ElementChangedEventArgs<WebView>(oldElement, element));
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<WebView> e)
        {
            if (Control == null)
            {
                Control = new global::Android.Webkit.WebView(Context);
            }
        }
    }
}
