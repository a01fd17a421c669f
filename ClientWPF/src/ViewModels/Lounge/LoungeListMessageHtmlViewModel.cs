/*
 * Renders a topic's lounge as HTML in a WebView2 and sends new posts. _topic starts as the current
 * topic and is replaced by the dialog parameter or by either topic event. Each such change, and
 * each chat message pushed from the service, leads to Render, which reloads the posts. Render does
 * nothing until InitializeWebBrowser has stored the browser. The click handler sends the post
 * box's text to the current _topic.
 */
using ClientWPF.Base;
using ClientWPF.Models;
using Microsoft.Web.WebView2.Wpf;
using Prism.Events;
using Prism.Navigation;
using Prism.Services.Dialogs;
using static ClientWPF.ViewModels.Message.MessagePage;

namespace ClientWPF.ViewModels.Lounge
{
    /// <summary>
    /// A topic's lounge posts and posting to it: the current topic as a tab, the "TopicModel"
    /// given as a dialog, or the topic of OpenTopicLoungeEvent.
    /// </summary>
    public class LoungeListMessageHtmlViewModel : DialogViewModel, IDestructible
    {
        readonly IEventAggregator _events;
        /// <summary>
        /// Read at construction, so a view created before any topic is chosen starts with null and
        /// shows the prompt.
        /// </summary>
        TopicModel _topic = BaseValues.CurrentTopic;

        public LoungeListMessageHtmlViewModel(IEventAggregator events)
        {
            Title = "Lounge";
            _events = events;
            // Every chat message from the service triggers a full redraw, whichever lounge it
            // belongs to.
            events.GetEvent<ChatMessageAddedFromServiceNotificationEvent>().Subscribe(Render);
            events.GetEvent<OpenTopicLoungeEvent>().Subscribe(ShowTopic);
            events.GetEvent<TopicSelectedEvent>().Subscribe(ShowTopic);
        }

        /// <summary>
        /// Called both by Prism through IDestructible and on dialog close, so the subscriptions end
        /// either way.
        /// </summary>
        public void Destroy()
        {
            _events.GetEvent<ChatMessageAddedFromServiceNotificationEvent>().Unsubscribe(Render);
            _events.GetEvent<OpenTopicLoungeEvent>().Unsubscribe(ShowTopic);
            _events.GetEvent<TopicSelectedEvent>().Unsubscribe(ShowTopic);
        }

        public override void OnDialogOpened(IDialogParameters parameters)
        {
            // Without the key, the topic stays as it was: the current topic or the last one set by
            // an event.
            if (parameters.ContainsKey("TopicModel"))
                _topic = parameters.GetValue<TopicModel>("TopicModel");
            Render();
        }

        public override void OnDialogClosed()
        {
            Destroy();
        }

        WebView2 _webBrowser;

        /// <summary>
        /// Called by the view once the browser's core exists.
        /// </summary>
        public void InitializeWebBrowser(WebView2 webBrowser)
        {
            _webBrowser = webBrowser;
            // Every click on the page, whatever its action, is sent to Clicked.
            OnClick(webBrowser, Clicked);
            Render();
        }

        void ShowTopic(TopicModel topic)
        {
            _topic = topic;
            Render();
        }

        void Render()
        {
            if (_webBrowser == null)
                return;
            string topicID = _topic?.Topic?.TopicID;
            // With no TopicID there is nothing to load, so only a prompt is shown. Otherwise the
            // page holds the title, the posts, a text box and a Post button.
            Show(_webBrowser, topicID == null ? "<p class='muted'>Choose a topic to see its lounge.</p>"
                : $"<h3>{Text(_topic.Topic.DisplayName)}</h3>" + Posts(BaseChat.GetLoungeMessageList(topicID)) + Box("post") + Button("post", "", "Post", "post"));
        }

        void Clicked(string action, string id, string text)
        {
            // Action and id are ignored, so only the text matters. Blank text is refused before
            // anything is sent.
            if (string.IsNullOrWhiteSpace(text))
            {
                BaseNotifications.PublishErrorShowMessage("Write a message first.");
                return;
            }
            // The text goes through Markup before sending, and Render then redraws from the
            // freshly loaded list.
            BaseChat.SendLoungeMessageWithText(Markup(text), _topic.Topic.TopicID);
            Render();
        }
    }
}
