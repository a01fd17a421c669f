/*
 * Shows lounge messages in a WebView2 browser and passes that browser to the view model that the
 * XAML supplies as DataContext.
 */
using System.Windows.Controls;

namespace ClientWPF.Views.Lounge
{
    /// <summary>
    /// Logica di interazione per LoungeListMessageHtml.xaml
    /// </summary>
    public partial class LoungeListMessageHtml : UserControl
    {
        private ViewModels.Lounge.LoungeListMessageHtmlViewModel _viewModel;

        public LoungeListMessageHtml()
        {
            InitializeComponent();
            _viewModel = DataContext as ViewModels.Lounge.LoungeListMessageHtmlViewModel;
            InitializeAsync();
        }

        private async void InitializeAsync()
        {
            // Runs fire-and-forget from the constructor, so the view model receives the browser
            // only after the shared WebView2 environment is ready.
            await WebBrowserLoungeMessages.EnsureCoreWebView2Async(await Base.BaseValues.GetCoreWebView2Environment());
            _viewModel.InitializeWebBrowser(WebBrowserLoungeMessages);
        }
    }
}
