using Microsoft.Web.WebView2.Wpf;

namespace ClientWPF.ViewModels.Licenses
{
    public class LicenseViewModel : DialogViewModel
    {
        /// <summary>
        /// The view cancels its window's closing while this is false and Block is set.
        /// </summary>
        public bool canclose;

        public bool Block { get; set; }

        public LicenseViewModel()
        {
            Title = "License";
        }

        WebView2 _webBrowser;

        /// <summary>
        /// Called by the view once the browser's core exists.
        /// </summary>
        public void InitializeWebBrowser(WebView2 webBrowser)
        {
            _webBrowser = webBrowser;
        }

        /// <summary>
        /// Sets canclose first, so the closing that follows is not cancelled.
        /// </summary>
        public void Close()
        {
            canclose = true;
            CloseDialog();
        }

        public void ListViewItem_MouseLeave()
        {
        }
    }
}
