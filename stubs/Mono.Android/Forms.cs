// Stand-in for Xamarin.Forms' Android platform: only what the Android part calls.
using System;
using Android.Content;

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public class ExportRendererAttribute : HandlerAttribute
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
        public WebViewRenderer(Context context)
        {
            Context = context;
        }

        protected Context Context { get; }
        public global::Android.Webkit.WebView Control { get; private set; }
        public WebView Element { get; private set; }

        protected virtual void OnElementChanged(ElementChangedEventArgs<WebView> e)
        {
        }
    }
}
