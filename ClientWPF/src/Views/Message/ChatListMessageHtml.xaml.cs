using System.Windows.Controls;

namespace ClientWPF.Views.Message
{
    /// <summary>
    /// Interaction logic for ChatListMessageHtml.xaml
    /// </summary>
    public partial class ChatListMessageHtml : UserControl
    {
        private ViewModels.Message.ChatListMessageHtmlViewModel _viewModel;

        public ChatListMessageHtml()
        {
            InitializeComponent();
            _viewModel = DataContext as ViewModels.Message.ChatListMessageHtmlViewModel;
            InitializeAsync();
        }

        /// <summary>
        /// The view model gets the browser only after its core exists.
        /// </summary>
        private async void InitializeAsync()
        {
            await WebBrowserChatMessages.EnsureCoreWebView2Async(await Base.BaseValues.GetCoreWebView2Environment());
            _viewModel.InitializeWebBrowser(WebBrowserChatMessages);
        }
    }
}
