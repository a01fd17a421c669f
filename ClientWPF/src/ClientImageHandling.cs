/*
 * Builds a serializable per-file record. GetFileItemForJSFromFileRecord gathers comment counts,
 * permissions, lock owner and metadata from the host and its file map manager, checks the local
 * copy on disk, and takes an icon URL from ImageIconForFile. The icon step maps the file's
 * extension to a PNG under the images base folder. It asks the shell for the icon and writes the
 * PNG only the first time that extension succeeds in this process, as tracked by a shared static
 * set. The returned URL is relative to the web root. Both methods log and swallow exceptions,
 * returning whatever they have built so far.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Windows.Media;
using MessagesPCL;
using PAClientShared;
using static PAClientShared.Logging;
using static PAClientShared.ReflectionHelper;

namespace ClientWPF
{
    /// <summary>
    /// Turns a file name into a web-root URL for its type icon. It writes one PNG per extension the
    /// first time the shell gives an icon for that extension in this process.
    /// </summary>
    public class ClientImageHandling
    {
        private static readonly IPALog log = Logging.GetClassLogger("");

        /// <summary>
        /// Process-wide set of extensions whose PNG has been written in this run. It compares
        /// case-insensitively under the current culture, so "DOCX" and "docx" share one entry, and
        /// nothing removes entries.
        /// </summary>
        private static HashSet<string> extensionImageDone = new HashSet<string>(StringComparer.CurrentCultureIgnoreCase);

        private static string EXTENSION_ICON_PATH = "extensionicons";
        private static string EXTENSION_DEFAULT = "default";

        public static string ImageIconForFile(FileRecord fileRec, PrivAppHost host)
        {
            string iconPath = String.Empty;

            try
            {
                string ext = Path.GetExtension(fileRec.FileName);
                // GetExtension keeps only the last segment with its dot, so "archive.tar.gz" gives
                // ".gz" and then "gz". A name with no extension gives an empty string and falls to
                // "default".
                ext = ext.Replace(".", "");
                if (ext.IsNullEmpty())
                {

                    ext = EXTENSION_DEFAULT;
                }

                Icon icon;
                // The file name keeps this call's casing of the extension, so "Report.DOCX" maps
                // to DOCX.png inside the extensionicons folder.
                string fullPath = Path.Combine(LocalSchemeHandler.ImageBasePath(), EXTENSION_ICON_PATH, String.Format("{0}.png", ext));

                if (!extensionImageDone.Contains(ext))
                {
                    // The extension is recorded only once its PNG is in place. An extension whose
                    // lookup finds no icon, or whose lookup or save throws, is tried again next time.
                    icon = SystemIcons.WinLogo;
                    if (ext != EXTENSION_DEFAULT)
                    {
                        // The shell lookup gets the extension with its leading dot and original
                        // case, not the stripped ext.
                        Icon winIcon = IconTools.GetIconForExtension(Path.GetExtension(fileRec.FileName), ShellIconSize.LargeIcon);
                        if (winIcon == null)
                        {
                            // This call, and each later call for the same extension, falls back to
                            // default.png.
                            ext = EXTENSION_DEFAULT;
                        }
                        else
                        {
                            icon = winIcon;
                            Paths.EnsureFolderExistsForFile(fullPath);
                            // A normal run rewrites the PNG on the first request per extension in
                            // each process, replacing a file left from an earlier run. A developer
                            // build keeps an existing file.
                            if (!LocalSchemeHandler.IsDeveloper() || !File.Exists(fullPath))
                            {
                                using (Bitmap bitmap = icon.ToBitmap())
                                {
                                    bitmap.Save(fullPath, System.Drawing.Imaging.ImageFormat.Png);
                                }
                            }
                            winIcon.Dispose();
                            extensionImageDone.Add(ext);

                        }
                    }
                }

                //remember only serve from webroot with files only locatoed under here
                iconPath = String.Format("/{0}/{1}/{2}.png", LocalSchemeHandler.IMAGES_SUBFOLDER, EXTENSION_ICON_PATH, ext);
            }
            catch (Exception ex)
            {
                // Logs the file name with the exception. iconPath stays empty if the failure came
                // before the URL was built, so the caller gets an empty string.
                EH.StdLogException(log, ex, new object[] { PrintNameVal(() => fileRec.FileName, false) });
            }

            return iconPath;

        }
    }

    /// <summary>
    /// Per-file record filled by GetFileItemForJSFromFileRecord. Two records are the same record
    /// when their FmapID matches.
    /// </summary>
    [Serializable]
    public class FileItemForJS
    {
        private static readonly IPALog log = Logging.GetClassLogger("");

        public int NewCommentsCount = 0;
        public int CommentsTotalCount = 0;
        public int CommentThreadCount = 0;
        public bool IsPresentOnDevice = false;
        public bool ShowKeepOnDevice;
        public bool AllowEdit = false;
        public bool AllowRelease = false;
        public bool AllowComment = false;
        public int RevisionCount;
        public bool ShowInDocuments;
        public bool Uploaded = false;

        /// <summary>
        /// Starts empty, because only the setter substitutes UNNAMED. An item whose name was never
        /// set reports an empty string.
        /// </summary>
        private string m_fileName = String.Empty;

        public string FileEntryFileName {
            get
            {
                return m_fileName;
            }
            set
            {
                m_fileName = value;
                if (m_fileName.IsNullEmpty()) m_fileName = PaConstants.Client.UNNAMED;
            }
        }

        public string FmapID = String.Empty;
        public string LastWriteDate = String.Empty;
        public string IconPath = String.Empty;
        public string FileNameWithoutExtension = String.Empty;
        public string Keywords = String.Empty;
        public string Description = String.Empty;
        public string FileSizeFriendly = String.Empty;
        public FileReplicateBehavior FileReplicationBehavior = FileReplicateBehavior.REPLICATE_ANY_SIZE;
        public string CreatedByUsername = String.Empty;
        public string CommentInformation = String.Empty;
        /// <summary>
        /// MaxValue and MinValue are the neutral starting points for a minimum and a maximum. The
        /// factory overwrites both with the host's values.
        /// </summary>
        public DateTime EarliestCommentTime = DateTime.MaxValue;
        public DateTime LatestCommentTime = DateTime.MinValue;
        public bool AllowView = true;
        public string BaseRevisionID = String.Empty;
        public string LockedByUsername = string.Empty;
        public string FileImagePreview = string.Empty;

        public FileItemForJS()
        {

        }

        /// <summary>
        /// Always returns an item. If a step throws, fields set before the failure keep their
        /// values and the rest keep their defaults. fileReplThresholdBytes is the size below which
        /// a file present on the device hides the keep-on-device option.
        /// </summary>
        public static FileItemForJS GetFileItemForJSFromFileRecord(FileRecord fileRec, PrivAppHost host, List<MessageWithUserID> lDocComments, long fileReplThresholdBytes)
        {
            FileItemForJS fileItem = new FileItemForJS();
            try
            {
                int newCommentsCount = 0;
                int totalNumberOfComments = 0;
                DateTime earliestCommentTime = DateTime.MinValue;
                DateTime latestCommentTime = DateTime.MinValue;
                int threadCount = 0;
                host.GetCommentCount(fileRec, out newCommentsCount, out totalNumberOfComments, out earliestCommentTime, out latestCommentTime, out threadCount, lDocComments);
                fileItem.NewCommentsCount = newCommentsCount;
                fileItem.CommentsTotalCount = totalNumberOfComments;
                fileItem.EarliestCommentTime = earliestCommentTime;
                fileItem.LatestCommentTime = latestCommentTime;
                fileItem.CommentThreadCount = threadCount;

                string iconPath = ClientImageHandling.ImageIconForFile(fileRec, host);

                FileInfo fi = new FileInfo(fileRec.GetLocalFullPath(host));
                // Converts the UTC modification time to local time and formats it with "g", the
                // short date plus short time of the current culture.
                string lastWriteDate = fileRec.LastModTimeUTC.ToLocalTime().ToString("g");

                fileItem.IsPresentOnDevice = fi.Exists;

                fileItem.ShowKeepOnDevice = true;
                // Length is read only when the file exists, since FileInfo.Length throws for a
                // missing file. With a 10 MB threshold, a 2 MB local file hides the option, a 50
                // MB local file shows it, and a file absent from the device shows it.
                if (fileItem.IsPresentOnDevice && (fi.Length < fileReplThresholdBytes))
                {
                    fileItem.ShowKeepOnDevice = false; //we only allow the user to explicitly unkeep large files
                }

                string fileNameWithoutExtension = Path.GetFileNameWithoutExtension(fileRec.FileName);
                // A name such as ".gitignore" has nothing before its extension, so the full name
                // is used instead.
                if (fileNameWithoutExtension.IsNullEmpty())
                {
                    fileNameWithoutExtension = fileRec.FileName;
                }

                fileItem.FileEntryFileName = fileRec.FileName;
                fileItem.LastWriteDate = lastWriteDate;
                fileItem.CreatedByUsername = PaConverters.GetUserNameForDeviceProfileID(host, fileRec.OwnerID);
                fileItem.BaseRevisionID = fileRec.BaseRevisionID;
                fileItem.CommentInformation = String.Format("{0} total, {1} new", totalNumberOfComments, newCommentsCount);
                fileItem.FileNameWithoutExtension = fileNameWithoutExtension;
                fileItem.IconPath = iconPath;
                fileItem.FmapID = fileRec.FmapID;
                fileItem.AllowEdit = host.FileMapManager.CanEdit(fileRec);
                fileItem.AllowRelease = host.FileMapManager.CanRelease(fileRec);
                fileItem.AllowComment = true; // for now
                fileItem.AllowView = host.FileMapManager.CanView(fileRec);
                // A RevisionNumber of 0 yields a count of 1.
                fileItem.RevisionCount = fileRec.RevisionNumber + 1;
                fileItem.Uploaded = fileRec.Uploaded;
                fileItem.ShowInDocuments = fileRec.ShowInDocuments;
                FileMetadata metadata = host.GetFileMetadata(fileRec.GetBaseRevisionID());
                fileItem.Keywords = metadata.Keywords;
                fileItem.Description = metadata.Description;

                fileItem.FileSizeFriendly = fileRec.FileSize.GetFriendly();

                fileItem.LockedByUsername = host.FileMapManager.GetLockedByUsername(fileRec);
                fileItem.FileReplicationBehavior = fileRec.ReplicationBehaviorTransient;
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex, new object[] { PrintNameVal(() => host, false), PrintNameVal(() => fileRec, false) });

            }
            return fileItem;
        }

        public void UpdateSettings()
        {

        }

        /// <summary>
        /// Identity is FmapID alone. Two items for the same entry are equal even if their counts or
        /// names differ, and two items whose FmapID is null are also equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            bool bRes = false;
            FileItemForJS fi = obj as FileItemForJS;
            if (fi != null)
            {
                bRes = fi.FmapID == FmapID;
            }
            return bRes;
        }

        public override int GetHashCode()
        {
            // Hashes the same key that Equals compares, with 0 for a null FmapID, so hashed
            // collections agree with Equals.
            return FmapID == null ? 0 : FmapID.GetHashCode();
        }
    }

}
