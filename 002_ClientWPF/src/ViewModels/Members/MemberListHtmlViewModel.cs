using Microsoft.Web.WebView2.Wpf;
using Prism.Mvvm;

namespace ClientWPF.ViewModels.Members
{
    public class MemberListHtmlViewModel : BindableBase
    {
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
