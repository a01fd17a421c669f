using PAClientShared;
using System;
using System.Text.RegularExpressions;

namespace ClientWPF.Models
{
    /// <summary>
    /// One entry of the activity feed, read from the notification hub's query result.
    /// </summary>
    public class Feed
    {
        public PaQueryResultEntry QueryResultEntry { get; set; }
        public string Username { get; set; }
        public string Message { get; set; }
        public string CircleName { get; set; }
        public DateTime Date { get; set; }
        public bool IsNew { get; set; }

        public static Feed FromPaQueryResultEntry(PaQueryResultEntry entry)
        {
            return new Feed
            {
                QueryResultEntry = entry,
                Username = entry.paqre_ProfileUserName_transient,
                Message = Regex.Replace(entry.paqre_NotifEntryMessage, "<.*?>", string.Empty).Replace("&nbsp;", " "),
                CircleName = entry.paqre_CircleName,
                Date = entry.paqre_SourceDateUTC
            };
        }
    }

    /// <summary>
    /// An option of the feed's filter menu.
    /// </summary>
    public class FeedFilterObject
    {
        public string Name { get; set; }
        public bool IsSelected { get; set; }
    }
}
