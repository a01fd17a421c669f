/*
 * Hosts the license page in a WebView2 browser and keeps its window from closing while the view
 * model says it cannot. The view model comes from the DataContext set in XAML. The browser is
 * handed to it once WebView2 is ready. After the control loads, the window's Closing event is
 * redirected to the view model.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ClientWPF.Views.Licenses
{
    /// <summary>
    /// Interaction logic for License.xaml
    /// </summary>
    public partial class License : UserControl
    {
        private ViewModels.Licenses.LicenseViewModel _viewModel;

        public License()
        {
            InitializeComponent();
            // The as-cast yields null when the DataContext is not a LicenseViewModel, and every
            // handler below then dereferences it.
            _viewModel = DataContext as ViewModels.Licenses.LicenseViewModel;
            InitializeAsync();
            // The hosting window only exists once the control is loaded, so the Closing hook waits
            // for Loaded.
            Loaded += UserControl1_Loaded;
        }

        private void UserControl1_Loaded(object sender, RoutedEventArgs e)
        {
            Window.GetWindow(this).Closing += window_Closing;
        }

        private void window_Closing(object sender, CancelEventArgs e)
        {
            // Closing is blocked only when both conditions hold; the view model's Close runs
            // instead, and the window stays open.
            if ((!_viewModel.canclose) && (_viewModel.Block))
            {
                _viewModel.Close();
                e.Cancel = true;
            }
        }

        private async void InitializeAsync()
        {
            await WebBrowserLicense.EnsureCoreWebView2Async(await Base.BaseValues.GetCoreWebView2Environment());
            _viewModel.InitializeWebBrowser(WebBrowserLicense);
        }

        private void Form1_Closing(System.Object sender, System.ComponentModel.CancelEventArgs e)
        { 
            // Unlike window_Closing, this cancels whenever canclose is false, regardless of Block.
            if(!_viewModel.canclose)
                e.Cancel = true;
        }

        private void ListView_MouseLeave(object sender, MouseEventArgs e)
        {
            _viewModel.ListViewItem_MouseLeave();
        }
    }
}
