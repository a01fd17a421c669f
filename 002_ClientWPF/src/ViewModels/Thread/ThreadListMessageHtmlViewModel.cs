using Microsoft.Web.WebView2.Wpf;

namespace ClientWPF.ViewModels.Thread
{
    public class ThreadListMessageHtmlViewModel : DialogViewModel
    {
        public ThreadListMessageHtmlViewModel()
        {
            Title = "Thread";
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
