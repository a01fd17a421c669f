/*
 * Holds a named checklist that belongs to a project item, together with its entries in order.
 * Creating one sends a message whose context is the parent item ID, and the saved message ID
 * becomes CheckListID; new entries are created with that ID as their parent and then appended to
 * the private list. Removing entries, renaming and reordering send a message first and change
 * local state after it, while adding an existing entry or replacing the whole list stays local.
 * Counts and the checked/total ratio are computed from the current list on each read.
 */
namespace PAClientShared
{
    using MessagesPCL;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;

    public class ProjectMgtChecklist : BaseMsgWithHostAndTopic
    {
        /// <summary>
        /// ID of the parent project item, sent as context when the checklist is created.
        /// </summary>
        private string m_itemID;

        private string m_checkListID;

        /// <summary>
        /// Entries in display order; this order is what both move methods send.
        /// </summary>
        private List<ProjectMgtCheckItem> m_items;

        public string CheckListID
        {
            get
            {
                return m_checkListID;
            }
        }

        public ObservableCollection<ProjectMgtCheckItem> Items
        {
            get
            {
                // Each read builds a new collection from the list, so adding to or removing from
                // it leaves this checklist unchanged, though the entries in it are the same
                // objects.
                return new ObservableCollection<ProjectMgtCheckItem>(m_items);
            }
        }

        public string CheckedListName
        {
            get;
            private set;
        }

        /// <summary>
        /// Ticked items over all items, e.g. "1/3".
        /// </summary>
        public string Ratio
        {
            get
            {
                // With 3 entries of which 1 is checked this gives "1/3"; with no entries it gives
                // "0/0".
                return string.Format("{0}/{1}", ItemsChecked, m_items.Count);
            }
        }

        public ProjectMgtChecklist(PrivAppHost host, string topicID, string parentItemID, string checkListName) : base(host, topicID)
        {
            using (MethodLoggerX.Log(""))
            {
                try
                {
                    m_itemID = parentItemID;

                    m_items = new List<ProjectMgtCheckItem>();

                    CheckedListName = checkListName;

                    MessageWithUserID msg = m_host.SaveMessageSendEncrypted(MessageTypes.ProjectMgtItemCheckList, MessageSubTypes.ProjMgt, CheckedListName, TopicID, m_itemID, "", "");

                    LoadFromMsg(msg);
                    m_checkListID = MsgID;
                }
                catch (Exception ex)
                {
                    EH.StdLogException(BaseMsgForWrapper.log, ex);
                    throw;

                }
            }
        }

        /// <summary>
        /// Rebuilds from a received message: Context is the parent item ID and MarkupText the name.
        /// The entry list starts empty and entries must be added afterwards; errors are logged and
        /// not thrown on.
        /// </summary>
        public ProjectMgtChecklist(PrivAppHost host, MessageWithUserID msg) : base(host, msg.ChannelID)
        {
            using (MethodLoggerX.Log(""))
            {
                try
                {
                    
                    m_items = new List<ProjectMgtCheckItem>();

                    LoadFromMsg(msg);
                    m_checkListID = MsgID;
                    m_itemID = Context;
                    CheckedListName = MarkupText;
                }
                catch (Exception ex)
                {
                    EH.StdLogException(BaseMsgForWrapper.log, ex);

                }
            }
        }

        public void AddCheckItem(string itemTitle)
        {
            using (MethodLoggerX.Log(""))
            {
                try
                {
                    // The entry constructor sends its own create message and rethrows on failure;
                    // that is caught below, so a failed send adds nothing.
                    ProjectMgtCheckItem cli = new ProjectMgtCheckItem(m_host, TopicID, CheckListID, itemTitle);

                    AddCheckItem(cli);
                }
                catch (Exception ex)
                {
                    EH.StdLogException(BaseMsgForWrapper.log, ex);

                }
            }
        }

        public void AddCheckItem(ProjectMgtCheckItem checkItem)
        {
            using (MethodLoggerX.Log(""))
            {
                try
                {
                    // Sends nothing and does no duplicate check.
                    m_items.Add(checkItem);
                }
                catch (Exception ex)
                {
                    EH.StdLogException(BaseMsgForWrapper.log, ex);
                }
            }
        }

