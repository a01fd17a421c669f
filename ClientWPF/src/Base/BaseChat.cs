/*
 * Creates, lists, edits and messages chat rooms, which are topics tagged with the
 * IdentifieChatRoom marker, and loads their message lists for display. Most calls go through the
 * shared CurrentHost and CurrentChat, or through the host looked up from a chat's AppID.
 * AddChatRoom creates the topic, saves its member list, sets CurrentChat and then posts a first
 * message into it. That post relies on CurrentChat already being set. Senders pass the text to
 * UserInterfaceShared.SendMarkupTextMessage and then publish BaseNotifications events so views can
 * refresh. The chat and lounge list loaders share one counter of failed key waits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using static ClientWPF.Base.BaseValues;
using static ClientWPF.BaseCircle;
using EH = PAClientShared.EH;
using MessagesPCL;
using PAClientShared;
using Newtonsoft.Json;
using static ClientWPF.Base.BaseNotifications;
using System.Diagnostics;
using UI = PAClientShared.UserInterfaceShared;
using System.Windows;
using System.Reflection;
using System.Diagnostics.Eventing.Reader;

namespace ClientWPF.Base
{
    public static class BaseChat
    {
        #region New World Order
        /// <summary>
        /// Marker string passed to TopicCreate2 when a room is created. GetChatRooms compares
        /// topics' AdditionalDataJson against it, so changing it hides rooms created with the old
        /// value.
        /// </summary>
        public const string IdentifieChatRoom = "ChatRoom";
        public static string MsgIDToScrollTo { get; set; }

        static PAClientShared.IPALog m_log { get; set; }
        /// <summary>
        /// Created on first access and then reused for every later log call in this class.
        /// </summary>
        static PAClientShared.IPALog log { get { if (m_log == null) m_log = PAClientShared.Logging.GetClassLogger(""); return m_log; } }

        /// <summary>
        /// Counts calls to GetChatList and GetLoungeMessageList that find their topic still waiting
        /// for a key. Both methods share it, and nothing here resets it.
        /// </summary>
        static int TriesToGetKey;

        /// <summary>
        /// Add new chat room
        /// </summary>
        /// <param name="chatName"></param>
        /// <param name="participants"></param>
        /// <returns>isSuccessful</returns>
        public static bool AddChatRoom(string chatName, List<Models.Profile> participants)
        {
            // Steps run in a fixed order: create the topic, save its members, re-read the merged
            // topic, set CurrentChat, then post the greeting.
            // CreatePrivateChatIDForMasterProfileID reads CurrentChat right after a true result,
            // so the assignment must stay before the return.
            log.InfoFormat($"Start new Chat----------------------");
            string masterProfileID = PAClientShared.PrivAppConfig.DeviceProfileID;

            // The last argument tags the new topic as a chat room. The new topic's ID is read back
            // from ret.ObjectData1, cast to TopicPublicSettings.
            var ret = CurrentHost.TopicCreate2(chatName, "", masterProfileID, false, 1, null, IdentifieChatRoom);

            // Reuses the creation result text for the loading status, with the word "Topic"
            // replaced by "Chat".
            BaseNotifications.PublishLoadingStatus(ret.MessageText.Replace("Topic", "Chat"));
            log.InfoFormat($"{EH.MethodName()} Chat ID: {(ret.ObjectData1 as PAClientShared.TopicPublicSettings).ID}");

            var memberIDs = new List<string> { };
            foreach (var p in participants)
            {
                memberIDs.Add(p.ProfileId);
            }

            // The public settings carry the participants' profile IDs as members and this device's
            // profile ID as creator.
            PAClientShared.TopicPublicSettings settings = new PAClientShared.TopicPublicSettings()
            {
                MembersMasterProfileIDs = memberIDs,
                ID = (ret.ObjectData1 as PAClientShared.TopicPublicSettings).ID,
                CreatorID = masterProfileID
            };

            //Save the public settings
            Task.Factory.StartNew(() =>
            {
                // The Wait blocks the caller until the settings are saved. This lets
                // GetMergedTopicByID below see the saved topic.
                CurrentHost.SoMgr.SCU_ChannelAddUpdatePublicSettings(settings);
            }).Wait();

            var newMergedTopic = CurrentHost.GetMergedTopicByID(settings.ID);
            // A null merged topic is treated as a failed creation. The method logs it and returns
            // false without changing CurrentChat.
            if (newMergedTopic == null)
            {

                string strLogMessage = new StackFrame().GetMethod().Name + " could not find new channel, create must have failed for " + chatName;
                BaseNotifications.PublishLoadingStatus(strLogMessage);
                log.WarnFormat(strLogMessage);
                EH.StdLog("", log, 70000, null, false,10);
                return false;
            }

            var newChatModel = new Models.ChatModel(newMergedTopic);
            BaseNotifications.PublishPopulateMessageChat(newChatModel);
            // CurrentChat must be set before the next line, because the single-argument
            // SendChatMessage only posts to CurrentChat.
            CurrentChat = newChatModel.Chat;

            SendChatMessage("I've just created this new Chat");            
  
            return true;
        }
        #endregion

        public static List<PAClientShared.TopicMergedSettings> GetChatRooms()
        {
            // Uses CurrentHost; the overload below can query any host.
            return GetChatRooms(CurrentHost);
        }
        public static List<PAClientShared.TopicMergedSettings> GetChatRooms(PAClientShared.PrivAppHost host)
        {
            // Keeps only joined topics whose AdditionalDataJson equals the chat-room marker. Other
            // joined topics are left out.
            return host.GetTopicsUserIsJoinedTo().Where(w => w.PublicSettings.AdditionalDataJson == IdentifieChatRoom).ToList();
        }



        /// <summary>
        /// Fills chatModel's avatar, last-message text, date, names and star flag from the newest
        /// chat-stream message. The returned string is always empty, so callers read the results
        /// from chatModel.
        /// </summary>
        public static string GetLastMessage(ref Models.ChatModel chatModel)
        {
            var ret = string.Empty;

            var timer = new PAClientShared.ElapsedTimer(EH.MethodName());
            // LastOrDefault picks the final element in the returned order. That element is taken
            // as the newest message, and an empty result means no message yet.
            var lastMessage = CurrentHost.GetMessagesWithUserIdForObjectContext(chatModel.Chat.TopicID, MessageWithUserID.ChatStreamRelatedMessageTypes, timer).LastOrDefault();

            // Starts from the creator's thumbnail. For a two-member chat, this is replaced below.
            chatModel.Avatar = BaseProfile.ThumbnailBase64(chatModel.Chat.CreatedByUsername);

            string displayName = null;
            string cleanLastMsg = "";
            if (lastMessage != null)
            {
                // Converts markup to plain text. Each closing paragraph tag becomes a space
                // marker, then every tag is removed and the markers become spaces. Example:
                // "<p>Hi</p><p>there</p>" becomes "<p>Hi&nbsp;<p>there&nbsp;", then
                // "Hi&nbsp;there&nbsp;", then "Hi there ".
                var older = lastMessage.MarkupText.Replace("</p>", "&nbsp;");
                cleanLastMsg = System.Text.RegularExpressions.Regex.Replace(older, "<.*?>", string.Empty);
                cleanLastMsg = cleanLastMsg.Replace("&nbsp;", " ");

                // A message with no text left after stripping tags, but with an image tag, is
                // summarized by the camera label instead of an empty line.
                if (cleanLastMsg.Trim().IsNullEmpty() && lastMessage.MarkupText.Contains("<img"))
                {
                    cleanLastMsg = "📷 added";
                }

                chatModel.LastMessage = BaseProfile.GetUserName(lastMessage.UserID) + ": " + cleanLastMsg;

                chatModel.LastDate = lastMessage.MsgTime;
                // Separate author label for the list row, built from the name passed through
                // ChopStringAtFirstPositionOf(" ") and followed by ": ".
                displayName = BaseProfile.GetUserName(lastMessage.UserID).ChopStringAtFirstPositionOf(" ") + ": ";
            }
            else
            {
                // With no messages, the row shows who created the chat and the chat's creation
                // date. cleanLastMsg is set to this too, so a two-member chat keeps this text
                // below.
                chatModel.LastMessage = "New chat created by " + BaseProfile.GetUserName(chatModel.Chat.CreatedByUsername);
                cleanLastMsg = chatModel.LastMessage;
                chatModel.LastDate = chatModel.Chat.DateCreated;
            }
            chatModel.Chat.AppID = CurrentHost.AppID;
            chatModel.ChatRoomName = chatModel.Chat.DisplayName;
            chatModel.LastChatDisplayName = displayName;
            // A chat counts as starred when GetUserStars returns more than zero for its topic.
            chatModel.IsStarred = CurrentHost.GetUserStars(chatModel.Chat.TopicID) > 0;
            // Exactly two members is treated as one-to-one: name and avatar come from the member
            // who is not one of this user's devices, and the text loses its author prefix. If both
            // IDs are this user's devices, the first member is used.
            if (chatModel.Chat.ListOfUsers.Count == 2)
            {
                var id = chatModel.Chat.ListOfUsers.Where(x => !BaseProfile.IsThisOneOfMyDevices(x)).FirstOrDefault() ?? chatModel.Chat.ListOfUsers[0];
                chatModel.ChatRoomName = BaseProfile.GetUserName(id);
                chatModel.LastChatDisplayName = null;
                chatModel.Avatar = BaseProfile.ThumbnailBase64(id);
                //change Room Name of real chat also:
                chatModel.Chat.DisplayName = chatModel.ChatRoomName;
                //rebuild LAstMessage
                chatModel.LastMessage = cleanLastMsg;
            }



            // Always string.Empty.
            return ret;
        }


        /// <summary>
        /// Like GetLastMessage but reads from the host of appID instead of CurrentHost, and only
        /// sets Avatar, LastMessage and LastDate. With no messages, only the creator avatar is set
        /// and the other fields keep their previous values.
        /// </summary>
        public static string GetLastMessageWithHostID(ref Models.ChatModel chatModel, string appID)
        {
            var ret = string.Empty;

            var timer = new PAClientShared.ElapsedTimer(EH.MethodName());
            var privappHostFromAppID = BaseCircle.GetPrivappHostFromAppID(appID);
            var lastMessage = privappHostFromAppID.GetMessagesWithUserIdForObjectContext(chatModel.Chat.TopicID, MessageWithUserID.ChatStreamRelatedMessageTypes, timer).LastOrDefault();


            chatModel.Avatar= BaseProfile.ThumbnailBase64(chatModel.Chat.CreatedByUsername);

            if (lastMessage != null)
            {               
                var older = lastMessage.MarkupText.Replace("</p>", "&nbsp;");
                var cleanLastMsg = System.Text.RegularExpressions.Regex.Replace(older, "<.*?>", string.Empty);
                cleanLastMsg = cleanLastMsg.Replace("&nbsp;", " ");
                
                
                 // The author ID may be a master profile ID or a device ID, so both lookups are
                 // tried; an author found by neither gets no name, as in GetLastMessage.
                 var authorUserMP = privappHostFromAppID.PeerCache.GetMasterProfileByID(lastMessage.UserID) ?? privappHostFromAppID.PeerCache.GetMasterProfileForDeviceID(lastMessage.UserID);

                // The text is always prefixed with the author's display name and ": ", including
                // in two-member chats.
                chatModel.LastMessage = authorUserMP?.MasterProfileDisplayName + ": " + cleanLastMsg;
                
                chatModel.LastDate = lastMessage.MsgTime;                
            }            
         


            return ret;
        }

        /// <summary>
        /// Posts into CurrentChat on CurrentHost, and does nothing while CurrentChat is null.
        /// AddChatRoom uses it for its greeting.
        /// </summary>
        [Obsolete("Is Deprecated use SendChatMessage with parameter ChatModel")]
        public static void SendChatMessage(string message)
        {
            if (CurrentChat != null)
            {
                ChatHostType chatHostType = ChatHostType.Chat;
                // An empty DocumentCommentDetails is always serialized, so the JSON argument is
                // never left empty.
                DocumentCommentDetails docCommentDetails = new DocumentCommentDetails();
                string fmapID = string.Empty;
                string msgIDEdited = "";
                string commentThreadID = "";
                EventHandler onMessageEntered = null;
                MessageSubTypes msgSubType = UI.GetMsgSubType(chatHostType);
                string docCommentDetailsJSON = string.Empty;
                if (docCommentDetails != null)
                {
                    docCommentDetailsJSON = JsonConvert.SerializeObject(docCommentDetails);
                }
                // Message text is written to the log only when debug logging is on; otherwise only
                // its length is logged.
                string forLogs = PAClientShared.Logging.IsDebug() ? message : string.Empty;
                log.InfoFormat("{0}about to SendMarkupTextMessage  len:{1} ===> {2}", EH.MethodName(), message.Length, forLogs);
                var ret = UI.SendMarkupTextMessage(MessageTypes.QandA_Answer, msgSubType, CurrentHost, message, CurrentChat.TopicID, commentThreadID, msgIDEdited, docCommentDetailsJSON);
                if (onMessageEntered != null)
                    onMessageEntered(null, new ViewModels.Message.ChatListMessageHtmlViewModel.CommentEnteredEventArgs(ret));
                // Publishes a model built from the sent message returned by the send call, so open
                // views can add it.
                BaseNotifications.PublishPopulateMessageChat(new Models.ChatModel(ret));
            }
        }

        /// <summary>
        /// Sends on the host found from the chat's AppID and publishes no notification afterwards.
        /// Null chatModel is ignored.
        /// </summary>
        public static void SendChatMessage(Models.ChatModel chatModel, string message)
        {

            if (chatModel != null)
            {
                var host = BaseCircle.GetPrivappHostFromAppID(chatModel.Chat.AppID);
                ChatHostType chatHostType = ChatHostType.Chat;
                DocumentCommentDetails docCommentDetails = new DocumentCommentDetails();
                string fmapID = string.Empty;
                string msgIDEdited = "";
                string commentThreadID = "";
                EventHandler onMessageEntered = null;
                MessageSubTypes msgSubType = UI.GetMsgSubType(chatHostType);
                string docCommentDetailsJSON = string.Empty;
                if (docCommentDetails != null)
                {
                    docCommentDetailsJSON = JsonConvert.SerializeObject(docCommentDetails);
                }
                string forLogs = PAClientShared.Logging.IsDebug() ? message : string.Empty;
                log.InfoFormat("{0}about to SendMarkupTextMessage  len:{1} ===> {2}", EH.MethodName(), message.Length, forLogs);
                var ret = UI.SendMarkupTextMessage(MessageTypes.QandA_Answer, msgSubType, host, message, chatModel.Chat.TopicID, commentThreadID, msgIDEdited, docCommentDetailsJSON);
                if (onMessageEntered != null)
                    onMessageEntered(null, new ViewModels.Message.ChatListMessageHtmlViewModel.CommentEnteredEventArgs(ret));
            }
        }

        /// <summary>
        /// Guarded by CurrentChat rather than chatModel. Sends chatModel.MessageText to chatModel's
        /// topic on the host of its AppID, then publishes the returned message.
        /// </summary>
        public static void SendChatMessage(Models.ChatModel chatModel)
        {
            if (CurrentChat != null)
            {
                MessageSubTypes msgSubType = UI.GetMsgSubType(ChatHostType.Chat);
                var host = BaseCircle.GetPrivappHostFromAppID(chatModel.Chat.AppID);
                DocumentCommentDetails docCommentDetails = new DocumentCommentDetails();
                string fmapID = string.Empty;
                string commentThreadID = "";
                string msgIDEdited = "";
                EventHandler onMessageEntered = null;
                string docCommentDetailsJSON = string.Empty;
                if (docCommentDetails != null)
                {
                    docCommentDetailsJSON = JsonConvert.SerializeObject(docCommentDetails);
                }
                string forLogs = PAClientShared.Logging.IsDebug() ? chatModel.MessageText : string.Empty;
                log.InfoFormat("{0}about to SendMarkupTextMessage  len:{1} ===> {2}", EH.MethodName(), chatModel.MessageText.Length, forLogs);
                var ret = UI.SendMarkupTextMessage(MessageTypes.QandA_Answer, msgSubType, host, chatModel.MessageText, chatModel.Chat.TopicID, commentThreadID, msgIDEdited, docCommentDetailsJSON);
                if (onMessageEntered != null)
                    onMessageEntered(null, new ViewModels.Message.ChatListMessageHtmlViewModel.CommentEnteredEventArgs(ret));
                BaseNotifications.PublishPopulateMessageChat(new Models.ChatModel(ret));
            }
        }

        /// <summary>
        /// Uses the chat's own host, falling back to CurrentHost when the AppID lookup returns
        /// null. It publishes a model built from the chat itself rather than from the returned
        /// message.
        /// </summary>
        public static void SendMessageWithText(string messageText, Models.Chat chat)
        {
            if (chat != null)
            {
                ChatHostType chatHostType = ChatHostType.Chat;
                DocumentCommentDetails docCommentDetails = new DocumentCommentDetails();
                string fmapID = string.Empty;
                string commentThreadID = "";
                string msgIDEdited = "";
                EventHandler onMessageEntered = null;
                MessageSubTypes msgSubType = UI.GetMsgSubType(chatHostType);
                string docCommentDetailsJSON = string.Empty;
                if (docCommentDetails != null)
                {
                    docCommentDetailsJSON = JsonConvert.SerializeObject(docCommentDetails);
                }
                string forLogs = PAClientShared.Logging.IsDebug() ? messageText : string.Empty;
                log.InfoFormat("{0}about to SendMarkupTextMessage  len:{1} ===> {2}", EH.MethodName(), messageText.Length, forLogs);
                var host = BaseCircle.GetPrivappHostFromAppID(chat.AppID) ?? CurrentHost;
                var ret = UI.SendMarkupTextMessage(MessageTypes.QandA_Answer, msgSubType, host, messageText, chat.TopicID, commentThreadID, msgIDEdited, docCommentDetailsJSON);
                if (onMessageEntered != null)
                    onMessageEntered(null, new ViewModels.Message.ChatListMessageHtmlViewModel.CommentEnteredEventArgs(ret));
                BaseNotifications.PublishPopulateMessageChat(new Models.ChatModel(chat));
            }
        }

        /// <summary>
        /// Sends the new text as an EditChatMessage with the chat's MsgID, and returns true only
        /// when the send returns a message. GetChatList later matches such edits to their target
        /// message through Context. A missing host gives false, and any exception is logged and
        /// also gives false.
        /// </summary>
        public static bool EditMessage(Models.ChatModel chatModel)
        {
            bool ret = false;
            var msgSubType = UI.GetMsgSubType(ChatHostType.Chat);
            try
            {
                var host = BaseCircle.GetPrivappHostFromAppID(chatModel.Chat.AppID);

                    if (host != null)
                {
                    var sendResult = UI.SendMarkupTextMessage(MessageTypes.EditChatMessage, msgSubType, host, chatModel.MessageText, chatModel.Chat.TopicID, chatModel.Chat.MsgID, "", string.Empty);
                    if (sendResult != null)
                        ret = true;
                }
            }
            catch (Exception ex)
            {
                EH.StdLogException(Logging.GetClassLogger("App"), ex);
            }
            return ret;
        }

        /// <summary>
        /// Rename a chat room and update its members
        /// </summary>
        /// <returns>isSuccessful</returns>
        public static bool EditChatRoom(string chatName, List<Models.Profile> participants, Models.Chat chat)
        {
            // Requires a chat with an AppID and at least two participants, otherwise nothing
            // changes and false is returned. The list given replaces the member list entirely.
            if (chat == null || chat.AppID.IsNullEmpty())
                return false;

            if (participants == null || participants.Count < 2)
                return false;

            var memberIDs = new List<string>();
            foreach (var p in participants)
            {
                memberIDs.Add(p.ProfileId);
            }

            var host = BaseCircle.GetPrivappHostFromAppID(chat.AppID);
            if (host == null)
            {
                BaseNotifications.PublishErrorShowMessage("We had problems to edit the Chat, please try again");
                return false;
            }

            var topic = host.GetMergedTopicByID(chat.TopicID);
            if (topic == null)
            {
                BaseNotifications.PublishErrorShowMessage("We had problems to edit the Chat, please try again");
                return false;
            }

            topic.PublicSettings.MembersMasterProfileIDs = memberIDs;
            topic.PrivateSettings.Name = chatName;
            topic.PrivateSettings.ID = chat.TopicID;

            bool result = false;
            // Saves the public settings, then the private ones, blocking until both calls finish.
            // Only the public-settings result decides success.
            Task.Factory.StartNew(() =>
            {
                result = host.SoMgr.SCU_ChannelAddUpdatePublicSettings(topic.PublicSettings);
                host.SoMgr.SCU_ChannelAddUpdatePrivate(topic.PrivateSettings);
            }).Wait();

            if (!result)
            {
                log.WarnFormat("{0} could not find new channel, create must have failed for {1}", new StackFrame().GetMethod().Name, chatName);
                BaseNotifications.PublishErrorShowMessage("We had problems to edit the Chat, please try again");
                return false;
            }

            // The local display name is updated only after the public settings were saved.
            chat.DisplayName = chatName;
            return true;
        }


        /// <summary>
        /// Looks for an existing two-person chat with masterProfileID first, and creates one only
        /// if none is found. The result is still null when creation fails.
        /// </summary>
        public static string GetOrCreatePrivateChatIDForMasterProfileID(string masterProfileID)
        {
            var chatID = GetPrivateChatIDForMasterProfileID(masterProfileID);
            if (chatID == null)
                chatID = CreatePrivateChatIDForMasterProfileID(masterProfileID);
            return chatID;
        }
        /// <summary>
        /// Shows the chat list with the chat whose ID is chatID open.
        /// </summary>
        public static void OpenChat(Prism.Regions.IRegionManager regionManager, string chatID)
        {
            BaseNavigation.NavigateThreadTabsRegions(regionManager, BaseNavigation.Regions.ChatView, new Prism.Regions.NavigationParameters { { "ChatID", chatID } });
        }

        /// <summary>
        /// Returns the ID of the first chat room whose member list has exactly two entries and
        /// contains both masterProfileID and this user's ProfileId. If masterProfileID is this
        /// user's own ID, any two-member room that includes the user matches.
        /// </summary>
        public static string GetPrivateChatIDForMasterProfileID(string masterProfileID)
        {
            String ret = null;

            foreach (var topic in GetChatRooms())
            {
                if (topic.PublicSettings.MembersMasterProfileIDs.Count == 2)
                {
                    if (topic.PublicSettings.MembersMasterProfileIDs.Contains(masterProfileID) &&
                        topic.PublicSettings.MembersMasterProfileIDs.Contains(MyProfile.ProfileId))
                    {
                        ret = topic.PublicSettings.ID;
                        break;
                    }
                }

            }

            return ret;
        }

        /// <summary>
        /// Names the room "&lt;their name&gt; &amp; &lt;my name&gt;". It reads the ID from
        /// CurrentChat, which AddChatRoom sets before returning true.
        /// </summary>
        private static String CreatePrivateChatIDForMasterProfileID(string masterProfileID)
        {
            String ret = null;

            var prof = BaseProfile.LoadProfileFromID(masterProfileID);
            var profs = new List<Models.Profile>() { prof, BaseValues.MyProfile };
            if (AddChatRoom(prof.Name + " & " + MyProfile.Name, profs) == true)
            {
                ret = BaseValues.CurrentChat.TopicID;
            }

                return ret;
        }


        /// <summary>
        /// Returns an empty list while the topic's key is not yet available. Messages always come
        /// from CurrentHost, whatever AppID the chat carries.
        /// </summary>
        public static List<Models.ThreadDetailsModel> GetChatList(Models.Chat chat)
        {
            var chatList = new List<Models.ThreadDetailsModel>();

            var host = CurrentHost;


            PAClientShared.ClientSideMessageCache msgCache = new PAClientShared.ClientSideMessageCache(host);
            if (msgCache.IsWaitingForTopicKey(chat.TopicID))
            {
                //Is Waiting !
                TriesToGetKey++;

                // Every seventh waiting call clears the message cache and shows the error, e.g.
                // calls 7, 14 and 21. Because the counter is shared, calls from
                // GetLoungeMessageList count toward this too.
                if (TriesToGetKey % 7 == 0)
                {
                    msgCache.Clear();
                    //there is something wrong, so we clear
                    BaseNotifications.PublishErrorShowMessage("We could not get the Key (maybe you do not have access to this chat) or it is just taking longer for the sync process to finish so we can decrypt its content. Try again in a minute or two");
                }
            }
            else
            {
                //normal case
                var timer = new PAClientShared.ElapsedTimer(new StackFrame().GetMethod().Name);
                var msgs = host.GetMessagesWithUserIdForObjectContext(chat.TopicID, MessageWithUserID.ChatStreamRelatedMessageTypes, timer);
                // An edit (whose Context is the edited message) shows as that message's new text.
                var edits = msgs.Where(m => m.MsgType == (int)MessageTypes.EditChatMessage).ToList();
                // Edit messages are dropped from the list, and each remaining message shows the
                // text of the last edit whose Context equals its MsgID. Example: message A edited
                // by E1 then E2 is shown once, with E2's text. The text change is made on the
                // result of GetClone rather than on the message itself.
                chatList = Models.ThreadDetailsModel.PopulateFromMessageWithUserID(msgs.Except(edits).Select(m => { var c = m.GetClone(); c.MarkupText = edits.LastOrDefault(e => e.Context == m.MsgID)?.MarkupText ?? m.MarkupText; return c; }).ToList());
            }

            

            return chatList;
        }

        /// <summary>
        /// Loads lounge posts for topicID from CurrentHost, with the same key-wait handling and
        /// shared counter as GetChatList.
        /// </summary>
        public static List<Models.ThreadDetailsModel> GetLoungeMessageList(string topicID)
        {
            var msgList = new List<Models.ThreadDetailsModel>();

            var host = CurrentHost;


            PAClientShared.ClientSideMessageCache msgCache = new PAClientShared.ClientSideMessageCache(host);
            if (msgCache.IsWaitingForTopicKey(topicID))
            {
                //Is Waiting !
                TriesToGetKey++;

                if (TriesToGetKey % 7 == 0)
                {
                    msgCache.Clear();
                    //there is something wrong, so we clear
                    BaseNotifications.PublishErrorShowMessage("We could not get the Key (maybe you do not have access to this topic) or it is just taking longer for the sync process to finish so we can decrypt its content. Try again in a minute or two");

                }
            }
            else
            {
                //normal case
                var timer = new PAClientShared.ElapsedTimer(new StackFrame().GetMethod().Name);
                List<MessageSubTypes> listOfSEarchTypes = new List<MessageSubTypes>() { MessageSubTypes.COMMUNICATION_LOUNGE_POST };
                // Only notify-worthy message types with the lounge-post subtype are requested, and
                // topicID is passed both as the context and as a later argument.
                msgList = Models.ThreadDetailsModel.PopulateFromMessageWithUserID(host.GetMessagesWithUserIdForObjectContext(topicID, MessageWithUserID.QandA_NotifyWorthyMessageTypes, timer, null, topicID, listOfSEarchTypes));
                
                //sort by message time:
                msgList.Sort(delegate (Models.ThreadDetailsModel cm1, Models.ThreadDetailsModel cm2)
                {
                    // Orders posts oldest first. List.Sort is not stable, so posts with equal
                    // MsgTime may come out in any order.
                    return cm1.ThreadDetail.MsgTime.CompareTo(cm2.ThreadDetail.MsgTime);
                });

            }



            return msgList;
        }


        

        /// <summary>
        /// Returns the sent message, or null when topicID is null or empty. Nothing is published,
        /// so the caller must refresh the list itself.
        /// </summary>
        public static MessageWithUserID SendLoungeMessageWithText(string messageText, string topicID)
        {
            if (topicID.NotNullEmpty())
            {
                DocumentCommentDetails docCommentDetails = new DocumentCommentDetails();
                string fmapID = string.Empty;
                // The topic ID is also passed as the parent message ID, so lounge posts hang
                // directly off the topic.
                string parentMsgID = topicID;
                string msgIDEdited = "";               
                MessageSubTypes msgSubType = MessageSubTypes.COMMUNICATION_LOUNGE_POST;
                string docCommentDetailsJSON = string.Empty;
                if (docCommentDetails != null)
                {
                    docCommentDetailsJSON = JsonConvert.SerializeObject(docCommentDetails);
                }
                string forLogs = PAClientShared.Logging.IsDebug() ? messageText : string.Empty;
                log.InfoFormat("{0}about to SendMarkupTextMessage  len:{1} ===> {2}", EH.MethodName(), messageText.Length, forLogs);
                var host = BaseValues.CurrentHost;
                return UI.SendMarkupTextMessage(MessageTypes.CommunicationLoungePost, msgSubType, host, messageText, topicID, parentMsgID, msgIDEdited, docCommentDetailsJSON);
            }
            else
            {
                return null;
            }
        }




    }
}
