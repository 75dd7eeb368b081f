// Stand-in for Xamarin.Forms' Android platform: only what the Android part and its start call; the phone's screen is printed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target)
        {
        }
    }

    public static class Forms
    {
        public static void Init(Context activity, Bundle bundle)
        {
            Device.PlatformServices = new PlatformServices();
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
        }

        class SystemResourcesProvider : ISystemResourcesProvider
        {
            /// <summary>
            /// Returns an empty dictionary here, whereas Xamarin.Forms on Android fills it with the
            /// platform's styles.
            /// </summary>
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }

        class PlatformServices : IPlatformServices
        {
            public bool IsInvokeRequired => false;
            /// <summary>
            /// Always Light in this stub; Xamarin.Forms follows the phone's theme setting.
            /// </summary>
            public OSAppTheme RequestedTheme => OSAppTheme.Light;
            public string RuntimePlatform => Device.Android;
            /// <summary>
            /// Runs the action at once on the calling thread, unlike Xamarin.Forms, which posts it
            /// to the Android UI thread.
            /// </summary>
            public void BeginInvokeOnMainThread(Action action) => action();
            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
            /// <summary>
            /// This and the members below throw here, where Xamarin.Forms on Android gives a real
            /// result.
            /// </summary>
            public Ticker CreateTicker() => throw new NotSupportedException();
            public string GetHash(string input) => throw new NotSupportedException();
            public string GetMD5Hash(string input) => throw new NotSupportedException();
            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => throw new NotSupportedException();
            public Color GetNamedColor(string name) => throw new NotSupportedException();
            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();
            public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();
            public void OpenUriAction(Uri uri) => throw new NotSupportedException();
            public void StartTimer(TimeSpan interval, Func<bool> callback) => throw new NotSupportedException();
            public void QuitApplication() => throw new NotSupportedException();
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => throw new NotSupportedException();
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

    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        Application application;

        public Dictionary<Page, WebViewRenderer> Renderers { get; } = new Dictionary<Page, WebViewRenderer>();

        public void LoadApplication(Application application)
        {
            this.application = application;
            application.ModalPushed += (sender, e) => Show(e.Modal);
            application.ModalPopped += (sender, e) => Console.WriteLine("closed " + e.Modal.GetType().Name);
            Show(application.MainPage);
        }

        void Show(Page page)
        {
            Console.WriteLine("show " + page.GetType().Name);
            page.DescendantAdded += (sender, e) => Draw(page, e.Element);
            foreach (var element in page.Descendants().ToList())
                Draw(page, element);
        }

        /// <summary>
        /// Only buttons are printed and only web views get a renderer; Xamarin.Forms renders every
        /// element natively.
        /// </summary>
        void Draw(Page page, Element element)
        {
            if (element is Button button)
                Console.WriteLine("button " + button.Text);
            if (element is WebView view)
            {
                var renderer = (WebViewRenderer)Activator.CreateInstance(Registrar.Registered.GetHandlerType(view.GetType()), this);
                Renderers[page] = renderer;
                renderer.SetElement(view);
            }
        }

        // One typed line is one touch on the page on top: tap TEXT, link URL or swipe.
        public void Touch(string line)
        {
            var page = application.MainPage.Navigation.ModalStack.LastOrDefault() ?? application.MainPage;
            var text = line.Substring(line.IndexOf(' ') + 1);
            if (line.StartsWith("tap "))
                page.Descendants().OfType<Button>().FirstOrDefault(button => button.Text == text)?.SendClicked();
            else if (line.StartsWith("link "))
                Renderers[page].Control.LoadUrl(text);
            else if (line == "swipe")
                foreach (var view in page.Descendants().OfType<View>())
                    foreach (var gesture in view.GestureRecognizers.OfType<SwipeGestureRecognizer>())
                        gesture.SendSwiped(view, SwipeDirection.Right);
        }
    }

    public class FormsWebViewClient : global::Android.Webkit.WebViewClient
    {
        readonly WebViewRenderer renderer;

        public FormsWebViewClient(WebViewRenderer renderer)
        {
            this.renderer = renderer;
        }

        public override bool ShouldOverrideUrlLoading(global::Android.Webkit.WebView view, string url)
        {
            var args = new WebNavigatingEventArgs(WebNavigationEvent.NewPage, new UrlWebViewSource { Url = url }, url);
            renderer.Element.SendNavigating(args);
            return args.Cancel;
        }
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

        public void SetElement(WebView element)
        {
            var oldElement = Element;
            Element = element;
            Control = new global::Android.Webkit.WebView(Context);
            Control.SetWebViewClient(new FormsWebViewClient(this));
            OnElementChanged(new ElementChangedEventArgs<WebView>(oldElement, element));
            element.PropertyChanged += (sender, e) => { if (e.PropertyName == WebView.SourceProperty.PropertyName) Load(); };
            Load();
        }

        void Load()
        {
            if (Element.Source is UrlWebViewSource source)
                Control.LoadUrl(source.Url);
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<WebView> e)
        {
        }
    }
}
