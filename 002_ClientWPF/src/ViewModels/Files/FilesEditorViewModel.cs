using Microsoft.Web.WebView2.Wpf;

namespace ClientWPF.ViewModels.Files
{
    public class FilesEditorViewModel : DialogViewModel
    {
        public FilesEditorViewModel()
        {
            Title = "Editor";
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
