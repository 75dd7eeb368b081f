// Stand-in for Android's API (Mono.Android): only the types and members that the Android part calls.
using System;
using System.Net.Http;
using System.Text.RegularExpressions;

namespace Android.Content
{
    public class Context
    {
    }
}

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
    }

    public class Activity : Content.Context
    {
        // The launcher starts the activity, as Android does.
        public void Launch() => OnCreate(null);

        protected virtual void OnCreate(OS.Bundle savedInstanceState)
        {
        }
    }
}

namespace Android.OS
{
    public class Bundle
    {
    }

    public enum BuildVersionCodes { Lollipop = 21, Tiramisu = 33 }

    public static class Build
    {
        public static class VERSION
        {
            /// <summary>
            /// Fixed at Tiramisu (33) here; on a phone it is the device's API level.
            /// </summary>
            public static BuildVersionCodes SdkInt => BuildVersionCodes.Tiramisu;
        }
    }
}

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        // The ids in Resource are already the final ones: nothing to update.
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
    public enum MixedContentHandling { AlwaysAllow, NeverAllow }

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

        public virtual bool ShouldOverrideUrlLoading(WebView view, string url) => false;
    }

    public class WebView
    {
        WebViewClient client = new WebViewClient();

        public WebView(Content.Context context)
        {
        }

        public WebSettings Settings { get; } = new WebSettings();

        public string Url { get; private set; }

        public void SetWebViewClient(WebViewClient client) => this.client = client;

        /// <summary>
        /// Fetches synchronously, prints the tag-stripped text and consults
        /// ShouldOverrideUrlLoading first, unlike Android, which renders asynchronously and skips
        /// that callback for LoadUrl.
        /// </summary>
        public void LoadUrl(string url)
        {
            if (client.ShouldOverrideUrlLoading(this, url))
                return;
            Url = url;
            string text;
            try
            {
                using (var http = new HttpClient())
                    text = Regex.Replace(http.GetStringAsync(url).Result, "<[^>]*>", " ");
            }
            catch (Exception e)
            {
                text = e.GetBaseException().Message;
            }
            Console.WriteLine("page " + url + ": " + Regex.Replace(text, @"\s+", " ").Trim());
            client.OnPageFinished(this, url);
        }

        public void EvaluateJavascript(string script, IValueCallback resultCallback)
        {
            // Only prints the script and never calls resultCallback, unlike Android, which runs it
            // in the page.
            if (Settings.JavaScriptEnabled)
                Console.WriteLine("script on " + Url + ": " + script);
        }
    }
}
