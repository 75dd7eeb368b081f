using System;
using Android.Webkit;
using Android.Content;
using ClotureSolbetixForms.Droid.Renderer;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using WebView = Xamarin.Forms.WebView;

[assembly: ExportRenderer(typeof(WebView), typeof(HybridWebViewRenderer))]
namespace ClotureSolbetixForms.Droid.Renderer
{
    /// <summary>
    /// ExportRenderer registers this for every Xamarin.Forms WebView, main page and pop-up alike.
    /// </summary>
    public class HybridWebViewRenderer : WebViewRenderer
    {
        public HybridWebViewRenderer(Context context) : base(context)
        {
            
        }

        protected override void OnElementChanged(ElementChangedEventArgs<WebView> e)
        {
            base.OnElementChanged(e);
            // NewElement is null when the renderer is detached; settings are applied only on
            // attach.
            if (e.NewElement != null)
            {
                Control.Settings.AllowFileAccess = true;
                Control.Settings.AllowFileAccessFromFileURLs = true;
                Control.Settings.AllowUniversalAccessFromFileURLs = true;
                Control.Settings.JavaScriptEnabled = true;
                Control.Settings.DomStorageEnabled = true;
                Control.Settings.SavePassword = true;
                // MixedContentMode exists only from API level 21, so older devices keep their
                // default.
                if (Android.OS.Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.Lollipop)
                {
                    Control.Settings.MixedContentMode = MixedContentHandling.AlwaysAllow;
                }

                Control.SetWebViewClient(new CustomWebViewClient(this));
            }
        }

    }

    public class CustomWebViewClient : FormsWebViewClient
    {
        HybridWebViewRenderer renderer;

        public CustomWebViewClient(HybridWebViewRenderer renderer) : base(renderer)
        {
            this.renderer = renderer;
        }

        /// <summary>
        /// Any certificate error cancels the load.
        /// </summary>
        public override void OnReceivedSslError(Android.Webkit.WebView view, SslErrorHandler handler, Android.Net.Http.SslError error)
        {
            handler.Cancel();
        }

        public override async void OnPageFinished(Android.Webkit.WebView view, string url)
        {
            base.OnPageFinished(view, url);


            // Pages opened from OpenBrowser clear Name, so they get no script.
            if(!string.IsNullOrEmpty(AppGlobals.Name))
            {


                // Fetched after every finished page; Name "Chantiers" gives ScriptsServer +
                // "/webscripts/Chantiers.js".
                var jsContent = await GetJavaScriptContentForUrlAsync(AppGlobals.ScriptsServer + "/webscripts/" + AppGlobals.Name + ".js");

                view.EvaluateJavascript(jsContent, null);
            }

              
        }


        /// <summary>
        /// Answers an empty string on a failed status or any exception, so the caller still
        /// evaluates something.
        /// </summary>
        private async System.Threading.Tasks.Task<string> GetJavaScriptContentForUrlAsync(string url)
        {
            try
            {
                using (System.Net.Http.HttpClient httpClient = new System.Net.Http.HttpClient())
                {
                    var response = await httpClient.GetAsync(url);

                    if (response.IsSuccessStatusCode)
                    {
                        return await response.Content.ReadAsStringAsync();
                    }
                }
            }
            catch (Exception)
            {
                
            }

            return "";
        }
    }
}
