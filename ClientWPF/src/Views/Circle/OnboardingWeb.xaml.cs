using System.Windows.Controls;

namespace ClientWPF.Views.Circle
{
    /// <summary>
    /// Interaction logic for OnboardingWeb.xaml
    /// </summary>
    public partial class OnboardingWeb : UserControl
    {
        private ViewModels.Circle.OnboardingWebViewModel _viewModel;

        public OnboardingWeb()
        {
            InitializeComponent();
            _viewModel = DataContext as ViewModels.Circle.OnboardingWebViewModel;
            InitializeAsync();
        }

        /// <summary>
        /// The view model gets the browser only after its core exists.
        /// </summary>
        private async void InitializeAsync()
        {
            await WebBrowserOnboarding.EnsureCoreWebView2Async(await Base.BaseValues.GetCoreWebView2Environment());
            _viewModel.InitializeWebBrowser(WebBrowserOnboarding);
        }
    }
}
