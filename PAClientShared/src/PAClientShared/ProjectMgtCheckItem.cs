/*
 * Wraps one entry of a checklist as a project-management message kept by the host. A new entry is
 * created by sending an encrypted message whose text is the name and whose context is the parent
 * checklist ID, and the saved message's ID becomes CheckItemID. A received message is turned back
 * into an entry by reading the same fields. Checking, unchecking and renaming each send a further
 * message aimed at CheckItemID, and local state changes only after that send returns.
 */
namespace PAClientShared
{
    using MessagesPCL;
    using System;

    public class ProjectMgtCheckItem : BaseMsgWithHostAndTopic
    {
        /// <summary>
        /// ID of the parent checklist, sent as the message context on creation and read back from
        /// Context on receipt.
        /// </summary>
        private string m_checkListID;

        private string m_checkItemID;
      
        public string CheckItemID
        {
            get
            {
                return m_checkItemID;
            }
        }

        public string Name
        {
            get; set;
        }

        public bool IsChecked
        {
            get; private set;
        }

        public ProjectMgtCheckItem(PrivAppHost host, string topicID, string parentCheckListID, string checkItemName) : base(host, topicID)
        {
            using (MethodLoggerX.Log(""))
            {
                try
                {
                    m_checkListID = parentCheckListID;

                    Name = checkItemName;

                

                    MessageWithUserID msg = m_host.SaveMessageSendEncrypted(MessageTypes.ProjectMgtItemCheckListItem, MessageSubTypes.ProjMgt, checkItemName, TopicID, m_checkListID, "", "");

                    LoadFromMsg(msg);
                    // Any failure above is rethrown, so callers such as
                    // ProjectMgtChecklist.AddCheckItem never receive an entry without an ID.
                    m_checkItemID = MsgID;
                }
                catch (Exception ex)
                {
                    EH.StdLogException(BaseMsgForWrapper.log, ex);
                    throw;

                }
            }
        }

        /// <summary>
        /// Rebuilds an entry from a received message: MsgID is the entry ID, Context the checklist
        /// ID and MarkupText the name. IsChecked starts false here, and errors are logged and not
        /// thrown on.
        /// </summary>
        public ProjectMgtCheckItem(PrivAppHost host, MessageWithUserID msg) : base(host, msg.ChannelID)
        {
            using (MethodLoggerX.Log(""))
            {
                try
                {
                    LoadFromMsg(msg);
                    m_checkItemID = MsgID;
                    m_checkListID = Context;
                    Name = MarkupText;
                }
                catch (Exception ex)
                {
                    EH.StdLogException(BaseMsgForWrapper.log, ex);
                }
            }
        }

        public void Check()
        {
            using (MethodLoggerX.Log(""))
            {
                try
                {
                    // The guard means repeated calls send only one check message; if the send
                    // throws, IsChecked stays false.
                    if (IsChecked)
                    { return; }

                    m_host.SaveMessageSendEncrypted(MessageTypes.ProjectMgtItemCheck, MessageSubTypes.ProjMgt, "", TopicID, CheckItemID, "", "");
                    IsChecked = true;
                }
                catch (Exception ex)
                {
                    EH.StdLogException(BaseMsgForWrapper.log, ex);
                }
            }
        }

        public void Uncheck()
        {
            using (MethodLoggerX.Log(""))
            {
                try
                {
                    // Mirrors Check: only a checked entry sends an uncheck message, and the flag
                    // clears only after the send returns.
                    if (!IsChecked)
                    { return; }

                     m_host.SaveMessageSendEncrypted(MessageTypes.ProjectMgtItemUncheck, MessageSubTypes.ProjMgt, "", TopicID, CheckItemID, "", "");
                    IsChecked = false;
                }
                catch (Exception ex)
                {
                    EH.StdLogException(BaseMsgForWrapper.log, ex);
                }
            }
        }

        /// <summary>
        /// Sets the local flag only and sends nothing, unlike Check and Uncheck.
        /// </summary>
        public void SetChecked(bool bCheck)
        {
            IsChecked = bCheck;
        }

        public void SetCheckItemName(string newName)
        {
            using (MethodLoggerX.Log(""))
            {
                try
                {
                    // The edit message targets the entry by its ID; Name changes only if the send
                    // returns without throwing.
                    m_host.SaveMessageSendEncrypted(MessageTypes.ProjectMgtEdit, MessageSubTypes.ProjMgt, newName, TopicID, m_checkItemID, "", "");

                    Name = newName;
                }
                catch (Exception ex)
                {
                    EH.StdLogException(BaseMsgForWrapper.log, ex);
                }
            }
        }

    }
}
