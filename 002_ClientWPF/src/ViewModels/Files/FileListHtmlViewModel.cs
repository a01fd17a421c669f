using ClientWPF.Models;
using Microsoft.Web.WebView2.Wpf;
using Prism.Mvvm;
using System.Collections.Generic;

namespace ClientWPF.ViewModels.Files
{
    public class FileListHtmlViewModel : BindableBase
    {
        bool _isDraggingAndDropping;
        public bool IsDraggingAndDropping
        {
            get => _isDraggingAndDropping;
            set => SetProperty(ref _isDraggingAndDropping, value);
        }
        public List<FileDragged> ListOfFilesDragged { get; set; }

        WebView2 _webBrowser;

        /// <summary>
        /// Called by the view once the browser's core exists.
        /// </summary>
        public void InitializeWebBrowser(WebView2 webBrowser)
        {
            _webBrowser = webBrowser;
        }
    }
}
