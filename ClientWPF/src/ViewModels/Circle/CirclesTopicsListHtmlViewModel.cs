/*
 * Renders the sidebar as HTML in a WebView2 and turns clicks in it into selections. Render lists
 * every circle, bold when current, followed by its joined topics other than chat rooms, bold when
 * current. Rows carry the action and an ID; Clicked switches the circle when needed and, for a
 * topic, selects it and reloads the threads. The page is rebuilt when the circle list, the
 * selected topic or joined topics change.
 */
using ClientWPF.Base;
using ClientWPF.Models;
using Microsoft.Web.WebView2.Wpf;
using PAClientShared;
using Prism.Events;
using Prism.Mvvm;
using System.Linq;
using System.Text;
using static ClientWPF.ViewModels.Message.MessagePage;

namespace ClientWPF.ViewModels.Circle
{
    /// <summary>
    /// The sidebar: every circle with the topics joined in it; a click selects the circle, or the
    /// topic in its circle.
    /// </summary>
    public class CirclesTopicsListHtmlViewModel : BindableBase
    {
        WebView2 _webBrowser;

        public CirclesTopicsListHtmlViewModel(IEventAggregator eventAggregator)
        {
            // The payloads are ignored; each event triggers a full redraw from BaseValues.
            eventAggregator.GetEvent<UpdateCircleListEvent>().Subscribe(hosts => Render());
            eventAggregator.GetEvent<TopicSelectedEvent>().Subscribe(topic => Render());
            eventAggregator.GetEvent<TopicJoinedOrLeavedEvent>().Subscribe(topic => Render());
        }

        /// <summary>
        /// Called by the view once the browser's core exists.
        /// </summary>
        public void InitializeWebBrowser(WebView2 webBrowser)
        {
            _webBrowser = webBrowser;
            // Registers Clicked as the handler for clicks in the page, then draws the first page.
            OnClick(webBrowser, Clicked);
            Render();
        }

        void Render()
        {
            var html = new StringBuilder();
            foreach (CircleModel circle in BaseValues.CircleDataStore.AllListLicenseCirclesForView)
            {
                string appID = circle.Host.AppID;
                html.Append($"<div class='row' data-a='circle' data-id='{Text(appID)}'>{(circle.Host == BaseValues.CurrentHost ? "<b>" + Text(circle.Name) + "</b>" : Text(circle.Name))}</div>");
                // Chat-room topics are kept out of the sidebar.
                foreach (TopicMergedSettings t in circle.Host.GetTopicsUserIsJoinedTo().Where(t => t.PublicSettings.AdditionalDataJson != BaseChat.IdentifieChatRoom))
                {
                    string name = t.PublicSettings.ID == BaseValues.CurrentTopic?.Topic.TopicID ? "<b># " + Text(t.PrivateSettings.Name) + "</b>" : "# " + Text(t.PrivateSettings.Name);
                    // The ID is "appID|topicID", which Clicked splits back into its two parts.
                    html.Append($"<div style='padding-left:16px' data-a='topic' data-id='{Text(appID + "|" + t.PublicSettings.ID)}'>{name}</div>");
                }
            }
            Show(_webBrowser, html.ToString());
        }

        void Clicked(string action, string id, string text)
        {
            // Example: "A1|T7" gives ids[0] "A1" and ids[1] "T7"; a circle row has only "A1", and
            // ids[1] is read only for topics.
            string[] ids = id.Split('|');
            PrivAppHost host = BaseCircle.GetPrivappHostFromAppID(ids[0]);
            // Switches circle only when the clicked one differs, so a topic click in the current
            // circle does not announce a circle change.
            if (host != BaseValues.CurrentHost)
            {
                BaseValues.SetCurrentHost(host);
                BaseNotifications.PublishCreatedOrJoinOrSelectedCircle(host);
            }
            if (action != "topic")
                return;
            // The circle is switched first so that the current circle's topic list is the one
            // searched; a missing ID gives null.
            TopicModel topic = BaseValues.TopicDataStore.AllJoinedTopicsListFromCurrentCircle.FirstOrDefault(t => t.Topic.TopicID == ids[1]);
            BaseValues.TopicDataStore.SetTopicSelected(topic);
            BaseValues.SetCurrentTopic(topic);
            // Runs after SetTopicSelected because ThreadDataStore reads the selected topic.
            BaseValues.ThreadDataStore.LoadDataStore();
            BaseNotifications.PublishTopicSelected(topic);
        }
    }
}
