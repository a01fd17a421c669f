/*
 * Turns stored messages into typed objects of the Q&A and project models. LoadFromMsg assigns
 * every field of a MessageWithUserID to the wrapper, and SetIsOwner then asks the host's PeerCache
 * whether the sender is the current user. Subclasses add a host and topic, or expose a field under
 * another name. QandAConstants lists the message types the Q&A model works with.
 */
using MessagesPCL;
using System;
using System.Collections.Generic;

namespace PAClientShared
{
    /// <summary>
    /// An object of the Q&A and project models built over the message that carries it.
    /// </summary>
    public class BaseMsgForWrapper : MessageWithUserID
    {
        static IPALog m_log;
        /// <summary>
        /// Created on first use and shared by all subclasses.
        /// </summary>
        protected static IPALog log { get { if (m_log == null) { m_log = Logging.GetClassLogger("BaseMsgForWrapper"); } return m_log; } }

        public BaseMsgForWrapper Parent { get; set; }

        /// <summary>
        /// True when the message is the current user's, after SetIsOwner.
        /// </summary>
        public bool IsOwner { get; private set; }

        /// <summary>
        /// Must run before SetIsOwner, which reads UserID; later changes to msg are not reflected
        /// here.
        /// </summary>
        public void LoadFromMsg(MessageWithUserID msg)
        {
            UserID = msg.UserID;
            TargetUsers = msg.TargetUsers;
            AppID = msg.AppID;
            MsgType = msg.MsgType;
            MsgSubType = msg.MsgSubType;
            ChannelID = msg.ChannelID;
            ContextInt = msg.ContextInt;
            ObjectPath = msg.ObjectPath;
            Context = msg.Context;
            MsgTime = msg.MsgTime;
            MarkupText = msg.MarkupText;
            MsgID = msg.MsgID;
            Base64Data = msg.Base64Data;
            AdditionalDataJson = msg.AdditionalDataJson;
            State = msg.State;
            Encrypted = msg.Encrypted;
            Deleted = msg.Deleted;
            IsRealTimeMessage = msg.IsRealTimeMessage;
        }

        public void SetIsOwner(PrivAppHost host)
        {
            // IsOwner stays false until this runs, and it is recomputed from the current PeerCache
            // on each call.
            IsOwner = host.PeerCache.IsCurrentUser(UserID);
        }
    }

    public class BaseMsgWithHostAndTopic : BaseMsgForWrapper
    {
        protected PrivAppHost m_host;

        public string TopicID { get; private set; }

        /// <summary>
        /// Does not call LoadFromMsg, so the message fields stay at their defaults until the caller
        /// fills them.
        /// </summary>
        public BaseMsgWithHostAndTopic(PrivAppHost host, string topicID)
        {
            m_host = host;
            TopicID = topicID;
        }
    }

    public class QandAComment : BaseMsgForWrapper
    {
        public QandAComment(MessageWithUserID msg)
        {
            LoadFromMsg(msg);
        }
    }

    public class QandAVote : BaseMsgForWrapper
    {
        public QandAVote(MessageWithUserID msg)
        {
            LoadFromMsg(msg);
        }
    }

    /// <summary>
    /// A follower add or remove; the message text is the follower's master profile ID.
    /// </summary>
    public class QandAFollower : BaseMsgForWrapper
    {
        public QandAFollower(MessageWithUserID msg)
        {
            LoadFromMsg(msg);
        }

        /// <summary>
        /// Read from MarkupText on every access, so it follows any later change to it.
        /// </summary>
        public string FollowerID { get { return MarkupText; } }
    }

    public enum VoteStatus
    {
        NoVotes,
        VotedUp,
        VotedDown,
    }

    public static class QandAConstants
    {
        /// <summary>
        /// A public mutable static list: adding or removing a type here changes it for every
        /// caller.
        /// </summary>
        public static List<MessageTypes> QAndAMessageTypes = new List<MessageTypes>()
        {
            MessageTypes.Q_AND_A_QUESTION,
            MessageTypes.Q_AND_A_ANSWER,
            MessageTypes.Q_AND_A_COMMENT,
            MessageTypes.Q_AND_A_ANSWER_COMMENT,
            MessageTypes.Q_AND_A_UPVOTE,
            MessageTypes.Q_AND_A_DOWNVOTE,
            MessageTypes.Q_AND_A_ANSWER_UPVOTE,
            MessageTypes.Q_AND_A_ANSWER_DOWNVOTE,
            MessageTypes.Q_AND_A_ANSWER_SELECTED,
            MessageTypes.Q_AND_A_ANSWER_UNSELECTED,
            MessageTypes.Q_AND_A_ADD_FOLLOWER,
            MessageTypes.Q_AND_A_REMOVE_FOLLOWER,
            MessageTypes.Q_AND_A_FOLLOW_TOPIC,
            MessageTypes.Q_AND_A_UNFOLLOW_TOPIC,
        };
    }

    public class QuestionMetaData
    {
        public string Title { get; set; }
        public string Keywords { get; set; }
    }

    public class PJMItemDetails
    {
        public string Description { get; set; }
        public DateTime DueDate { get; set; }
        public string Keywords { get; set; }
    }
}
