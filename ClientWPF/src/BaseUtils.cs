using ClientWPF.Base;
using ClientWPF.Models;
using EmbedIO;
using PAClientShared;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Windows;
using Image = System.Drawing.Image;

namespace ClientWPF
{
    public static class BaseUtils
    {
        private static WebServer _server;

        public static void ClearFilesTemp()
        {
            foreach (string folder in new[] { BaseValues.ImageTemporaryFolder, BaseValues.UploadTemporaryFolder })
            {
                foreach (string file in Directory.GetFiles(folder))
                {
                    System.IO.File.Delete(file);
                }
            }
        }

        /// <summary>
        /// Copies the Resources folder beside the exe, subfolders included, over the one in the
        /// data folder.
        /// </summary>
        public static void CopyResourcesToAppData()
        {
            string source = BaseValues.ResourcesFolder;
            foreach (string file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
            {
                string target = Path.Combine(BaseValues.ResourcesAppDataFolder, file.Substring(source.Length).TrimStart(Path.DirectorySeparatorChar));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                System.IO.File.Copy(file, target, true);
            }
        }

        /// <summary>
        /// Serves WebEditorController on the loopback port from the settings; "localhost" needs no
        /// URL reservation for a user without admin rights.
        /// </summary>
        public static void StartServerLocal()
        {
            _server = new WebServer($"http://localhost:{PrivAppConfig.Settings.LocalServerPort}/")
                .WithWebApi("/", m => m.WithController<WebEditorController>());
            _server.Start();
        }

        /// <summary>
        /// This device's profile ID: made once, then read from the data folder.
        /// </summary>
        public static string GetDeviceProfileID()
        {
            string path = Path.Combine(PrivAppConfig.BaseFolder, "deviceprofileid.txt");
            if (!System.IO.File.Exists(path))
            {
                Directory.CreateDirectory(PrivAppConfig.BaseFolder);
                System.IO.File.WriteAllText(path, Guid.NewGuid().ToString());
            }
            return System.IO.File.ReadAllText(path);
        }

        public static void LogException(Exception ex)
        {
            EH.StdLogException(Logging.GetClassLogger(nameof(BaseUtils)), ex);
        }

        public static void ShowAlert(string message, string title)
        {
            MessageBox.Show(message, title);
        }

        public static string ImageToBase64(Image image)
        {
            using (var ms = new MemoryStream())
            {
                image.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                return Convert.ToBase64String(ms.ToArray());
            }
        }

        public static string GetUriEncoded(string text)
        {
            return Uri.EscapeDataString(text ?? string.Empty);
        }

        public static string GetStringFromDecodeHtml(string text)
        {
            return WebUtility.HtmlDecode(text);
        }

        public static string GetFileSizeFromBytesToString(long bytes)
        {
            return bytes.GetFriendly();
        }

        /// <summary>
        /// "Today 14:05", "Yesterday 09:30", else the date and time; UTC times are shown local.
        /// </summary>
        public static string GetDayMessages(DateTime date)
        {
            if (date.Kind == DateTimeKind.Utc)
            {
                date = date.ToLocalTime();
            }
            if (date.Date == DateTime.Today)
            {
                return "Today " + date.ToString("t");
            }
            if (date.Date == DateTime.Today.AddDays(-1))
            {
                return "Yesterday " + date.ToString("t");
            }
            return date.ToString("g");
        }

        /// <summary>
        /// Rewrites each member's thumbnail in the temporary image folder, where BaseImages finds it.
        /// </summary>
        public static void UpdateImageProfileTemp(List<Profile> profiles)
        {
            foreach (var profile in profiles)
            {
                BaseImages.SaveAvatar(profile.ThumbnailString, profile.ProfileId);
            }
        }
    }
}
