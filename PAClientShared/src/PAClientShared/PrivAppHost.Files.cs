/*
 * Keeps the circle's shared-file records and brings each file's content onto this device. AddFile
 * copies a local file into the attachments folder, uploads it, stores its record and announces it
 * in a message. On every host, MessageChanged passes FileAdd and FileNewRevision messages to
 * Register, which stores the record carried in AdditionalDataJson and starts a background download
 * when the file is missing. SyncAsync does the same for every stored message of the joined topics
 * and downloads one file at a time, while GetFileSyncStats compares the records with what is on
 * disk to feed SyncStatusForUI. The record dictionary and the download set each have their own
 * lock, and filemap.json is rewritten whole on every add.
 */
using MessagesPCL;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PAClientShared
{
    public enum FileReplicateBehavior
    {
        REPLICATE_ANY_SIZE,
    }

    /// <summary>
    /// One revision of a file shared in a topic. Each revision has its own FmapID; BaseRevisionID
    /// is the FmapID of the first one. OwnerID is the adding device profile, LockedByID a master profile.
    /// </summary>
    public class FileRecord
    {
        public string FmapID { get; set; }
        public string BaseRevisionID { get; set; }
        public string TopicID { get; set; }
        public string FileName { get; set; }
        public long FileSize { get; set; }
        public string OwnerID { get; set; }
        public int RevisionNumber { get; set; }
        public DateTime UploadTimeUtc { get; set; }
        public DateTime LastModTimeUTC { get; set; }
        public bool Uploaded { get; set; }
        public bool ShowInDocuments { get; set; }
        public string Description { get; set; }
        public string LockedByID { get; set; }
        [JsonIgnore]
        public FileReplicateBehavior ReplicationBehaviorTransient = FileReplicateBehavior.REPLICATE_ANY_SIZE;

        /// <summary>
        /// The remote name depends only on FmapID, so every revision is a separate remote object;
        /// JsonIgnore keeps it out of filemap.json and out of the message payload.
        /// </summary>
        [JsonIgnore]
        public string RemoteFileName { get { return "files/" + FmapID; } }

        /// <summary>
        /// Falls back to FmapID when BaseRevisionID is null or empty, so a record without a base
        /// counts as its own first revision.
        /// </summary>
        public string GetBaseRevisionID()
        {
            return BaseRevisionID.IsNullEmpty() ? FmapID : BaseRevisionID;
        }

        public string GetLocalFullPath(PrivAppHost host)
        {
            return host.GetChannelEditAttachmentsFullPath(this);
        }

        /// <summary>
        /// A file counts as ready only if it exists and its length equals the recorded FileSize, so
        /// a partly written copy counts as missing: DownloadAsync fetches it again and the stats
        /// count it as not downloaded.
        /// </summary>
        public bool OnDiskAndReady(PrivAppHost host)
        {
            var fi = new FileInfo(GetLocalFullPath(host));
            return fi.Exists && fi.Length == FileSize;
        }

        /// <summary>
        /// True only while DownloadAsync holds this FmapID in its set; a record still queued in a
        /// running sync reports false.
        /// </summary>
        public bool IsSyncing(PrivAppHost host)
        {
            return host.FileMapManager.IsDownloading(FmapID);
        }
    }

    public class FileMetadata
    {
        public string Keywords { get; set; }
        public string Description { get; set; }
    }

    [Flags]
    public enum FileSyncState
    {
        FS_NONE = 0,
        FS_SYNC_IN_PROGRESS = 1,
        FS_SYNC_1_COMPLETE = 2,
    }

    /// <summary>
    /// Counts over the circle's file map: all files, the other members' files and those on disk.
    /// </summary>
    public class FileSyncStatus
    {
        public FileSyncState SyncState;
        public long PeerFileCountTotal;
        public long PeerNonUserAttachmentFileCountTotal;
        public long PeerFileCountDownloaded;
        public long PeerFileBytesTotal;
        public long PeerFileBytesDownloaded;
        public string CurrentDownloadFileName = string.Empty;
        public long CurrentDownloadFileSize;
    }

    public class SyncStatusForUI
    {
        public string SSJS_CurrentFile;
        public string SSJS_CurrentFileSize;
        public string SSJS_FileBytesRemaining;
        public long SSJS_FileCountRemaining;
        public int SSJS_PercentDone;
        public bool SSJS_StatsAvailable;
        public bool SSJS_SyncInProgress;
        public string SSJS_TotalSize;

        /// <summary>
        /// Integer percent with the multiplication before the division, e.g. 30 of 120 bytes gives
        /// 30*100/120 = 25; a zero total reads as 100 so an empty map shows as complete without
        /// dividing by zero.
        /// </summary>
        public static SyncStatusForUI GetSyncStatusForUI(FileSyncStatus status)
        {
            return new SyncStatusForUI()
            {
                SSJS_CurrentFile = status.CurrentDownloadFileName,
                SSJS_CurrentFileSize = status.CurrentDownloadFileSize.GetFriendly(),
                SSJS_FileBytesRemaining = (status.PeerFileBytesTotal - status.PeerFileBytesDownloaded).GetFriendly(),
                SSJS_FileCountRemaining = status.PeerFileCountTotal - status.PeerFileCountDownloaded,
                SSJS_PercentDone = status.PeerFileBytesTotal == 0 ? 100 : (int)(status.PeerFileBytesDownloaded * 100 / status.PeerFileBytesTotal),
                SSJS_StatsAvailable = status.SyncState != FileSyncState.FS_NONE,
                SSJS_SyncInProgress = status.SyncState.HasFlag(FileSyncState.FS_SYNC_IN_PROGRESS),
                SSJS_TotalSize = status.PeerFileBytesTotal.GetFriendly()
            };
        }
    }

    /// <summary>
    /// The circle's file records (filemap.json), taken from the FileAdd and FileNewRevision messages
    /// the host stores; a file not on disk is downloaded through the host's CloudFS.
    /// </summary>
    public partial class FileMapManager
    {
        /// <summary>
        /// The only message types that carry a FileRecord; used both to filter live messages in
        /// Register and to query stored ones in SyncAsync.
        /// </summary>
        internal static readonly List<MessageTypes> FileMessageTypes = new List<MessageTypes>() { MessageTypes.FileAdd, MessageTypes.FileNewRevision };

        readonly PrivAppHost m_host;
        readonly Dictionary<string, FileRecord> m_records;
        /// <summary>
        /// FmapIDs with a download under way; its lock also makes the check-and-start in SyncAsync
        /// atomic.
        /// </summary>
        readonly HashSet<string> m_downloading = new HashSet<string>();
        FileSyncState m_state;
        /// <summary>
        /// The most recently started download, read by GetFileSyncStats for the current file name
        /// and size.
        /// </summary>
        FileRecord m_current;
        /// <summary>
        /// The running sync; it is returned again while it is not completed.
        /// </summary>
        Task m_sync;

        public FileMapManager(PrivAppHost host)
        {
            m_host = host;
            // A missing filemap.json loads as an empty list, giving an empty map; records are
            // keyed by FmapID.
            m_records = PrivAppHost.LoadJson<List<FileRecord>>(host.FilePath("filemap.json")).ToDictionary(r => r.FmapID);
            // Every message change goes through Register; the download is started without awaiting
            // it, and its errors are logged inside DownloadAsync.
            host.MessageChanged += (s, e) =>
            {
                var fr = Register(e.Msg);
                if (fr != null)
                {
                    _ = DownloadAsync(fr);
                }
            };
        }

        /// <summary>
        /// Adds or replaces by FmapID and rewrites the whole file under the same lock, so the saved
        /// file always matches the dictionary.
        /// </summary>
        internal void Add(FileRecord fr)
        {
            lock (m_records)
            {
                m_records[fr.FmapID] = fr;
                PrivAppHost.SaveJson(m_host.FilePath("filemap.json"), m_records.Values.ToList());
            }
        }

        internal FileRecord Get(string fmapID)
        {
            lock (m_records)
            {
                // A null ID is looked up as the empty string because Dictionary throws on a null
                // key.
                m_records.TryGetValue(fmapID ?? string.Empty, out FileRecord fr);
                return fr;
            }
        }

        List<FileRecord> Records()
        {
            lock (m_records)
            {
                // Returns a copy so callers can iterate without holding the lock.
                return m_records.Values.ToList();
            }
        }

        /// <summary>
        /// Returns null for other message types or an empty payload. When the FmapID is already
        /// known, the stored record wins and the payload is dropped without saving, e.g. the echo
        /// of this device's own FileAdd returns the record AddFile already stored.
        /// </summary>
        FileRecord Register(MessageWithUserID msg)
        {
            if (!FileMessageTypes.Contains((MessageTypes)msg.MsgType) || msg.AdditionalDataJson.IsNullEmpty())
            {
                return null;
            }
            var fr = JsonConvert.DeserializeObject<FileRecord>(msg.AdditionalDataJson);
            var known = Get(fr.FmapID);
            if (known == null)
            {
                Add(fr);
            }
            return known ?? fr;
        }

        internal bool IsDownloading(string fmapID)
        {
            lock (m_downloading)
            {
                return m_downloading.Contains(fmapID);
            }
        }

        /// <summary>
        /// Returns at once without a CloudFS, for a record that was never uploaded, or when the
        /// file is already on disk with the right size.
        /// </summary>
        async Task DownloadAsync(FileRecord fr)
        {
            IRemoteFileSystem fs = m_host.CloudFS;
            if (fs == null || !fr.Uploaded || fr.OnDiskAndReady(m_host))
            {
                return;
            }
            lock (m_downloading)
            {
                // Add returns false when the ID is already present, so a second call for the same
                // file while one runs does nothing; the check and the add happen under one lock.
                if (!m_downloading.Add(fr.FmapID))
                {
                    return;
                }
            }
            try
            {
                m_current = fr;
                // On success r.StringData1 is the local path the content was downloaded to; it is
                // copied to the attachments path, deleted, and only then is FileChanged raised
                // with the final path.
                dtoResult r = await fs.DownloadFileWithCancelSupport(fr.RemoteFileName, fr.FmapID, new CancellationTokenSource());
                if (r.Result)
                {
                    string path = fr.GetLocalFullPath(m_host);
                    Paths.EnsureFolderExistsForFile(path);
                    File.Copy(r.StringData1, path, true);
                    Paths.SafeDelete(r.StringData1);
                    m_host.RaiseFileChanged(path);
                }
            }
            catch (Exception ex)
            {
                // Failures are logged with the FmapID and swallowed; the file stays not ready, so
                // a later message or sync tries again.
                EH.StdLogException(Logging.GetClassLogger("FileMapManager"), ex, fr.FmapID);
            }
            finally
            {
                m_current = null;
                // Always releases the FmapID, even after a failure, so the file can be downloaded
                // again.
                lock (m_downloading)
                {
                    m_downloading.Remove(fr.FmapID);
                }
            }
        }

        /// <summary>
        /// Takes the file records of the joined topics' messages at once, then downloads the missing
        /// files one by one. A sync already running is returned instead of starting another.
        /// </summary>
        internal Task SyncAsync()
        {
            lock (m_downloading)
            {
                if (m_sync == null || m_sync.IsCompleted)
                {
                    // The in-progress flag is set before the records are gathered; Download later
                    // replaces the whole state.
                    m_state |= FileSyncState.FS_SYNC_IN_PROGRESS;
                    // Register stores records it has not seen and returns the stored ones, and the
                    // nulls from messages without a payload are dropped. The gathering runs
                    // synchronously inside the lock, so the caller waits for the message queries
                    // before it gets the task.
                    var records = m_host.GetTopicsUserIsJoinedTo()
                        .SelectMany(t => m_host.GetMessagesWithUserIdForObjectContext(t.PublicSettings.ID, FileMessageTypes, null))
                        .Select(Register).Where(r => r != null).ToList();
                    m_sync = Download(records);
                }
                return m_sync;
            }
        }

        /// <summary>
        /// Downloads one file after another; DownloadAsync catches its own errors, so the loop
        /// always reaches the end. Assigning the state clears FS_SYNC_IN_PROGRESS and leaves only
        /// FS_SYNC_1_COMPLETE.
        /// </summary>
        async Task Download(List<FileRecord> records)
        {
            foreach (var fr in records)
            {
                await DownloadAsync(fr);
            }
            m_state = FileSyncState.FS_SYNC_1_COMPLETE;
        }

        /// <summary>
        /// Every record counts towards the totals, this user's own included; only
        /// PeerNonUserAttachmentFileCountTotal leaves out records whose OwnerID is the current
        /// user. Each record is checked on disk. Example: three files of 10, 20 and 30 bytes with
        /// the 20 missing give 3 files and 60 bytes in total, 2 files and 40 bytes downloaded.
        /// </summary>
        public FileSyncStatus GetFileSyncStats()
        {
            var s = new FileSyncStatus() { SyncState = m_state };
            foreach (var fr in Records())
            {
                bool onDisk = fr.OnDiskAndReady(m_host);
                s.PeerFileCountTotal++;
                s.PeerFileBytesTotal += fr.FileSize;
                s.PeerNonUserAttachmentFileCountTotal += m_host.PeerCache.IsCurrentUser(fr.OwnerID) ? 0 : 1;
                s.PeerFileCountDownloaded += onDisk ? 1 : 0;
                s.PeerFileBytesDownloaded += onDisk ? fr.FileSize : 0;
            }
            // Read once into a local, because DownloadAsync may set the field to null between the
            // check and its use.
            var cur = m_current;
            if (cur != null)
            {
                s.CurrentDownloadFileName = cur.FileName;
                s.CurrentDownloadFileSize = cur.FileSize;
            }
            return s;
        }

        /// <summary>
        /// Editable when no one holds the lock or the current user holds it.
        /// </summary>
        public bool CanEdit(FileRecord fr)
        {
            return fr.LockedByID.IsNullEmpty() || m_host.PeerCache.IsCurrentUser(fr.LockedByID);
        }

        /// <summary>
        /// Release is possible only for a lock that the current user holds.
        /// </summary>
        public bool CanRelease(FileRecord fr)
        {
            return !fr.LockedByID.IsNullEmpty() && m_host.PeerCache.IsCurrentUser(fr.LockedByID);
        }

        public bool CanView(FileRecord fr)
        {
            return fr.OnDiskAndReady(m_host);
        }

        public string GetLockedByUsername(FileRecord fr)
        {
            if (fr.LockedByID.IsNullEmpty())
            {
                return string.Empty;
            }
            var mp = m_host.PeerCache.GetMasterProfileByID(fr.LockedByID);
            // Prefers the user name, then the display name, and shows the raw ID when the master
            // profile is unknown.
            return mp?.MasterProfileUserName ?? mp?.MasterProfileDisplayName ?? fr.LockedByID;
        }
    }

    public partial class PrivAppHost
    {
        public FileMapManager FileMapManager { get; private set; }

        internal void RaiseFileChanged(string localPath)
        {
            FileChanged?.Invoke(this, localPath);
        }

        /// <summary>
        /// Copies the file into the topic's attachments, uploads it through CloudFS and announces
        /// it with a FileAdd message (its record in AdditionalDataJson), or FileNewRevision when it
        /// is a new revision of previous.
        /// </summary>
        public async Task<FileRecord> AddFile(string localPath, string topicID, string description = "", FileRecord previous = null)
        {
            // The source file must exist; name, size and last write time are read from it.
            var fi = new FileInfo(localPath);
            var fr = new FileRecord()
            {
                FmapID = Guid.NewGuid().ToString(),
                TopicID = topicID,
                FileName = fi.Name,
                FileSize = fi.Length,
                OwnerID = Settings.DeviceProfileID,
                RevisionNumber = previous == null ? 0 : previous.RevisionNumber + 1,
                UploadTimeUtc = G.TimeFix.UtcNow,
                LastModTimeUTC = fi.LastWriteTimeUtc,
                ShowInDocuments = true,
                Description = description
            };
            // A first revision is its own base; a later one takes previous's base, so every
            // revision points at the first, e.g. A, then B with base A, then C with base A.
            fr.BaseRevisionID = previous?.GetBaseRevisionID() ?? fr.FmapID;
            string path = GetChannelEditAttachmentsFullPath(fr);
            Paths.EnsureFolderExistsForFile(path);
            // The copy is made before the upload, so the upload reads the attachments copy and the
            // file already counts as ready on this device.
            File.Copy(localPath, path, true);
            // False without CloudFS or when the upload fails; other devices then never download
            // the file, because DownloadAsync skips records that were not uploaded.
            fr.Uploaded = CloudFS != null && await CloudFS.UploadFile(path, fr.RemoteFileName, new CancellationTokenSource());
            // Stored before the message is sent, so Register finds the record when the message
            // comes back and keeps this one, with its Uploaded value.
            FileMapManager.Add(fr);
            // The payload is the serialized record that Register deserializes on each device;
            // previous's FmapID, or the empty string, is passed along with the new FmapID.
            SaveMessageSendEncrypted(previous == null ? MessageTypes.FileAdd : MessageTypes.FileNewRevision, MessageSubTypes.Standard, fr.FileName, topicID, previous?.FmapID ?? string.Empty, fr.FmapID, JsonConvert.SerializeObject(fr));
            return fr;
        }

        public string GetChannelEditAttachmentsFullPath(FileRecord fr)
        {
            // The FmapID folder keeps revisions that share a file name from overwriting each
            // other.
            return Path.Combine(m_appFolder, "attachments", fr.TopicID, fr.FmapID, fr.FileName);
        }

        public FileRecord GetGlobalFileRecordFromFMAP(string fmapID)
        {
            return FileMapManager.Get(fmapID);
        }

        public Task StartFileSyncSmartWaitAsync()
        {
            return FileMapManager.SyncAsync();
        }

        /// <summary>
        /// The revision's description, and its tags as keywords.
        /// </summary>
        public FileMetadata GetFileMetadata(string revisionID)
        {
            // Keywords come from the shared tags, not the user tags, joined with ", "; an unknown
            // revision gives an empty description.
            return new FileMetadata() { Keywords = string.Join(", ", GetTags(revisionID)), Description = GetGlobalFileRecordFromFMAP(revisionID)?.Description ?? string.Empty };
        }

        /// <summary>
        /// Comments on the file (from docComments when given): new ones are the other members'
        /// since this user's last comment; threads are their distinct contexts.
        /// </summary>
        public void GetCommentCount(FileRecord fr, out int newCount, out int totalCount, out DateTime earliest, out DateTime latest, out int threadCount, List<MessageWithUserID> docComments)
        {
            // Given docComments skip the query, but the ObjectPath filter and the exclusion of
            // MessageMarkupTextEdited still apply to them, so an edit is never counted as a
            // comment.
            var comments = (docComments ?? GetMessagesWithUserIdForObjectContext(fr.TopicID, MessageWithUserID.DocCommentMessageTypes, null, fr.FmapID, null, MessageWithUserID.CommentMessageSubTypes))
                .Where(m => m.ObjectPath == fr.FmapID && m.MsgType != (int)MessageTypes.MessageMarkupTextEdited).ToList();
            // The time of this user's latest comment, or DateTime.MinValue when there is none, so
            // then every comment from others counts as new.
            DateTime mine = comments.Where(m => PeerCache.IsCurrentUser(m.UserID)).Select(m => m.MsgTime).DefaultIfEmpty(DateTime.MinValue).Max();
            newCount = comments.Count(m => !PeerCache.IsCurrentUser(m.UserID) && m.MsgTime > mine);
            totalCount = comments.Count;
            // An empty list gives earliest DateTime.MaxValue and latest DateTime.MinValue instead
            // of throwing.
            earliest = comments.Select(m => m.MsgTime).DefaultIfEmpty(DateTime.MaxValue).Min();
            latest = comments.Select(m => m.MsgTime).DefaultIfEmpty(DateTime.MinValue).Max();
            // Comments with an empty or null Context are not counted as threads.
            threadCount = comments.Select(m => m.Context).Where(c => c.NotNullEmpty()).Distinct().Count();
        }
    }

    public static class FileHostExtensions
    {
        /// <summary>
        /// GetCommentCount for callers that pass ref arguments.
        /// </summary>
        public static void GetCommentCount(this PrivAppHost host, FileRecord fr, ref int newCount, ref int totalCount, ref DateTime earliest, ref DateTime latest, ref int threadCount, List<MessageWithUserID> docComments)
        {
            // The out arguments overwrite whatever values the ref variables held.
            host.GetCommentCount(fr, out newCount, out totalCount, out earliest, out latest, out threadCount, docComments);
        }
    }
}
