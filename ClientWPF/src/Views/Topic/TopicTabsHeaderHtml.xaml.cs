/*
 * Builds the top tab bar in a WebView2 browser. Two context menus from the control's resources go
 * to the view model, and then the browser follows.
 */
using System.Windows.Controls;

namespace ClientWPF.Views.Topic
{
    /// <summary>
    /// Interaction logic for TopicTabsHeaderHtml.xaml
    /// </summary>
    public partial class TopicTabsHeaderHtml : UserControl
    {
        private ViewModels.Topic.TopicTabsHeaderHtmlViewModel _viewModel;
        public TopicTabsHeaderHtml()
        {
            InitializeComponent();

            _viewModel = (DataContext as ViewModels.Topic.TopicTabsHeaderHtmlViewModel);
            // FindResource throws if the key is missing, and the as-cast yields null if the
            // resource is not a ContextMenu. The menus are assigned before the asynchronous
            // browser setup starts.
            _viewModel.ContextMenuProfile = FindResource("ContextMenuProfile") as ContextMenu;
            _viewModel.ContextMenuHelp = FindResource("ContextMenuHelp") as ContextMenu;
            
            InitializeAsync();
        }

        private async void InitializeAsync()
        {
            await WebBrowserTopBar.EnsureCoreWebView2Async(await Base.BaseValues.GetCoreWebView2Environment());
            // Runs only after the WebView2 core has been created in the shared environment, so the
            // view model never receives an uninitialized browser.
            _viewModel.InitializeWebBrowser(WebBrowserTopBar);
        }
    }
}
