/*
 * Builds and caches the inbox thread list for one circle at a time. GetThreadModels rebuilds the
 * list from all of the host's threads when ForceReload is set or another circle is asked for. It
 * keeps a thread when its last post is newer than the stored read date and it has not been removed
 * since that post. SetLastReadDateForType sets ForceReload so the next read rebuilds. Read dates
 * and removal times live only in a JSON file per circle, loaded and written back on every call;
 * memory holds just the cached list and the ID of its circle.
 */
using ClientWPF.Models;
using Newtonsoft.Json;
using PAClientShared;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ClientWPF.Base
{
    /// <summary>
    /// The inbox of a circle: threads with posts newer than the last read date that the user has
    /// not removed since; read dates and removals are kept per circle in the AppSpace folder.
    /// </summary>
    public static class BaseInbox
    {
        public enum InboxType { Thread, FeedObject }

        /// <summary>
        /// Starts true so the first call always builds the list.
        /// </summary>
        public static bool ForceReload { get; set; } = true;
        public static List<ThreadModel> ListThreadModels { get; set; } = new List<ThreadModel>();
        /// <summary>
        /// The circle the cached list was built for, so switching circles rebuilds even without
        /// ForceReload.
        /// </summary>
        private static string _listAppID;

        class InboxState
        {
            /// <summary>
            /// Keyed by inbox type; a type with no entry reads as never read.
            /// </summary>
            public Dictionary<InboxType, DateTime> LastRead { get; set; } = new Dictionary<InboxType, DateTime>();
            /// <summary>
            /// Message ID to the time it was removed; a later removal of the same ID overwrites the
            /// earlier time.
            /// </summary>
            public Dictionary<string, DateTime> Removed { get; set; } = new Dictionary<string, DateTime>();
        }

        public static List<ThreadModel> GetThreadModels(PrivAppHost host)
        {
            if (ForceReload || _listAppID != host.AppID)
            {
                var state = Load(host);
                var lastRead = GetForLastReadDateForType(host, InboxType.Thread);
                // Example: a thread last posted at 10:00 and removed at 10:05 is hidden; a new
                // post at 10:10 makes LastPostUpdate later than the removal, so it shows again.
                ListThreadModels = BaseThread.GetAllThreadsForAllTopicsForHost(host)
                    .Where(t => t.LastPostUpdate > lastRead && !(state.Removed.TryGetValue(t.Thread.MsgID, out var removed) && removed >= t.LastPostUpdate))
                    .ToList();
                _listAppID = host.AppID;
                ForceReload = false;
                // The badge is published only on a rebuild, not when the cached list is returned.
                BaseNotifications.PublishUpdateInboxBadge(ListThreadModels.Count);
            }
            return ListThreadModels;
        }

        public static bool SetLastReadDateForType(PrivAppHost host, InboxType type, DateTime date)
        {
            var state = Load(host);
            state.LastRead[type] = date;
            Save(host, state);
            // Drops the cache; the new date takes effect on the next GetThreadModels.
            ForceReload = true;
            return true;
        }

        public static DateTime GetForLastReadDateForType(PrivAppHost host, InboxType type)
        {
            // With no file or no date for the type, MinValue makes every thread with any post
            // count as unread.
            return Load(host).LastRead.TryGetValue(type, out var date) ? date : DateTime.MinValue;
        }

        /// <summary>
        /// Takes the object out of the inbox until it has a post newer than now; false when it was
        /// not in the inbox.
        /// </summary>
        public static bool RemoveObject(PrivAppHost host, string channelId, string msgId, InboxType type)
        {
            // For threads, membership is checked first, which may itself rebuild the list; any
            // other type always reports true.
            bool inInbox = type != InboxType.Thread || GetThreadModels(host).Any(t => t.Thread.MsgID == msgId && t.Thread.ChannelID == channelId);
            var state = Load(host);
            state.Removed[msgId] = DateTime.UtcNow;
            Save(host, state);
            // Takes the thread out of the cache directly instead of forcing a rebuild, so no new
            // badge count is published here.
            ListThreadModels = ListThreadModels.Where(t => t.Thread.MsgID != msgId).ToList();
            return inInbox;
        }

        private static string FileName(PrivAppHost host)
        {
            return Path.Combine(PrivAppConfig.BaseFolder, "AppSpace", "Inbox" + host.AppID + ".json");
        }

        private static InboxState Load(PrivAppHost host)
        {
            string file = FileName(host);
            // A missing file gives an empty state; the file is created only by Save.
            return System.IO.File.Exists(file) ? JsonConvert.DeserializeObject<InboxState>(System.IO.File.ReadAllText(file)) : new InboxState();
        }

        private static void Save(PrivAppHost host, InboxState state)
        {
            // Creates the AppSpace folder on the first save.
            Paths.EnsureFolderExistsForFile(FileName(host));
            System.IO.File.WriteAllText(FileName(host), JsonConvert.SerializeObject(state, Formatting.Indented));
        }
    }
}
