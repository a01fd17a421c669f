using Microsoft.Web.WebView2.Wpf;
using Prism.Mvvm;
using System.Windows.Controls;

namespace ClientWPF.ViewModels.Topic
{
    public class TopicTabsHeaderHtmlViewModel : BindableBase
    {
        public ContextMenu ContextMenuProfile { get; set; }
        public ContextMenu ContextMenuHelp { get; set; }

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
