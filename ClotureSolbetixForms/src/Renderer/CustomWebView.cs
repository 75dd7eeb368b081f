/*
 * A WebView that intercepts tel: links, cancels the navigation and opens the phone dialer with the
 * part after the first colon; for example, tel:123 gives 123.
 */
using System;
using Xamarin.Forms;

namespace ClotureSolbetixForms.Renderer
{
    public class CustomWebView : WebView
    {

        public String js = "";
        public CustomWebView()
        {
            this.Navigating += WebViewNavigating;
            
        }

        public void WebViewNavigating(object sender, WebNavigatingEventArgs args)
        {
            if(args.Url.StartsWith("tel:"))
            {
                String num = args.Url.Split(':')[1];
                args.Cancel = true;
                Xamarin.Essentials.PhoneDialer.Open(num);
            }
          
        }
    }
}
