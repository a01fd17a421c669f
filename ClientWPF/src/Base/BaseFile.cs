using ClientWPF.Models;
using MessagesPCL;
using PAClientShared;
using Prism.Services.Dialogs;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media.Imaging;

namespace ClientWPF.Base
{
    public static class BaseFile
    {
        public static string SaveStreamAsFile(string folder, Stream stream, string fileName)
        {
            string path = Path.Combine(folder, fileName);
            using (var file = System.IO.File.Create(path))
            {
                stream.CopyTo(file);
            }
            return path;
        }

        /// <summary>
        /// Adds the file on disk to the topic of the current circle, which shares it with the
        /// topic's members; a new name is given to a copy in the upload folder.
        /// </summary>
        public static Task<FileRecord> AddFile(string path, string topicID, string name = null, string description = "", FileRecord previous = null)
        {
            if (!string.IsNullOrEmpty(name) && name != Path.GetFileName(path))
            {
                using (var stream = System.IO.File.OpenRead(path))
                {
                    path = SaveStreamAsFile(BaseValues.UploadTemporaryFolder, stream, Path.GetFileName(name));
                }
            }
            return BaseValues.CurrentHost.AddFile(path, topicID, description, previous);
        }

        /// <summary>
        /// The newest revision of each file of the topics, last modified first.
        /// </summary>
        public static List<FileRecord> GetFileRecords(PrivAppHost host, IEnumerable<string> topicIDs)
        {
            return topicIDs.SelectMany(t => host.GetMessagesWithUserIdForObjectContext(t, new List<MessageTypes> { MessageTypes.FileAdd, MessageTypes.FileNewRevision }, null))
                .Select(m => host.GetGlobalFileRecordFromFMAP(m.ObjectPath))
                .Where(r => r != null)
                .GroupBy(r => r.GetBaseRevisionID())
                .Select(g => g.OrderBy(r => r.RevisionNumber).Last())
                .OrderByDescending(r => r.LastModTimeUTC).ToList();
        }

        public static FilesModel GetFilesModel(PrivAppHost host, IEnumerable<string> topicIDs)
        {
            return new FilesModel { Files = GetFileRecords(host, topicIDs).Select(r => FilesModel.FromFMapIDWithHost(r, host)).ToList() };
        }

        /// <summary>
        /// Opens the file once it is on disk, in the web view when the browser shows its type, else
        /// with its program; until then asks for the download.
        /// </summary>
        public static void OpenFile(FileRecord fr, IDialogService dialogService)
        {
            var host = BaseValues.CurrentHost;
            if (fr.OnDiskAndReady(host))
            {
                string path = fr.GetLocalFullPath(host);
                if (((PlatformSpecificHandler)ClientShared.Instance.PlatformSpecificHandler).FileTypesSupporedByBrowser().Contains(Path.GetExtension(path).ToLowerInvariant()))
                {
                    BaseValues.FilePathOpenWebView = path;
                    dialogService.ShowDialog(BaseNavigation.Dialogs.WebView, null, r => { });
                }
                else
                {
                    Process.Start(path);
                }
                return;
            }
            _ = host.StartFileSyncSmartWaitAsync();
            BaseNotifications.PublishErrorShowMessage(fr.FileName + " is still being downloaded.");
        }

        /// <summary>
        /// Every revision of the file on the current circle, oldest first: the records named by the
        /// topic's file messages that share the file's base revision.
        /// </summary>
        public static List<RevisionItemForJS> GetRevisionDetails(string fmapID)
        {
            var host = BaseValues.CurrentHost;
            var fileRecord = host.GetGlobalFileRecordFromFMAP(fmapID);
            return host.GetMessagesWithUserIdForObjectContext(fileRecord.TopicID, new List<MessageTypes> { MessageTypes.FileAdd, MessageTypes.FileNewRevision }, null)
                .Select(m => host.GetGlobalFileRecordFromFMAP(m.ObjectPath))
                .Where(r => r?.GetBaseRevisionID() == fileRecord.GetBaseRevisionID())
                .OrderBy(r => r.RevisionNumber)
                .Select(r => new RevisionItemForJS
                {
                    RevisionNumber = r.RevisionNumber,
                    FmapID = r.FmapID,
                    RevisionDate = r.LastModTimeUTC.ToLocalTime().ToString("g"),
                    RevisionAuthor = PaConverters.GetUserNameForDeviceProfileID(host, r.OwnerID),
                    RevisionFileName = r.FileName,
                    FileSizeFriendly = r.FileSize.GetFriendly()
                }).ToList();
        }

        /// <summary>
        /// One entry per dropped path, named after the file and shown with its type's icon.
        /// </summary>
        public static List<FileDragged> GetListFileDraggedFromListString(string[] paths)
        {
            return paths.Select(p =>
            {
                var icon = IconTools.GetIconForExtension(Path.GetExtension(p), ShellIconSize.LargeIcon);
                return new FileDragged
                {
                    NameOriginal = p,
                    NameEditabled = Path.GetFileName(p),
                    Extension = Path.GetExtension(p),
                    ImageFile = icon == null ? null : Imaging.CreateBitmapSourceFromHIcon(icon.Handle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions())
                };
            }).ToList();
        }
    }
}
