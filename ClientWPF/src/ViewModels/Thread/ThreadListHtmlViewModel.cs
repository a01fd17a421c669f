/*
 * Renders the current topic's threads as HTML in a WebView2 and turns clicks in that page back
 * into store and dialog actions. Rendering needs both the browser, which InitializeWebBrowser
 * hands over, and a current host. A thread is marked unread when its MsgID is among the inbox's
 * thread models for that host. Clicks reach Clicked as an action, an id and a text. Changing
 * actions go through BaseThread and then Reload, which reloads the store; the store's ready event
 * then calls Render again. New-message and edit or delete notifications take the same reload path.
 */
using ClientWPF.Base;
using ClientWPF.ViewModels.Message;
using Microsoft.Web.WebView2.Wpf;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;
using Prism.Services.Dialogs;
using System.Linq;
using System.Text;
using static ClientWPF.ViewModels.Message.MessagePage;

namespace ClientWPF.ViewModels.Thread
{
    /// <summary>
    /// The selected topic's threads from the thread data store, with their unread and follow state.
    /// </summary>
    public class ThreadListHtmlViewModel : BindableBase
    {
        /// <summary>
        /// Null until the view hands the browser over; while it is null, Render returns without
        /// drawing.
        /// </summary>
        WebView2 _webBrowser;
        readonly IRegionManager _regionManager;
        readonly IDialogService _dialogService;

        public ThreadListHtmlViewModel(IEventAggregator events, IRegionManager regionManager, IDialogService dialogService)
        {
            _regionManager = regionManager;
            _dialogService = dialogService;
            // Render runs on every store-ready event, so any reload repaints the list, whoever
            // started it.
            events.GetEvent<ThreadDataStoreReadyEvent>().Subscribe(Render);
            events.GetEvent<NewThreadMessageAddedNotificationEvent>().Subscribe(Reload);
            events.GetEvent<ThreadMessageEditedOrDeletedNotificationEvent>().Subscribe(Reload);
        }

        /// <summary>
        /// Called by the view once the browser's core exists.
        /// </summary>
        public void InitializeWebBrowser(WebView2 webBrowser)
        {
            _webBrowser = webBrowser;
            // Clicks are wired to Clicked before the first Render, which can draw at once if the
            // store already holds threads.
            OnClick(webBrowser, Clicked);
            Render();
        }

        /// <summary>
        /// The store publishes ThreadDataStoreReady when loaded, which renders the list.
        /// </summary>
        void Reload()
        {
            BaseValues.ThreadDataStore.LoadDataStore();
        }

        void Render()
        {
            if (_webBrowser == null || BaseValues.CurrentHost == null)
                return;
            // Built once per render, so the check in each row is a lookup in this list rather than
            // a new inbox query.
            var unread = BaseInbox.GetThreadModels(BaseValues.CurrentHost).Select(t => t.Thread.MsgID).ToList();
            // The Clicked case for "read" treats its text as a comma-separated list of MsgIDs and
            // matches them against the checkbox values written below.
            var html = new StringBuilder($"<h3>{Text(BaseValues.CurrentTopic?.Topic?.DisplayName)}</h3>{Button("new", "", "New thread")} {Button("read", "", "Mark selected read", "checked")}");
            // Row counter that gives each owner's rename box its own id (n0, n1 and so on), which
            // that row's Rename button names.
            int i = 0;
            foreach (var t in BaseValues.ThreadDataStore.ThreadModels)
            {
                // The same value goes into the checkbox value and data-id, and Clicked compares it
                // with the raw MsgID to find the thread.
                string id = Text(t.Thread.MsgID);
                // A row holds a checkbox, an unread dot, a title that opens the thread, and the
                // tag. It shows the last message if there is one, then the follower text and the
                // last post time in local time. Follow or Unfollow follows the current state,
                // Messages opens the preview, and a rename box and button appear only for threads
                // this user owns.
                html.Append($"<div class='row'><input type='checkbox' value='{id}'> {(unread.Contains(t.Thread.MsgID) ? "&#9679; " : "")}<b data-a='open' data-id='{id}'>{Text(t.Thread.MarkupText)}</b> <span class='muted'>{Text(t.Tag)}</span>"
                    + (string.IsNullOrEmpty(t.MessageText) ? "" : $"<div>{Text(t.MessageUser)}: {Text(t.MessageText)}</div>") + $"<div class='muted'>{t.FollowersText} &middot; {t.LastPostUpdate.ToLocalTime():g}</div>"
                    + (t.IFollow ? Button("unfollow", t.Thread.MsgID, "Unfollow") : Button("follow", t.Thread.MsgID, "Follow")) + " " + Button("preview", t.Thread.MsgID, "Messages")
                    + (t.Thread.AmITheOwner ? Box("n" + i, t.Thread.MarkupText) + Button("rename", t.Thread.MsgID, "Rename", "n" + i) : "") + "</div>");
                i++;
            }
            Show(_webBrowser, html.ToString());
        }

        void Clicked(string action, string id, string text)
        {
            var models = BaseValues.ThreadDataStore.ThreadModels;
            // Null for actions that carry no thread id, such as "new" and "read", which do not use
            // it.
            var thread = models.FirstOrDefault(m => m.Thread.MsgID == id);
            // Actions that only navigate or open a dialog return at once; actions that change
            // threads break out to the reload at the end.
            switch (action)
            {
                case "new":
                    // A thread can only be started in a regular topic. Any other topic type, or no
                    // topic at all, stops here with a message.
                    if (BaseValues.CurrentTopic?.Topic?.Type != eNums.TypeTopic.Topics)
                    {
                        BaseNotifications.PublishErrorShowMessage("Choose a topic to start a thread in.");
                        return;
                    }
                    // Reloads only when the dialog closes with OK; a cancelled dialog leaves the
                    // list as it is.
                    _dialogService.ShowDialog(BaseNavigation.Dialogs.NewThread, null, r => { if (r.Result == ButtonResult.OK) Reload(); });
                    return;
                case "open":
                    // The current thread is set before navigating, so the thread view that opens
                    // next shows this thread.
                    BaseValues.SetCurrentThread(thread);
                    BaseNavigation.NavigateThreadTabsRegions(_regionManager, BaseNavigation.ThreadTabsRegions.ThreadHtmlView, null);
                    return;
                case "preview":
                    _dialogService.ShowDialog(BaseNavigation.Dialogs.ThreadListMessageHtml, new DialogParameters { { "ThreadModel", thread } }, null);
                    return;
                case "read":
                    // Example: text "a,b" with threads a, b and c in the store selects a and b.
                    // Ids that are not in the store are dropped.
                    var selected = models.Where(m => text.Split(',').Contains(m.Thread.MsgID)).ToList();
                    if (selected.Count == 0)
                    {
                        BaseNotifications.PublishErrorShowMessage("Select the threads to mark as read.");
                        return;
                    }
                    BaseThread.ReadAllSelectedThreads(selected);
                    break;
                case "follow":
                    BaseThread.FollowThread(thread.Thread);
                    break;
                case "unfollow":
                    BaseThread.UnFollowThread(thread.Thread);
                    break;
                case "rename":
                    if (string.IsNullOrWhiteSpace(text))
                    {
                        BaseNotifications.PublishErrorShowMessage("A thread needs a title.");
                        return;
                    }
                    // The trimmed title is written onto the model, and EditThreadName is then
                    // given that same thread object.
                    thread.Thread.MarkupText = text.Trim();
                    BaseThread.EditThreadName(thread.Thread);
                    break;
            }
            // Reloading after a change makes the next ready event redraw the list with the new
            // follow, read or name state.
            Reload();
        }
    }
}
