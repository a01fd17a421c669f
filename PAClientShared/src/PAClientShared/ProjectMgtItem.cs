/*
 * Models an item in a project list: a name plus description, keywords and due date, with comments,
 * checklists and followers attached. Creating an item sends a message whose text is the name,
 * whose context is the parent list ID and whose extra data is the details as JSON; the saved
 * message ID becomes ItemID, which the children then use as their context. Children are created
 * through their own constructors, which send their own messages, and are then appended to the
 * private lists. Removals send a delete naming the child's ID before the local list changes. The
 * receive constructor restores only the item's own fields, so its child lists start empty.
 */
namespace PAClientShared
{
    using MessagesPCL;
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class ProjectMgtItem : BaseMsgWithHostAndTopic
    {
        /// <summary>
        /// ID of this item, equal to the MsgID of the message that created it.
        /// </summary>
        private string m_itemID;
        /// <summary>
        /// ID of the parent list, sent as context and read back from Context.
        /// </summary>
        private string m_listID;

        private List<ProjectMgtComment> m_comments;

        private List<ProjectMgtChecklist> m_checkList;

        private List<ProjectMgtFollower> m_followers;

        public string ItemID
        {
            get
            {
                return m_itemID;
            }
        }

        public string ParentListID
        {
            get
            {
                return m_listID;
            }
        }

        public string Name { get; private set; }

        public string Description { get; private set; }

        public string Keywords { get; private set; }

        /// <summary>
        /// Holds DateTime.MinValue when no due date was set: the create path sets it explicitly,
        /// and default(DateTime) on the receive path equals it.
        /// </summary>
        public DateTime DueDate { get; private set; }

        /// <summary>
        /// Comments, CheckLists and Followers return the lists themselves, so callers can change
        /// them directly without any message being sent.
        /// </summary>
        public List<ProjectMgtComment> Comments
        {
            get
            {
                return m_comments;
            }
        }

        public List<ProjectMgtChecklist> CheckLists
        {
            get
            {
                return m_checkList;
            }
        }

        public List<ProjectMgtFollower> Followers
        {
            get
            {
                return m_followers;
            }
        }

        /// <summary>
        /// Looks up the current user's profile on every read and returns true on the first follower
        /// whose FollowerID equals it by ==, which is case-sensitive; an empty list gives false.
        /// </summary>
        public bool IsFollowing
        {
            get
            {
                MasterProfileSettings me = m_host.PeerCache.GetMasterProfileCurrentUser();
                foreach (ProjectMgtFollower f in m_followers)
                {
                    if (f.FollowerID == me.MasterProfileID)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        

        //list item
        public ProjectMgtItem(PrivAppHost host, string topicID, string parentListID, string itemName, string desc = "", string keywords = "")  : base(host, topicID)
        {
            using (MethodLoggerX.Log(""))
            {
                try
                {
                    m_followers = new List<ProjectMgtFollower>();
                    m_comments = new List<ProjectMgtComment>();
                    m_checkList = new List<ProjectMgtChecklist>();

                    m_listID = parentListID;

                    Name = itemName;
                    Description = desc;
                    Keywords = keywords;
                    // DueDate is set before the details are built, so the JSON carries MinValue.
                    DueDate = DateTime.MinValue;

                    // The details travel as JSON in the last argument, which the receive
                    // constructor reads back through AdditionalDataJson.
                    PJMItemDetails details = new PJMItemDetails() { Description = desc, DueDate = this.DueDate, Keywords = keywords };

                    String detailsTxt = JsonConvert.SerializeObject(details);

                    MessageWithUserID msg = m_host.SaveMessageSendEncrypted(MessageTypes.ProjectMgtItem, MessageSubTypes.ProjMgt, Name, TopicID, m_listID, "", detailsTxt);

                    // The item ID exists only after the host has saved the message, so it must be
                    // read after LoadFromMsg. If the save fails, the error is logged and thrown on,
                    // so no item without an ID is handed out.
                    LoadFromMsg(msg);
                    m_itemID = MsgID;
                }
                catch (Exception ex)
                {
                    EH.StdLogException(BaseMsgForWrapper.log, ex);
                    throw;

                }
            }
        }

        public ProjectMgtItem(PrivAppHost host, MessageWithUserID msg) : base(host, msg.ChannelID)
        {
            using (MethodLoggerX.Log(""))
            {
                try
                {
                    m_followers = new List<ProjectMgtFollower>();
                    m_comments = new List<ProjectMgtComment>();
                    m_checkList = new List<ProjectMgtChecklist>();

                    LoadFromMsg(msg);
                    m_itemID = MsgID;
                    m_listID = Context;

                    Name = MarkupText;
                    // Details are read only when JSON is present; otherwise Description and
                    // Keywords stay null and DueDate keeps its default.
                    if (!AdditionalDataJson.IsNullEmpty())
                    {
                        PJMItemDetails details = JsonConvert.DeserializeObject<PJMItemDetails>(AdditionalDataJson);

                        Description = details.Description;
                        Keywords = details.Keywords;
                        DueDate = details.DueDate;
                    }
                }
                catch (Exception ex)
                {
                    // Errors, including JSON that fails to parse, are logged and not thrown on, so
                    // a partly read item can still be returned.
                    EH.StdLogException(BaseMsgForWrapper.log, ex);

                }
            }
        }

        /// <summary>
        /// Copies the base message fields and the details, but the three child lists are the same
        /// instances as in org, so adding a comment through either object shows in both.
        /// </summary>
        public ProjectMgtItem(ProjectMgtItem org) : base(org.m_host, org.TopicID)
        {
            using (MethodLoggerX.Log(""))
            {
                try
                {
                    m_followers = org.m_followers;
                    m_comments = org.m_comments;
                    m_checkList = org.m_checkList;

                    this.MsgID = org.MsgID;
                    this.AppID = org.AppID;
                    this.ChannelID = org.ChannelID;
                    this.UserID = org.UserID;
                    this.MsgType = org.MsgType;
                    this.MsgTime = org.MsgTime;
                    this.MarkupText = org.MarkupText;
                    this.Context = org.Context;
                    this.ObjectPath = org.ObjectPath;
                    this.AdditionalDataJson = org.AdditionalDataJson;

                    m_itemID = org.MsgID;
                    m_listID = org.Context;

                    Name = org.Name;
                    Description = org.Description;
                    Keywords = org.Keywords;
                    DueDate = org.DueDate;
                }
                catch (Exception ex)
                {
                    EH.StdLogException(BaseMsgForWrapper.log, ex);

                }
            }
        }

        public void AddCurrentUserAsFollower()
        {
            using (MethodLoggerX.Log(""))
            {
                try
                {
                    MasterProfileSettings me = m_host.PeerCache.GetMasterProfileCurrentUser();
                    // The follow message carries the current user's profile ID; it is sent even
                    // when IsFollowing is already true, which adds a second entry.
                    ProjectMgtFollower follower = new ProjectMgtFollower(m_host, TopicID, m_itemID, me.MasterProfileID, MessageTypes.ProjectMgtFollowItem);

                    AddFollower(follower);
                }
                catch (Exception ex)
                {
                    EH.StdLogException(BaseMsgForWrapper.log, ex);

                }
            }
        }

        public void RemoveCurrentUserAsFollower()
        {
            using (MethodLoggerX.Log(""))
            {
                try
                {
                    MasterProfileSettings me = m_host.PeerCache.GetMasterProfileCurrentUser();
                    // Only the first matching entry is passed on; RemoveFollower then sends one
                    // delete for that entry's MsgID and drops every local entry with the same
                    // profile ID.
                    var testfollower = m_followers.Where(dr => dr.FollowerID == me.MasterProfileID).FirstOrDefault();
                    if (testfollower != null)
                    {
                        RemoveFollower(testfollower);
                    }
                }
                catch (Exception ex)
                {
                    EH.StdLogException(BaseMsgForWrapper.log, ex);

                }
            }
        }

        public void SetItemName(string newName)
        {
            using (MethodLoggerX.Log(""))
            {
                try
                {
                    // Name changes only after the edit message returns; Description, Keywords and
                    // DueDate have no edit method in this class.
                    m_host.SaveMessageSendEncrypted(MessageTypes.ProjectMgtEdit, MessageSubTypes.ProjMgt, newName, TopicID, m_itemID, "", "");

                    Name = newName;
                }
                catch (Exception ex)
                {
                    EH.StdLogException(BaseMsgForWrapper.log, ex);

                }
            }
        }

        public void AddComment(string commentTxt)
        {
            using (MethodLoggerX.Log(""))
            {
                try
                {
                    // The comment constructor sends the comment and rethrows on failure; that is
                    // caught here, so nothing is added when the send fails.
                    AddComment(new ProjectMgtComment(m_host, TopicID, ItemID, commentTxt));
                }
                catch (Exception ex)
                {
                    EH.StdLogException(BaseMsgForWrapper.log, ex);

                }
            }
        }

        public void AddComment(ProjectMgtComment cmt)
        {
            using (MethodLoggerX.Log(""))
            {
                try
                {
                    // Sends nothing; it only appends, with no duplicate check.
                    m_comments.Add(cmt);
                }
                catch (Exception ex)
                {
                    EH.StdLogException(BaseMsgForWrapper.log, ex);

                }
            }
        }

        public void AddCheckList(string listTitle)
        {
            using (MethodLoggerX.Log(""))
            {
                try
                {
                    // Same pattern as AddComment: the checklist constructor sends with this item's
                    // ID as context and rethrows on failure.
                    AddCheckList(new ProjectMgtChecklist(m_host, TopicID, ItemID, listTitle));
                }
                catch (Exception ex)
                {
                    EH.StdLogException(BaseMsgForWrapper.log, ex);

                }
            }
        }

        public void AddCheckList(ProjectMgtChecklist checkList)
        {
            using (MethodLoggerX.Log(""))
            {
                try
                {
                    m_checkList.Add(checkList);
                }
                catch (Exception ex)
                {
                    EH.StdLogException(BaseMsgForWrapper.log, ex);

                }
            }
        }

        public void AddFollower(string masterprofileid)
        {
            using (MethodLoggerX.Log(""))
            {
                try
                {
                    // Unlike AddCurrentUserAsFollower, any profile ID may be passed; the follow
                    // type here is ProjectMgtFollowItem.
                    ProjectMgtFollower follower = new ProjectMgtFollower(m_host, TopicID, ItemID, masterprofileid, MessageTypes.ProjectMgtFollowItem);

                    AddFollower(follower);
                }
                catch (Exception ex)
                {
                    EH.StdLogException(BaseMsgForWrapper.log, ex);

                }
            }
        }

        public void AddFollower(ProjectMgtFollower follower)
        {
            using (MethodLoggerX.Log(""))
            {
                try
                {
                    m_followers.Add(follower);
                }
                catch (Exception ex)
                {
                    EH.StdLogException(BaseMsgForWrapper.log, ex);

                }
            }
        }

        public void RemoveFollower(ProjectMgtFollower follower)
        {
            using (MethodLoggerX.Log(""))
            {
                try
                {
                    // The delete names the follow message by MsgID, because FollowerID is a
                    // profile ID that is the same for every follow that profile makes.
                    m_host.SaveMessageSendEncrypted(MessageTypes.ProjectMgtDelete, MessageSubTypes.ProjMgt, "", TopicID, follower.MsgID, "", "");
                    // Local removal matches by profile ID through EqualsInsensitive, so every
                    // entry for that profile goes.
                    m_followers.RemoveAll(f => f.FollowerID.EqualsInsensitive(follower.FollowerID));
                }
                catch (Exception ex)
                {
                    EH.StdLogException(BaseMsgForWrapper.log, ex);

                }
            }
        }

        public void RemoveComment(ProjectMgtComment cmt)
        {
            using (MethodLoggerX.Log(""))
            {
                try
                {
                    // The delete names the comment by CommentID; if the send throws, the comment
                    // stays in the list.
                    m_host.SaveMessageSendEncrypted(MessageTypes.ProjectMgtDelete, MessageSubTypes.ProjMgt, "", TopicID, cmt.CommentID, "", "");
                    m_comments.RemoveAll(c => c.CommentID.EqualsInsensitive(cmt.CommentID));
                }
                catch (Exception ex)
                {
                    EH.StdLogException(BaseMsgForWrapper.log, ex);
                }
            }
        }

        public void RemoveCheckList(ProjectMgtChecklist clist)
        {
            using (MethodLoggerX.Log(""))
            {
                try
                {
                    // Same pattern for checklists, by CheckListID; no separate deletes are sent
                    // for the checklist's entries.
                    m_host.SaveMessageSendEncrypted(MessageTypes.ProjectMgtDelete, MessageSubTypes.ProjMgt,"", TopicID, clist.CheckListID, "", "");
                    m_checkList.RemoveAll(cl => cl.CheckListID.EqualsInsensitive(clist.CheckListID));
                }
                catch (Exception ex)
                {
                    EH.StdLogException(BaseMsgForWrapper.log, ex);
                }
            }
        }
    }
}
