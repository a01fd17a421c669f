/*
 * Wraps one comment on a project item as a message kept by the host. A new comment is sent with
 * its text as the body and the item ID as context, and the saved message's ID becomes CommentID. A
 * received message is read back through the same fields, and SetComment sends an edit aimed at
 * CommentID.
 */
namespace PAClientShared
{
    using MessagesPCL;
    using System;

    public class ProjectMgtComment : BaseMsgWithHostAndTopic
    {
        /// <summary>
        /// ID of the item the comment belongs to, carried in the message context.
        /// </summary>
        private string m_itemID;
        private string m_commentID;

        public string CommentID
        {
            get
            {
                return m_commentID;
            }
        }

        public string Comment
        {
            get; private set;
        }

        public ProjectMgtComment(PrivAppHost host, string topicID, string itemID, string comment) : base(host, topicID)
        {
            using (MethodLoggerX.Log(""))
            {
                try
                {
                    Comment = comment;
                    m_itemID = itemID;

                    MessageWithUserID msg = m_host.SaveMessageSendEncrypted(MessageTypes.ProjectMgtItemComment, MessageSubTypes.ProjMgt, Comment, TopicID, m_itemID, "", "");

                    LoadFromMsg(msg);
                    // CommentID exists only once LoadFromMsg has filled MsgID; failures are
                    // rethrown, so ProjectMgtItem.AddComment adds nothing when the send fails.
                    m_commentID = MsgID;
                }
                catch (Exception ex)
                {
                    EH.StdLogException(BaseMsgForWrapper.log, ex);
                    throw;

                }
            }
        }

        /// <summary>
        /// Rebuilds from a received message; errors are logged and not thrown on, leaving any field
        /// not yet read unset.
        /// </summary>
        public ProjectMgtComment(PrivAppHost host, MessageWithUserID msg) : base(host, msg.ChannelID)
        {
            using (MethodLoggerX.Log(""))
            {
                try
                {
                    LoadFromMsg(msg);
                    m_commentID = MsgID;
                    Comment = MarkupText;
                    m_itemID = Context;
                }
                catch (Exception ex)
                {
                    EH.StdLogException(BaseMsgForWrapper.log, ex);
                }
            }
        }

        /// <summary>
        /// The local text changes only after the send; a failure is logged and leaves it as it was.
        /// </summary>
        public void SetComment(string comment)
        {
            using (MethodLoggerX.Log(""))
            {
                try
                {
                    m_host.SaveMessageSendEncrypted(MessageTypes.ProjectMgtEdit, MessageSubTypes.ProjMgt, comment, TopicID, m_commentID, "", "");

                    Comment = comment;
                }
                catch (Exception ex)
                {
                    EH.StdLogException(BaseMsgForWrapper.log, ex);
                }
            }
        }
    }
}
