using Microsoft.Web.WebView2.Wpf;
using PAClientShared;
using Prism.Services.Dialogs;
using static ClientWPF.ViewModels.Message.MessagePage;

namespace ClientWPF.ViewModels.Files
{
    /// <summary>
    /// A page whose form posts the chosen files and the topic to the local upload endpoint; the
    /// dialog closes once the endpoint has taken them, and stays on the answer of a failed upload.
    /// </summary>
    public class FilesEditorViewModel : DialogViewModel
    {
        string _topicID;

        public FilesEditorViewModel()
        {
            Title = "Editor";
        }

        public override void OnDialogOpened(IDialogParameters parameters)
        {
            _topicID = parameters.GetValue<string>("TopicID");
        }

        WebView2 _webBrowser;

        /// <summary>
        /// Called by the view once the browser's core exists.
        /// </summary>
        public void InitializeWebBrowser(WebView2 webBrowser)
        {
            _webBrowser = webBrowser;
            _webBrowser.NavigationCompleted += (s, e) =>
            {
                if (_webBrowser.Source?.AbsolutePath == "/upload" && e.HttpStatusCode == 200) CloseDialog(ButtonResult.OK);
            };
            Show(_webBrowser, $"<form method='post' enctype='multipart/form-data' action='http://localhost:{PrivAppConfig.Settings.LocalServerPort}/upload'>"
                + $"<input type='hidden' name='topicID' value='{Text(_topicID)}'><input type='file' name='file' multiple required> <button>Upload</button></form>");
        }
    }
}
