/*
 * Shows the member list in a WebView2 browser and hands the browser to its view model once
 * initialization finishes.
 */
using System.Windows.Controls;

namespace ClientWPF.Views.Members
{
    /// <summary>
    /// Interaction logic for MemberListHtml.xaml
    /// </summary>
    public partial class MemberListHtml : UserControl
    {
        private ViewModels.Members.MemberListHtmlViewModel _viewModel;

        public MemberListHtml()
        {
            InitializeComponent();
            // A direct cast, unlike the as-casts elsewhere, throws InvalidCastException at
            // construction if the DataContext is another type.
            _viewModel = (ViewModels.Members.MemberListHtmlViewModel)DataContext;
            InitializeAsync();
        }

        private async void InitializeAsync()
        {
            await WebBrowserMemberList.EnsureCoreWebView2Async(await Base.BaseValues.GetCoreWebView2Environment());
            _viewModel.InitializeWebBrowser(WebBrowserMemberList);
        }
    }
}
