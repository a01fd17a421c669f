using ClientWPF.Base;
using MessagesPCL;
using PAClientShared;
using System;

namespace ClientWPF.Models
{
    /// <summary>
    /// A chat room as listed, with its last message; MessageText is the text to send or edit.
    /// </summary>
    public class ChatModel : BaseModel
    {
        public Chat Chat { get; set; }
        public string Avatar { get; set; }
        public string LastMessage { get; set; }
        public DateTime LastDate { get; set; }
        public string ChatRoomName { get; set; }
        public string LastChatDisplayName { get; set; }
        public bool IsStarred { get; set; }
        public string MessageText { get; set; }

        /// <summary>
        /// The chat room of a topic of the current circle.
        /// </summary>
        public ChatModel(TopicMergedSettings topic)
        {
            Chat = new Chat
            {
                TopicID = topic.PublicSettings.ID,
                AppID = BaseValues.CurrentHost.AppID,
                DisplayName = topic.PrivateSettings?.Name,
                CreatedByUsername = topic.PublicSettings.CreatorID,
                DateCreated = topic.PublicSettings.DateCreated,
                ListOfUsers = topic.PublicSettings.MembersMasterProfileIDs
            };
            ChatRoomName = Chat.DisplayName;
        }

        /// <summary>
        /// A message sent to a chat room.
        /// </summary>
        public ChatModel(MessageWithUserID msg)
        {
            Chat = new Chat { TopicID = msg.ChannelID, AppID = msg.AppID, MsgID = msg.MsgID };
            MessageText = msg.MarkupText;
            LastMessage = msg.MarkupText;
            LastDate = msg.MsgTime;
        }

        public ChatModel(Chat chat)
        {
            Chat = chat;
            ChatRoomName = chat.DisplayName;
        }
    }
}
