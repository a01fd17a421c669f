using System.Windows.Controls;

namespace ClientWPF.Views.Thread
{
    /// <summary>
    /// Interaction logic for ThreadListHtml.xaml
    /// </summary>
    public partial class ThreadListHtml : UserControl
    {
        private ViewModels.Thread.ThreadListHtmlViewModel _viewModel;

        public ThreadListHtml()
        {
            InitializeComponent();
            _viewModel = DataContext as ViewModels.Thread.ThreadListHtmlViewModel;
            InitializeAsync();
        }

        /// <summary>
        /// The view model gets the browser only after its core exists.
        /// </summary>
        private async void InitializeAsync()
        {
            await WebBrowserThreadList.EnsureCoreWebView2Async(await Base.BaseValues.GetCoreWebView2Environment());
            _viewModel.InitializeWebBrowser(WebBrowserThreadList);
        }
    }
}
