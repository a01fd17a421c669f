using System.Windows.Controls;

namespace ClientWPF.Views.Thread
{
    /// <summary>
    /// Interaction logic for ThreadHtml.xaml
    /// </summary>
    public partial class ThreadHtml : UserControl
    {
        private ViewModels.Thread.ThreadHtmlViewModel _viewModel;

        public ThreadHtml()
        {
            InitializeComponent();
            _viewModel = DataContext as ViewModels.Thread.ThreadHtmlViewModel;
            InitializeAsync();
        }

        /// <summary>
        /// The view model gets the browser only after its core exists.
        /// </summary>
        private async void InitializeAsync()
        {
            await WebBrowserThread.EnsureCoreWebView2Async(await Base.BaseValues.GetCoreWebView2Environment());
            _viewModel.InitializeWebBrowser(WebBrowserThread);
        }
    }
}
