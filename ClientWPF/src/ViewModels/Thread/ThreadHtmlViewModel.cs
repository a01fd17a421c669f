/*
 * Shows the current thread in a WebView2 and handles its actions. Render reloads the thread's
 * posts into _posts and builds the page: a back button, a remove button for the owner, the title
 * and tag, each post with its tags and edit box, and an answer box. Clicked finds the post by
 * message ID in _posts, carries out the action and redraws. Going back, or a successful thread
 * removal, navigates to the thread list instead. Thread events, navigation to this view and
 * browser setup all trigger Render.
 */
using ClientWPF.Base;
using ClientWPF.Models;
using Microsoft.Web.WebView2.Wpf;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;
using System.Collections.Generic;
using System.Linq;
using static ClientWPF.ViewModels.Message.MessagePage;

namespace ClientWPF.ViewModels.Thread
{
    /// <summary>
    /// The current thread's posts with their tags; answering, editing and removing a post, and
    /// removing the thread.
    /// </summary>
    public class ThreadHtmlViewModel : BindableBase, INavigationAware
    {
        WebView2 _webBrowser;
        readonly IRegionManager _regionManager;
        /// <summary>
        /// Holds the posts from the latest Render. Clicked resolves IDs against this list, so it
        /// only knows posts that have been drawn.
        /// </summary>
        List<ThreadDetailsModel> _posts = new List<ThreadDetailsModel>();

        public ThreadHtmlViewModel(IEventAggregator events, IRegionManager regionManager)
        {
            _regionManager = regionManager;
            events.GetEvent<NewThreadMessageAddedNotificationEvent>().Subscribe(Render);
            events.GetEvent<ThreadMessageEditedOrDeletedNotificationEvent>().Subscribe(Render);
            events.GetEvent<ThreadDataStoreReadyEvent>().Subscribe(Render);
        }

        /// <summary>
        /// Called by the view once the browser's core exists.
        /// </summary>
        public void InitializeWebBrowser(WebView2 webBrowser)
        {
            _webBrowser = webBrowser;
            OnClick(webBrowser, Clicked);
            Render();
        }

        public void OnNavigatedTo(NavigationContext navigationContext) => Render();

        public bool IsNavigationTarget(NavigationContext navigationContext) => true;

        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
        }

        void Render()
        {
            var thread = BaseValues.CurrentThread;
            // Nothing is drawn until the view supplies the browser and a thread is current.
            if (_webBrowser == null || thread == null)
                return;
            _posts = new BaseThread().LoadThreadDetails(thread);
            // Only the owner is offered the remove-thread button. Each post shows the tags of a
            // BaseTag built from its IDs, and EditBox is passed true where the chat view passes
            // false.
            Show(_webBrowser, Button("back", "", "< Threads") + (thread.Thread.AmITheOwner ? " " + Button("removeThread", "", "Remove thread") : "")
                + $"<h3>{Text(thread.Thread.PvThread.MarkupText)}</h3><div class='muted'>{Text(thread.Tag)}</div>"
                + Posts(_posts, (d, i) => $"<div class='muted'>{Text(new BaseTag(d.AppID, d.ChannelID, d.MsgID).TagsString)}</div>" + EditBox(d, i, true))
                + Box("answer") + Button("answer", "", "Answer", "answer"));
        }

        void Clicked(string action, string id, string text)
        {
            var thread = BaseValues.CurrentThread;
            // Null for header actions, and for an ID that is no longer in _posts.
            var post = _posts.FirstOrDefault(p => p.ThreadDetail.MsgID == id)?.ThreadDetail;
            switch (action)
            {
                case "back":
                    Back();
                    return;
                case "answer":
                    // A null result is reported as an empty message, and the page is not redrawn.
                    if (new BaseThread().AddNewMessage(Markup(text), thread.Thread.PvThread) == null)
                    {
                        BaseNotifications.PublishErrorShowMessage("Write a message first.");
                        return;
                    }
                    break;
                case "edit":
                    // An empty edit is refused, and the post stays as it was.
                    if (string.IsNullOrWhiteSpace(text))
                    {
                        BaseNotifications.PublishErrorShowMessage("A message can't be empty; remove it instead.");
                        return;
                    }
                    // The new text is set on the loaded post object, which is then passed to
                    // EditMessage.
                    post.MarkupText = Markup(text);
                    BaseThread.EditMessage(post);
                    break;
                case "remove":
                    BaseThread.RemoveMessage(post);
                    break;
                case "removeThread":
                    // On success the current thread is cleared and the thread store reloaded
                    // before going back. If removal fails, the page is simply redrawn.
                    if (BaseThread.RemoveThread(thread))
                    {
                        BaseValues.SetCurrentThread(null);
                        BaseValues.ThreadDataStore.LoadDataStore();
                        Back();
                        return;
                    }
                    break;
            }
            // Answer, edit, remove and a failed thread removal all end here, redrawing from
            // freshly loaded posts.
            Render();
        }

        void Back()
        {
            BaseNavigation.NavigateThreadTabsRegions(_regionManager, BaseNavigation.ThreadTabsRegions.ThreadListHtmlView, null);
        }
    }
}
