using ClientWPF.Base;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.Wpf;
using Newtonsoft.Json;
using Prism.Events;
using Prism.Regions;
using Prism.Services.Dialogs;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;

namespace ClientWPF.ViewModels.Files
{
    /// <summary>
    /// The file list as a page: a click on a link, or files dropped on the page, come back as a
    /// message.
    /// </summary>
    public class FileListHtmlViewModel : FileListManagerViewModel
    {
        static readonly string[] FileActions = { "Revisions", "Comments", "Properties", "New revision" };

        WebView2 _webBrowser;

        public FileListHtmlViewModel(IDialogService dialogService, IEventAggregator eventAggregator, IRegionManager regionManager)
            : base(dialogService, eventAggregator, regionManager)
        {
        }

        /// <summary>
        /// Called by the view once the browser's core exists.
        /// </summary>
        public void InitializeWebBrowser(WebView2 webBrowser)
        {
            _webBrowser = webBrowser;
            _webBrowser.WebMessageReceived += (s, e) =>
            {
                var m = JsonConvert.DeserializeObject<Dictionary<string, string>>(e.WebMessageAsJson);
                if (m["a"] == "Drop")
                {
                    IsDraggingAndDropping = true;
                    ListOfFilesDragged = BaseFile.GetListFileDraggedFromListString(e.AdditionalObjects.OfType<CoreWebView2File>().Select(f => f.Path).ToArray());
                }
                else if (m["a"] == "Filter")
                {
                    BaseNotifications.PublishFileFilter(m["id"]);
                }
                else
                {
                    Act(m["a"], FilesModel.Files.FirstOrDefault(f => f.FMapID == m["id"]));
                }
            };
            Show();
        }

        protected override void Show()
        {
            if (_webBrowser == null || FilesModel == null) return;
            var html = new StringBuilder("<!DOCTYPE html><html><head><meta charset='utf-8'><style>body{font-family:Segoe UI,sans-serif;font-size:13px}table{width:100%;border-collapse:collapse}"
                + "th,td{text-align:left;padding:4px;border-bottom:1px solid #ddd}[data-a]{cursor:pointer;color:#3eba9b;margin-right:6px}</style></head><body>"
                + Link("Add files", "") + Link("Grid", "") + "<span>or drop files here</span> <input id='filter' value='" + Text(_filter) + "'>" + Link("Filter", "") + "<table><tr><th></th><th>Name</th><th>Owner</th><th>Size</th><th>Modified</th>"
                + "<th>Version</th><th>Comments</th><th>State</th><th></th></tr>");
            foreach (var f in FilesModel.Files)
            {
                html.Append($"<tr><td>{Link(f.IsStarred ? "\u2605" : "\u2606", f.FMapID, "Star")}</td><td>{Link(f.Name, f.FMapID, "Open")}</td><td>{Text(f.Owner)}</td>"
                    + $"<td>{Text(f.Size)}</td><td>{Text(f.DateModified)}</td><td>{f.Version}</td><td>{Text(f.CommentTotalizers)}</td>"
                    + $"<td>{(f.IsSyncing ? "Syncing" : f.OnDisk ? "On disk" : "Not downloaded")}{(string.IsNullOrEmpty(f.LockedFor) ? "" : ", locked by " + Text(f.LockedFor))}</td>"
                    + $"<td>{string.Concat(FileActions.Select(a => Link(a, f.FMapID)))}</td></tr>");
            }
            html.Append("</table><script>document.addEventListener('click',function(e){var t=e.target.closest('[data-a]');if(t)chrome.webview.postMessage({a:t.dataset.a,id:t.dataset.a=='Filter'?document.getElementById('filter').value:t.dataset.id});});"
                + "document.addEventListener('dragover',function(e){e.preventDefault();});"
                + "document.addEventListener('drop',function(e){e.preventDefault();chrome.webview.postMessageWithAdditionalObjects({a:'Drop'},e.dataTransfer.files);});</script></body></html>");
            _webBrowser.NavigateToString(html.ToString());
        }

        static string Text(string s) => WebUtility.HtmlEncode(s ?? "");

        static string Link(string text, string id, string action = null) => $"<a data-a='{Text(action ?? text)}' data-id='{Text(id)}'>{Text(text)}</a>";
    }
}