        public int TotalItems
        {
            get
            {
                return m_items.Count;
            }
        }

        public int ItemsChecked
        {
            get
            {
                using (MethodLoggerX.Log(""))
                {
                    // Counts entries whose IsChecked is true, walking the whole list on each read.
                    return m_items.Where(n=>n.IsChecked).Count();
                }
            }
        }

        public void RemoveCheckItem(ProjectMgtCheckItem clitem)
        {
            using (MethodLoggerX.Log(""))
            {
                try
                {
                    // The delete message names the entry by its ID; if it throws, the local list
                    // keeps the entry.
                    m_host.SaveMessageSendEncrypted(MessageTypes.ProjectMgtDelete, MessageSubTypes.ProjMgt, "", TopicID, clitem.CheckItemID, "", "");
                    // Removes every entry whose ID matches through EqualsInsensitive, so repeated
                    // copies of one entry all go.
                    m_items.RemoveAll(cli => cli.CheckItemID.EqualsInsensitive(clitem.CheckItemID));
                }
                catch (Exception ex)
                {
                    EH.StdLogException(BaseMsgForWrapper.log, ex);
                }
            }
        }

        public void SetCheckedListName(string newName)
        {
            using (MethodLoggerX.Log(""))
            {
                try
                {
                    m_host.SaveMessageSendEncrypted(MessageTypes.ProjectMgtEdit, MessageSubTypes.ProjMgt, newName, TopicID, m_checkListID, "", "");

                    CheckedListName = newName;
                }
                catch (Exception ex)
                {
                    EH.StdLogException(BaseMsgForWrapper.log, ex);
                }
            }
        }

        public void MoveCheckItemOnCheckList(int sourceIndex, int targetIndex)
        {
            using (MethodLoggerX.Log(""))
            {
                try
                {
                    // Swaps the two positions instead of shifting the ones between: [A,B,C] with
                    // source 0 and target 2 becomes [C,B,A]. An out-of-range index throws before
                    // any slot is written, so the list is unchanged and nothing is sent.
                    var tmp = m_items[targetIndex];

                    m_items[targetIndex] = m_items[sourceIndex];
                    m_items[sourceIndex] = tmp;

                    // The whole order is sent as a CSV of entry IDs, with the checklist ID as
                    // context.
                    String strToSend = m_items.Select(qry => qry.CheckItemID).ToList().ToCSV();

                    m_host.SaveMessageSendEncrypted(MessageTypes.ListItemCheckItemMove, MessageSubTypes.ProjMgt, strToSend, TopicID, CheckListID, "", "");
                }
                catch (Exception ex)
                {
                    EH.StdLogException(BaseMsgForWrapper.log, ex);
                }
            }
        }

        public void RecordMoveCheckItemOnCheckList()
        {
            using (MethodLoggerX.Log(""))
            {
                try
                {
                    // Sends the current order without changing it, for a list already rearranged,
                    // for instance through UpdateItemList.
                    String strToSend = m_items.Select(qry => qry.CheckItemID).ToList().ToCSV();
                    m_host.SaveMessageSendEncrypted(MessageTypes.ListItemCheckItemMove, MessageSubTypes.ProjMgt, strToSend, TopicID, CheckListID, "", "");
                }
                catch (Exception ex)
                {
                    EH.StdLogException(BaseMsgForWrapper.log, ex);
                }
            }
        }

        public void UpdateItemList(List<ProjectMgtCheckItem> newList)
        {
            using (MethodLoggerX.Log(""))
            {
                try
                {
                    // Copies the given list so later changes to it do not reach this checklist;
                    // nothing is sent. A null list throws inside the try, is logged, and the old
                    // entries stay.
                    m_items = new List<ProjectMgtCheckItem>(newList);
                }
                catch (Exception ex)
                {
                    EH.StdLogException(BaseMsgForWrapper.log, ex);
                }
            }
        }
    }
}
