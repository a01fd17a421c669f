using ClientWPF.Models;
using MessagesPCL;
using PAClientShared;
using System.Collections.Generic;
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
        /// topic's members.
        /// </summary>
        public static Task<FileRecord> AddFile(string path, string topicID)
        {
            return BaseValues.CurrentHost.AddFile(path, topicID);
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
