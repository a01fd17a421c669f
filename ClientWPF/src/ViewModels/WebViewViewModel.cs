/*
 * Dialog that shows a web page in a WebView2; the address is read from
 * BaseValues.FilePathOpenWebView when the view hands over the browser.
 */
using ClientWPF.Base;
using Microsoft.Web.WebView2.Wpf;
using System;

namespace ClientWPF.ViewModels
{
    public class WebViewViewModel : DialogViewModel
    {
        public WebViewViewModel()
        {
            Title = "Circle";
        }

        /// <summary>
        /// Shows the page whose path BaseValues.FilePathOpenWebView holds.
        /// </summary>
        public void InitializeWebBrowser(WebView2 webBrowser)
        {
            webBrowser.Source = new Uri(BaseValues.FilePathOpenWebView);
        }
    }
}
