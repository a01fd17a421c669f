/*
 * Turns file records into bindable display models. The first FromFMapIDWithHost resolves a
 * file-map ID to a FileRecord, and its overload gathers comment counts, metadata, owner, comments,
 * revisions, lock holder, stars and edit path into one File. File then offers formatted read-only
 * views of those values and toggles its star through the host. FileRevision and FileComment rows
 * are built by the static helpers.
 */
using PAClientShared;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using Prism.Commands;
using System.Windows;
using ClientWPF.Base;
using System.Windows.Media;
using MessagesPCL;
using System.Windows.Threading;

namespace ClientWPF.Models
{
    /// <summary>
    /// Pairs a File list with a path; its static methods are the factories for File, FileComment
    /// and FileRevision.
    /// </summary>
    public class FilesModel
    {
        public List<File> Files { get; set; }
        public string PathFile { get; set; }

        /// <summary>
        /// The lookup runs on the host resolved from host.AppID. If no record is found,
        /// StartFileSyncSmartWaitAsync is called and the lookup is repeated once. A record still
        /// missing then reaches the overload as null, and the overload returns null.
        /// </summary>
        public static File FromFMapIDWithHost(string fmapID, PrivAppHost host) {
            var appHost = BaseCircle.GetPrivappHostFromAppID(host.AppID);
            PAClientShared.FileRecord fileRecordPtr = appHost.GetGlobalFileRecordFromFMAP(fmapID);
            if (fileRecordPtr == null) {
                appHost.StartFileSyncSmartWaitAsync();
                fileRecordPtr = appHost.GetGlobalFileRecordFromFMAP(fmapID);
            }

            return FromFMapIDWithHost(fileRecordPtr, host);
        }

        /// <summary>
        /// Returns null for a null record. Record times are converted to local time, and OnDisk,
        /// IsSyncing and LockedFor are checked against BaseValues.CurrentHost rather than the host
        /// argument.
        /// </summary>
        public static File FromFMapIDWithHost(PAClientShared.FileRecord fr, PrivAppHost host) {

            File file = null;
            if (fr!=null)
            {
                // These defaults survive if GetCommentCount throws: zero counts and a
                // LastCommentTime of DateTime.MinValue, so CommentTotalizers reads "0 total, 0
                // new".
                Int32 commentType1Count = 0;
                Int32 commentType2Count = 0;
                DateTime CommentType1FirstTimeUTC = DateTime.MaxValue;
                DateTime CommentType1LastTimeUTC = DateTime.MinValue;
                Int32 commentType15Count = 0;
                ElapsedTimer devTimer = new ElapsedTimer(EH.MethodName("FromFMapIDWithHost"));
                // Comment-count failures are logged and swallowed so the File is still built.
                try {
                  host.GetCommentCount(fr, ref commentType1Count, ref commentType2Count,
                    ref CommentType1FirstTimeUTC, ref CommentType1LastTimeUTC, ref commentType15Count, null);
                } catch(Exception e) { 
                    PAClientShared.EH.StdLogException(App.log, e); 
                }
                var fileMetadata = host.GetFileMetadata(fr.FmapID);
                // With no cached profile for the record's OwnerID, mp is null and Owner stays
                // null.
                MasterProfileSettings mp = host.PeerCache.GetMasterProfileForDeviceID(fr.OwnerID);
                // Fetches comments by topic and file-map ID, limited to the doc-comment message
                // types and subtypes defined on MessageWithUserID.
                List<MessageWithUserID> comments = host.GetMessagesWithUserIdForObjectContext(fr.TopicID, MessageWithUserID.DocCommentMessageTypes, devTimer, fr.FmapID, null, MessageWithUserID.CommentMessageSubTypes);
                // CommentTotalizers shows the type-2 count as total and the type-1 count as new,
                // so 5 and 2 give "5 total, 2 new". CanEdit is true for the owner or any
                // non-guest, so only a non-owning guest gets false. LastCommentTime is not
                // converted to local time, unlike AddedTime and LastModTime.
                file = new File {
                    AppID = host.AppID,
                    ObjectID = fr?.FmapID,
                    TopicID = fr?.TopicID,
                    BaseRevisionID = fr?.BaseRevisionID,
                    Filename = fr?.FileName,
                    AddedTime = fr.UploadTimeUtc.ToLocalTime(),
                    LastModTime = fr.LastModTimeUTC.ToLocalTime(),
                    LastCommentTime = CommentType1LastTimeUTC,
                    FMapID = fr?.FmapID,
                    FileSize = fr?.FileSize ?? 0,
                    Owner = mp?.MasterProfileUserName,
                    IsOwner = mp?.MasterProfileUserName == BaseValues.MyProfile.Username,
                    CanEdit = mp?.MasterProfileUserName == BaseValues.MyProfile.Username || !BaseValues.MyProfile.IsGuest,
                    OnDisk = fr?.OnDiskAndReady(BaseValues.CurrentHost)??false,
                    IsSyncing = fr?.IsSyncing(BaseValues.CurrentHost)??false,
                    FileRecordPtr = fr,
                    CommentTotalizers = $"{commentType2Count} total, {commentType1Count} new",
                    Description = fileMetadata?.Description,
                    Revisions = BaseFile.GetRevisionDetails(fr?.FmapID),
                    LockedFor = GetLockedFor(fr),
                    Comments = GetCommentFromMessageWithUserID(comments),
                    IsStarred = (host.GetUserStars(fr?.FmapID) > 0),
                    FilePath = host.GetChannelEditAttachmentsFullPath(fr)
                };
            }
            return file;
            
        }

