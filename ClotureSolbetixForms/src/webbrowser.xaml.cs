/*
 * Modal page wrapping a CustomWebView: Navigate copies the js string into the view and sets its
 * source. A right swipe, or the timer firing after 12 hours, pops the top modal page, and the
 * timer is disposed when the page disappears. Links to .apk, .pdf and .jpg files are also passed
 * to the launcher or browser without cancelling the navigation.
 */
using ClotureSolbetixForms.Renderer;
using System;
using System.Threading;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ClotureSolbetixForms
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class webbrowser : ContentPage
    {
        public String js;
        public String name;
        Timer timer;
        public webbrowser(String name)
        {
            InitializeComponent();
            this.name = name;
            // 12*3600*1000 = 43,200,000 ms, which fits in int range, so the page closes itself
            // after 12 hours.
            timer = new Timer(Close, null, 12*3600*1000, 12 * 3600 * 1000);

            SwipeGestureRecognizer gesture = new SwipeGestureRecognizer();
             

            gesture.Direction = SwipeDirection.Right;

            // Fire OnSwiped when a swipe is detected.
            gesture.Swiped += OnSwiped;

            web.GestureRecognizers.Add(gesture);


            web.Navigating += WebViewNavigating;
        }

        private  void WebViewNavigating(object sender, WebNavigatingEventArgs e)
        {
            if (e.Url.EndsWith(".apk"))
            {
                Launcher.OpenAsync(e.Url);
            }
            else if (e.Url.EndsWith(".pdf") || e.Url.EndsWith(".jpg"))
            {
                 Browser.OpenAsync(e.Url, BrowserLaunchMode.SystemPreferred);
            }
        }

        protected override void OnDisappearing()
        {
            timer.Dispose();
        }

        void OnSwiped(object sender, SwipedEventArgs e)
        {
            Close(null);
        }

        private void Close(object state)
        {
            Device.BeginInvokeOnMainThread(() => {
                // Pops whatever modal page is on top of the main page's stack, not necessarily
                // this one.
                Xamarin.Forms.Application.Current.MainPage.Navigation.PopModalAsync();
            });
        }

        public void Navigate(string url)
        {
            web.js = js;
            web.Source = url;
        }
    }
}
