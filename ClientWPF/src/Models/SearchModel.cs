/*
 * Converts search query results into display rows. FromPaQueryResultEntry copies fields from a
 * PaQueryResultEntry, strips markup from the message to form ObjectName, and picks a type label.
 * SearchModel holds one static list of these rows.
 */
using PAClientShared;
using System;
using System.Collections.Generic;
 

namespace ClientWPF.Models
{
    class SearchModel
    {
        /// <summary>
        /// Static, so one list is shared by every reader in the process.
        /// </summary>
        public static List<SearchObject> SearchObjects { get; set; } = new List<SearchObject>();
    }

    public class SearchObject
    {
        public string ObjectMPFID { get; set; }
        public string ObjectName { get; set; }
        public string Username { get; set; }
        public string CircleName { get; set; }
        public string TopicName => QueryResultEntry?.paqre_ChannelName;
        public string Tags { get; set; }
        public SearchObjectType ObjectType { get; set; }
        public string ObjectTypeString { get; set; }
        public DateTime DateModified { get; set; }
        public string StrDateModiefied { get { return BaseUtils.GetDayMessages(DateModified); } }
        public PaQueryResultEntry QueryResultEntry { get; set; }
        public static SearchObject FromPaQueryResultEntry(PaQueryResultEntry resultEntry) {
            // The non-greedy pattern drops each tag separately, and &nbsp; becomes a space, so
            // "<b>Budget</b>&nbsp;draft" becomes "Budget draft".
            var obj = new SearchObject {
                QueryResultEntry = resultEntry,
                ObjectMPFID = resultEntry.paqre_SourceMPFID,
                Username = resultEntry.paqre_ProfileUserName_transient,
                ObjectName = System.Text.RegularExpressions.Regex.Replace(resultEntry.paqre_NotifEntryMessage, "<.*?>", string.Empty).Replace("&nbsp;", " "),
                DateModified = resultEntry.paqre_SourceDateUTC,
                ObjectType = resultEntry.paqre_PaObjectType,
                CircleName = resultEntry.paqre_CircleName
            };
            // The entry's own description is the default label and is overwritten only for the
            // four context types below.
            obj.ObjectTypeString = resultEntry.paqre_PaObjTypeDescription_transient;
            if (obj.ObjectType == SearchObjectType.ContextThread) {
                obj.ObjectTypeString = "Thread Message";
                // A thread result with no context text is labelled "Thread"; otherwise it is
                // "Thread Message".
                if (string.IsNullOrEmpty(obj.QueryResultEntry.paqre_Context))
                {
                    obj.ObjectTypeString = "Thread";
                }
            }
            else if (obj.ObjectType == SearchObjectType.ContextChannelMessage) {
                obj.ObjectTypeString = "Chat Message";
            }
            else if (obj.ObjectType == SearchObjectType.ContextChannel) {
                obj.ObjectTypeString = "Topic / Chat";
            }
            else if (obj.ObjectType == SearchObjectType.ContextQuestionAnswer) {
                // A channel named Sales gives "Lounge - Sales Topic".
                obj.ObjectTypeString = $"Lounge - {obj.QueryResultEntry.paqre_ChannelName} Topic";
            }

            return obj;
        }
    }

    public class SearchTitleHeadModel
    {
        public string Title { get; set; }
        public string NumberResult { get; set; }
    }
    
}
