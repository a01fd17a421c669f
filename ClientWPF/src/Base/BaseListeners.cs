/*
 * Routes a host's events into BaseUIControl flags. SetupPVPeerEventHandlers attaches three
 * handlers to a host. Each handler ignores hosts other than BaseValues.CurrentHost, sets the flag
 * for the kind of change and increments BaseUIControl.Counter, which marks that something changed.
 * Before that filter, real-time messages from other users are shown as desktop notifications
 * whatever circle is current.
 */
using ClientWPF.Models;
using MessagesPCL;
using PAClientShared;

namespace ClientWPF.Base
{
    /// <summary>
    /// Turns what reaches a host (messages, member and file changes) into BaseUIControl flags for
    /// the circle on screen.
    /// </summary>
    public static class BaseListeners
    {
        public static void SetupPVPeerEventHandlers(PrivAppHost host)
        {
            // Removing each handler before adding it keeps a host from holding it twice when setup
            // runs again.
            host.MessageChanged -= OnMessageChanged;
            host.MessageChanged += OnMessageChanged;
            host.MembersChanged -= OnMembersChanged;
            host.MembersChanged += OnMembersChanged;
            host.FileChanged -= OnFileChanged;
            host.FileChanged += OnFileChanged;
        }

        private static void OnMessageChanged(object sender, NewMessageEventArgs e)
        {
            var host = (PrivAppHost)sender;
            var msg = e.Msg;
            // Runs before the current-circle check, so pop-ups come from every circle, not only
            // the one on screen.
            if (msg.IsRealTimeMessage && !host.PeerCache.IsCurrentUser(msg.UserID)) ShowPopUp(host, msg);
            // Anything after this point concerns only the circle on screen.
            if (!IsCurrent(host)) return;
            switch ((MessageTypes)msg.MsgType)
            {
                case MessageTypes.THREAD:
                case MessageTypes.ThreadFollowerAdd:
                case MessageTypes.ThreadFollowerRemove:
                    BaseUIControl.IsThread = true;
                    break;
                case MessageTypes.THREAD_REMOVE:
                    BaseUIControl.IsThreadModify = true;
                    break;
                case MessageTypes.QandA_Answer:
                    // An answer in a topic marked as a chat room is a chat message; in any other
                    // topic it is a thread post.
                    if (host.GetMergedTopicByID(msg.ChannelID)?.PublicSettings.AdditionalDataJson == BaseChat.IdentifieChatRoom)
                    {
                        BaseUIControl.IsChat = true;
                        BaseUIControl.LastChat = new Chat { AppID = host.AppID, TopicID = msg.ChannelID };
                    }
                    else
                    {
                        // Updates the cached thread before the flag is raised, so views reading
                        // after the flag see the new post.
                        BaseThread.UpdateCachedThredModelFromMessage(msg);
                        BaseUIControl.IsThreadMsg = true;
                    }
                    break;
                case MessageTypes.EditChatMessage:
                    BaseUIControl.IsChatModify = true;
                    break;
                case MessageTypes.CommunicationLoungePost:
                    BaseUIControl.IsLoungeMsg = true;
                    break;
                case MessageTypes.FileAdd:
                case MessageTypes.FileDelete:
                case MessageTypes.FileNewRevision:
                    BaseUIControl.IsFiles = true;
                    break;
                // Other message types return early and leave Counter unchanged.
                default:
                    return;
            }
            // Counter rises once per handled change, whichever flag was set.
            BaseUIControl.Counter++;
        }

        /// <summary>
        /// Another member's post, live from any circle, as a desktop pop-up if the settings say so.
        /// </summary>
        private static void ShowPopUp(PrivAppHost host, MessageWithUserID msg)
        {
            var type = (MessageTypes)msg.MsgType;
            if (type != MessageTypes.QandA_Answer && type != MessageTypes.THREAD && type != MessageTypes.CommunicationLoungePost) return;
            // Drops everything between angle brackets and turns non-breaking-space entities into
            // spaces, so the pop-up shows plain text; null markup gives an empty body.
            string text = System.Text.RegularExpressions.Regex.Replace(msg.MarkupText ?? string.Empty, "<.*?>", string.Empty).Replace("&nbsp;", " ");
            BaseNotifications.ShowLocalNotification(Notifications.Wpf.NotificationType.Information, PaConverters.GetUserNameForDeviceProfileID(host, msg.UserID) + " - " + host.Settings.DisplayName, text, 0);
        }

        private static void OnMembersChanged(object sender, string topicID)
        {
            // Member changes in other circles are dropped; the topic ID is not used.
            if (!IsCurrent((PrivAppHost)sender)) return;
            BaseUIControl.IsMembers = true;
            BaseUIControl.Counter++;
        }

        private static void OnFileChanged(object sender, string localPath)
        {
            if (!IsCurrent((PrivAppHost)sender)) return;
            BaseUIControl.IsFiles = true;
            BaseUIControl.Counter++;
        }

        private static bool IsCurrent(PrivAppHost host)
        {
            // With no current host, the AppID is compared against null.
            return host.AppID == BaseValues.CurrentHost?.AppID;
        }
    }
}
