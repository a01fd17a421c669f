using System.Windows.Controls;

namespace ClientWPF.Views.Thread
{
    /// <summary>
    /// Interaction logic for ThreadListMessageHtml.xaml
    /// </summary>
    public partial class ThreadListMessageHtml : UserControl
    {
        private ViewModels.Thread.ThreadListMessageHtmlViewModel _viewModel;

        public ThreadListMessageHtml()
        {
            InitializeComponent();
            _viewModel = DataContext as ViewModels.Thread.ThreadListMessageHtmlViewModel;
            InitializeAsync();
        }

        /// <summary>
        /// The view model gets the browser only after its core exists.
        /// </summary>
        private async void InitializeAsync()
        {
            await WebBrowserThreadMessages.EnsureCoreWebView2Async(await Base.BaseValues.GetCoreWebView2Environment());
            _viewModel.InitializeWebBrowser(WebBrowserThreadMessages);
        }
    }
}
