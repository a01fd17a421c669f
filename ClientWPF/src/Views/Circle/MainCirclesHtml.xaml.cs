using System.Windows.Controls;

namespace ClientWPF.Views.Circle
{
    /// <summary>
    /// Interaction logic for MainCirclesHtml.xaml
    /// </summary>
    public partial class MainCirclesHtml : UserControl
    {
        private ViewModels.Circle.MainCirclesHtmlViewModel _viewModel;

        public MainCirclesHtml()
        {
            InitializeComponent();
            _viewModel = DataContext as ViewModels.Circle.MainCirclesHtmlViewModel;
            InitializeAsync();
        }

        /// <summary>
        /// The view model gets the browser only after its core exists.
        /// </summary>
        private async void InitializeAsync()
        {
            await WebBrowserMainCircles.EnsureCoreWebView2Async(await Base.BaseValues.GetCoreWebView2Environment());
            _viewModel.InitializeWebBrowser(WebBrowserMainCircles);
        }
    }
}