        /// <summary>
        /// Asks the file map manager of BaseValues.CurrentHost which username holds the lock on
        /// this record.
        /// </summary>
        private static string GetLockedFor(PAClientShared.FileRecord fr)
        {
            return BaseValues.CurrentHost.FileMapManager.GetLockedByUsername(fr); 
        }

        /// <summary>
        /// Keeps list order; each sender's name and avatar come from its UserID, the time is
        /// formatted by GetDayMessages, and MarkupText becomes Description.
        /// </summary>
        public static List<FileComment> GetCommentFromMessageWithUserID(List<MessagesPCL.MessageWithUserID> comments) {
            return comments.Select(fc => new FileComment { 
                MessageWithUserID = fc, 
                Owner = BaseProfile.GetUserName(fc.UserID), 
                Avatar = BaseProfile.GetUserImage(fc.UserID), 
                MsgTime = BaseUtils.GetDayMessages(fc.MsgTime), 
                Description = fc.MarkupText,
                Base64Data = fc.Base64Data
            }).ToList();
        }

        /// <summary>
        /// For each revision, in input order, finds its FileRecord on BaseValues.CurrentHost by
        /// FmapID and the owner's master profile by that record's OwnerID. Both are then copied
        /// with the revision fields into a FileRevision.
        /// </summary>
        public static List<FileRevision> GetRevisionFromRevisionItemForJS(List<RevisionItemForJS> revisions) {
            return revisions
                .Select(fo => new { fo, fr = BaseValues.CurrentHost.GetGlobalFileRecordFromFMAP(fo.FmapID) })
                .Select(a => new { a, mpf = BaseValues.CurrentHost.PeerCache.GetMasterProfileForDeviceID(a.fr.OwnerID) })
                .Select(a => new FileRevision {
                    FileRecord = a.a.fr,
                    Owner = a.mpf.MasterProfileUserName,
                    RevisionItemForJS = a.a.fo,
                    RevisionNumber = a.a.fo.RevisionNumber,
                    RevisionDate = a.a.fo.RevisionDate,
                    RevisionAuthor = a.a.fo.RevisionAuthor,
                    RevisionFileName = a.a.fo.RevisionFileName,
                    RevisionComment = a.a.fo.RevisionComment,
                    FileSizeFriendly = a.a.fo.FileSizeFriendly
                }).ToList();
        }
    }

    /// <summary>
    /// Within this class only IsStarred raises change notifications; the other setters are plain.
    /// </summary>
    public class File : BaseModel
    {

        public string AppID { get; set; }
        public string ObjectID { get; set; }
        public string TopicID { get; set; }

        public string ImageFile { get; set; }

        public string Name { get { return this.Filename; } }
        public string Owner { get; set; }
        public bool IsOwner { get; set; }
        public bool CanEdit { get; set; }

        public string Tags { get; set; } = "";

        /// <summary>
        /// Writing this field directly skips the PropertyChanged event.
        /// </summary>
        public bool isStarred = false;
        public bool IsStarred {
            get { return this.isStarred; }
            set {
                this.isStarred = value;
                this.RaisePropertyChanged("IsStarred");
            } 
        }
        
