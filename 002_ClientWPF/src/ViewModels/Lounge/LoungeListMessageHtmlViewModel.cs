using Microsoft.Web.WebView2.Wpf;

namespace ClientWPF.ViewModels.Lounge
{
    public class LoungeListMessageHtmlViewModel : DialogViewModel
    {
        public LoungeListMessageHtmlViewModel()
        {
            Title = "Lounge";
        }

        WebView2 _webBrowser;

        /// <summary>
        /// Called by the view once the browser's core exists.
        /// </summary>
        public void InitializeWebBrowser(WebView2 webBrowser)
        {
            _webBrowser = webBrowser;
        }
    }
}
