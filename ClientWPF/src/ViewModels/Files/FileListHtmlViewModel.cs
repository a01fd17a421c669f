/*
 * Draws the file list as an HTML page in a WebView2 and turns messages from the page back into
 * actions. InitializeWebBrowser subscribes to the browser's messages and draws the first page.
 * Messages are JSON objects whose "a" key names the action. A drop hands its files to the base
 * class's drop flow, a filter is published as an event, and anything else is routed through the
 * shared Act with the matching file. The base class calls Show after every Reload, and Act calls
 * it after starring.
 */
using ClientWPF.Base;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.Wpf;
using Newtonsoft.Json;
using Prism.Events;
using Prism.Regions;
using Prism.Services.Dialogs;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using static ClientWPF.ViewModels.Message.MessagePage;

namespace ClientWPF.ViewModels.Files
{
    /// <summary>
    /// The file list as a page: a click on a button, or files dropped on the page, come back as a
    /// message.
    /// </summary>
    public class FileListHtmlViewModel : FileListManagerViewModel
    {
        /// <summary>
        /// Each row gets one button per entry, and the button's text doubles as the action name
        /// that Act switches on.
        /// </summary>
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
                // The page posts flat objects with string values: "a" always, plus "text" for the
                // filter and "id" for per-file buttons.
                var m = JsonConvert.DeserializeObject<Dictionary<string, string>>(e.WebMessageAsJson);
                if (m["a"] == "Drop")
                {
                    IsDraggingAndDropping = true;
                    // Dropped files arrive as CoreWebView2File objects alongside the message, and
                    // their paths become the list. Setting ListOfFilesDragged queues AddDragged,
                    // which opens the dialogs.
                    ListOfFilesDragged = BaseFile.GetListFileDraggedFromListString(e.AdditionalObjects.OfType<CoreWebView2File>().Select(f => f.Path).ToArray());
                }
                else if (m["a"] == "Filter")
                {
                    BaseNotifications.PublishFileFilter(m["text"]);
                }
                else
                {
                    // Any other action comes from a per-file button whose id is the file's FMapID,
                    // looked up in the list currently shown.
                    Act(m["a"], FilesModel.Files.FirstOrDefault(f => f.FMapID == m["id"]));
                }
            };
            Show();
        }

        protected override void Show()
        {
            // The base constructor's Reload reaches this before a browser exists, and
            // InitializeWebBrowser may come before any model. The page is drawn only once both are
            // there.
            if (_webBrowser == null || FilesModel == null) return;
            // The filter box is prefilled with the current filter, so the typed text survives each
            // redraw.
            var html = new StringBuilder("<style>table{width:100%;border-collapse:collapse}th,td{text-align:left;padding:4px;border-bottom:1px solid #ddd}</style>"
                + Button("Add files", "", "Add files") + Button("Grid", "", "Grid") + "<span>or drop files here</span> <input id='filter' value='" + Text(_filter) + "'>" + Button("Filter", "", "Filter", "filter")
                + "<table><tr><th></th><th>Name</th><th>Owner</th><th>Size</th><th>Modified</th><th>Version</th><th>Comments</th><th>State</th><th></th></tr>");
            foreach (var f in FilesModel.Files)
            {
                html.Append($"<tr><td>{Button("Star", f.FMapID, f.IsStarred ? "\u2605" : "\u2606")}</td><td>{Button("Open", f.FMapID, f.Name)}</td><td>{Text(f.Owner)}</td>"
                    + $"<td>{Text(f.Size)}</td><td>{Text(f.DateModified)}</td><td>{f.Version}</td><td>{Text(f.CommentTotalizers)}</td>"
                    + $"<td>{(f.IsSyncing ? "Syncing" : f.OnDisk ? "On disk" : "Not downloaded")}{(string.IsNullOrEmpty(f.LockedFor) ? "" : ", locked by " + Text(f.LockedFor))}</td>"
                    + $"<td>{string.Concat(FileActions.Select(a => Button(a, f.FMapID, a)))}</td></tr>");
            }
            // Cancelling dragover lets the page accept a drop. The drop handler then posts
            // {a:'Drop'} with the dropped files attached as additional objects.
            Message.MessagePage.Show(_webBrowser, html.Append("</table>").ToString(), "document.addEventListener('dragover',function(e){e.preventDefault();});"
                + "document.addEventListener('drop',function(e){e.preventDefault();chrome.webview.postMessageWithAdditionalObjects({a:'Drop'},e.dataTransfer.files);});");
        }
    }
}