        /// <summary>
        /// Turns the zero-based RevisionNumber into a one-based value, so 0 gives "1". Like
        /// Revision, it needs FileRecordPtr to be set.
        /// </summary>
        public string Version { get { return (FileRecordPtr.RevisionNumber+1).ToString(); } }
        public string Revision { get { return GetRevisionNumber(); } }
        public string CommentTotalizers { get; set; }
        public string Size { get { return BaseUtils.GetFileSizeFromBytesToString(FileSize); } }
        public string DateModified { get { return BaseUtils.GetDayMessages(LastModTime); } }
        public PAClientShared.FileRecord FileRecordPtr { get; set; }
        public List<FileComment> Comments { get; set; }
        public List<RevisionItemForJS> Revisions { get; set; }
        /// <summary>
        /// Null when Revisions is empty.
        /// </summary>
        public RevisionItemForJS LastRevision { get { return Revisions.LastOrDefault(); } }
        public string LockedFor { get; set; }
        public bool IsSyncing { get; set; }
        public string BaseRevisionID { get; set; }
        public string Filename { get; set; }
        private DateTime _addTime;
        public DateTime AddedTime {
            // A stored date before the year 2000, including the default DateTime.MinValue when
            // never set, reads as the current time.
            get { return _addTime.Year < 2000 ? DateTime.Now.ToLocalTime() : _addTime;}
            set { _addTime = value; }
        }
        public DateTime LastModTime { get; set; }
        public DateTime LastCommentTime { get; set; }
        public string FMapID { get; set; }
        public Int64 FileSize { get; set; }
        bool _OnDisk = false;
        /// <summary>
        /// The setter stores only changed values and raises no notification.
        /// </summary>
        public bool OnDisk { 
            get { return _OnDisk; }
            set  {
                if (_OnDisk != value) {
                   _OnDisk = value; 
                }
            }
        }
        public string FilePath { get; set; }
        public string Description { get; set; }
        public string FileToAdd { get; set; }
        /// <summary>
        /// RevisionNumber 0 gives "1 Revision", and 2 gives "3 Revisions".
        /// </summary>
        private string GetRevisionNumber()
        {
            int number = FileRecordPtr.RevisionNumber + 1;
            string revisionDescription = "Revision" + (number > 1 ? "s" : "");
            return number.ToString() + " "+ revisionDescription;
        }

        private DelegateCommand _starredCommand;
        public DelegateCommand StarredCommand => _starredCommand ?? (_starredCommand = new DelegateCommand(ExecuteStarredCommand));
        /// <summary>
        /// Writes 0 or 1 through the host for TopicID and ObjectID, then flips IsStarred so
        /// bindings update. Nothing changes if no host matches AppID.
        /// </summary>
        void ExecuteStarredCommand() {

            var host = BaseCircle.GetPrivappHostFromAppID(this.AppID);
            if (host == null) return;

            if (this.IsStarred) {
                host.SetUserStars(TopicID, ObjectID,0);
                this.IsStarred = false;
            }
            else {
                host.SetUserStars(TopicID, ObjectID,1);
                this.IsStarred = true;
            }
        }
    }

    public class FileDragged
    {
        public ImageSource ImageFile { get; set; }
        public string Extension { get; set; }
        public string NameOriginal { get; set; }
        public string NameEditabled { get; set; }
        public string  Description { get; set; }
        public dtoResult dtoResult { get; set; }
    }

    /// <summary>
    /// Built by GetRevisionFromRevisionItemForJS, which leaves FilePath unset.
    /// </summary>
    public class FileRevision
    {
        public RevisionItemForJS RevisionItemForJS { get; set; }
        public int RevisionNumber { get; set; }
        public string RevisionDate { get; set; }
        public string RevisionAuthor { get; set; }
        public string RevisionFileName { get; set; }
        public string RevisionComment { get; set; }
        public string FileSizeFriendly { get; set; }

        public PAClientShared.FileRecord FileRecord { get; set; }
        public string FilePath { get; set; }
        public string Owner { get; set; }
    }

    /// <summary>
    /// Built by GetCommentFromMessageWithUserID; MsgTime holds already formatted text.
    /// </summary>
    public class FileComment
    {
        public MessageWithUserID MessageWithUserID { get; set; }
        public string Owner { get; set; }
        public string MsgTime { get; set; }
        public string Avatar { get; set; }
        public string Base64Data { get; set; }
        public string Description { get; set; }
    }
}
