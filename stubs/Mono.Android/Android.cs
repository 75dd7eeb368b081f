// Stand-in for Android's API (Mono.Android): only the types and members that the Android part calls.
using System;

namespace Android.Content
{
    public class Context
    {
    }
}

namespace Android.OS
{
    public class Bundle
    {
    }

    public enum BuildVersionCodes { Tiramisu = 33 }

    public static class Build
    {
        public static class VERSION
        {
            public static BuildVersionCodes SdkInt => BuildVersionCodes.Tiramisu;
        }
    }
}

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        // Les identifiants sont déjà ceux de Resource : rien à mettre à jour.
        public static void UpdateIdValues()
        {
        }
    }
}

namespace Android.Net.Http
{
    public class SslError
    {
    }
}

namespace Android.Webkit
{
    public enum MixedContentHandling { AlwaysAllow, NeverAllow, CompatibilityMode }

    public interface IValueCallback
    {
    }

    public class WebSettings
    {
        public bool AllowFileAccess { get; set; }
        public bool AllowFileAccessFromFileURLs { get; set; }
        public bool AllowUniversalAccessFromFileURLs { get; set; }
        public bool JavaScriptEnabled { get; set; }
        public bool DomStorageEnabled { get; set; }
        public bool SavePassword { get; set; }
        public MixedContentHandling MixedContentMode { get; set; } = MixedContentHandling.NeverAllow;
    }

    public class SslErrorHandler
    {
        public void Cancel()
        {
        }
    }

    public class WebViewClient
    {
        public virtual void OnReceivedSslError(WebView view, SslErrorHandler handler, Net.Http.SslError error) => handler.Cancel();

        public virtual void OnPageFinished(WebView view, string url)
        {
        }
    }

    public class WebView
    {
        WebViewClient client = new WebViewClient();

        public WebView(Content.Context context)
        {
        }

        public WebSettings Settings { get; } = new WebSettings();

        public void SetWebViewClient(WebViewClient client) => this.client = client;

        public void EvaluateJavascript(string script, IValueCallback resultCallback)
        {
        }
    }
}
