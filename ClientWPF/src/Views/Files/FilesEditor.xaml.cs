using System.Windows.Controls;

namespace ClientWPF.Views.Files
{
    /// <summary>
    /// Interaction logic for FilesEditor.xaml
    /// </summary>
    public partial class FilesEditor : UserControl
    {
        private ViewModels.Files.FilesEditorViewModel _viewModel;

        public FilesEditor()
        {
            InitializeComponent();
            _viewModel = DataContext as ViewModels.Files.FilesEditorViewModel;
            InitializeAsync();
        }

        /// <summary>
        /// The view model gets the browser only after its core exists.
        /// </summary>
        private async void InitializeAsync()
        {
            await WebBrowserEditor.EnsureCoreWebView2Async(await Base.BaseValues.GetCoreWebView2Environment());
            _viewModel.InitializeWebBrowser(WebBrowserEditor);
        }
    }
}
