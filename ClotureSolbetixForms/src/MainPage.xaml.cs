/*
 * Launcher screen: a web view shows version info for this build, and an hourly timer fetches a
 * name-to-URL JSON map from the info server and rebuilds one button per entry. A button stores its
 * name in AppGlobals and pushes a webbrowser page loaded with its URL. Links ending in .apk, .pdf
 * or .jpg go to the system launcher or browser.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ClotureSolbetixForms
{
    public partial class MainPage : ContentPage
    {
        public String maestrojs = "";
        Timer timer;
        public MainPage()
        {
            InitializeComponent();
            versionwebview.Source = AppGlobals.AppInfoServer + "/fence/appinfo.php?v=" + AppInfo.BuildString;
            // A due time of 0 runs GetInterface at once on a thread-pool thread, then every
            // 3,600,000 ms (one hour). The field keeps the timer referenced.
            timer = new Timer(GetInterface, null, 0, 3600 * 1000);
        }

        private async void OpenBrowser(object sender, EventArgs e)
        {
            // The button's ClassId carries the URL to open.
            String url = ((Xamarin.Forms.Button)sender).ClassId;
            AppGlobals.Name = "";
            var popup = new webbrowser("");
            popup.js = "";
            popup.Navigate(url);
            await Navigation.PushModalAsync(popup);
        }

        private void GetInterface(object state)
        {
            // UI changes are marshalled to the main thread because this runs on the timer's
            // thread. The clear is queued before any button add, so the old buttons are removed
            // first.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                stack.Children.Clear();
            });

            Dictionary<string, string> data;
            try
            {
                var request = WebRequest.Create(AppGlobals.AppInfoServer + "/fence/appinfo.php?getinterface");
                request.Method = "GET";
                using (var web = request.GetResponse())
                {
                    var resp = new StreamReader(web.GetResponseStream()).ReadToEnd();
                    data = JsonConvert.DeserializeObject<Dictionary<string, string>>(resp);
                }
            }
            catch (Exception)
            {
                // On any network or JSON failure the clear is already queued, so the list stays
                // empty until the next hourly tick.
                return;
            }
            foreach (var item in data)
            {
                Xamarin.Forms.Button newButton = new Xamarin.Forms.Button
                {
                    Text = item.Key,
                    BackgroundColor = new Xamarin.Forms.Color(0.55, 0.5, 0.5),
                    Margin = new Thickness(10, 5, 10, 0),
                    TextColor = new Xamarin.Forms.Color(1, 1, 1),
                    HeightRequest = 30,
                    Padding = new Thickness(0, 5),
                };

                // The lambda captures this pass's item, which is a fresh variable on each
                // iteration, so each button opens its own key and URL.
                newButton.Clicked += (object sender, EventArgs e) =>
                {
                    AppGlobals.Name = item.Key;
                    var popup = new webbrowser(item.Key);
                    popup.js = "";
                    popup.Navigate(item.Value); 
                    
                    Navigation.PushModalAsync(popup);
                };

                Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(() =>
                {
                    stack.Children.Add(newButton);
                });
            }
        }

        public async void WebViewNavigating(object sender, WebNavigatingEventArgs args)
        {
          
           if (args.Url.EndsWith(".apk"))
            {
                await Launcher.OpenAsync(args.Url);
            }else if(args.Url.EndsWith(".pdf") || args.Url.EndsWith(".jpg"))
            {
                await Browser.OpenAsync(args.Url, BrowserLaunchMode.SystemPreferred);
            }
        }
    }
}
