using System.Windows.Controls;

namespace ClientWPF.Views
{
    /// <summary>
    /// Interaction logic for WebView.xaml
    /// </summary>
    public partial class WebView : UserControl
    {
        private ViewModels.WebViewViewModel _viewModel;

        public WebView()
        {
            InitializeComponent();
            _viewModel = DataContext as ViewModels.WebViewViewModel;
            InitializeAsync();
        }

        /// <summary>
        /// The view model gets the browser only after its core exists.
        /// </summary>
        private async void InitializeAsync()
        {
            await WebBrowserWebView.EnsureCoreWebView2Async(await Base.BaseValues.GetCoreWebView2Environment());
            _viewModel.InitializeWebBrowser(WebBrowserWebView);
        }
    }
}
