/*
 * Implements the platform interface for the WPF desktop client. Image handling is keyed by
 * content: bytes are hashed with MD5, and the hash names a file in an ImageMD5 folder under the
 * user's roaming application data. As a result, the thumbnail path lookup, the thumbnail copy and
 * the default-avatar fallback all land on the same file for the same bytes. Many members return
 * fixed values, such as no camera, no audio recording, no capabilities and the WPF platform. Some
 * members exist both publicly and as explicit interface members; callers holding IPlatformSpecific
 * reach the explicit ones. Embedded resources are read from the executing assembly, and logging
 * goes through a lazily created static logger.
 */
using ClientWPF;
using Microsoft.Web.WebView2.Core;
using Microsoft.Win32;
using Notifications.Wpf;
using PAClientShared;
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Interop;
using MessagesPCL;
using System.Security.Cryptography;
using System.Collections.Generic;
using static PAClientShared.ReflectionHelper;

namespace ClientWPF
{
    public class PlatformSpecificHandler : IPlatformSpecific
    {
        /// <summary>
        /// Last value passed to SetCurrentState. Only the public CurrentState reads it back.
        /// </summary>
        private ApplicationState m_currentState;
        private string m_mp4File;
        private TimeSpan _recordingDuration;
        private static IPALog m_log = null;
        /// <summary>
        /// Counts, per image file name, how many times a thumbnail path was looked up, for the
        /// GTPPIF log lines. It is static, so it accumulates across all instances for the life of
        /// the process, and it ignores case under the current culture.
        /// </summary>
        private static Dictionary<string, int> GTPPIF_counter = new Dictionary<string, int>(StringComparer.CurrentCultureIgnoreCase);

        /// <summary>
        /// Creates the class logger on first access and reuses it afterward.
        /// </summary>
        private static IPALog log
        {
            get
            {
                if (m_log == null)
                {
                    m_log = Logging.GetClassLogger("");
                }
                return m_log;
            }
        }

        /// <summary>
        /// Maps image bytes to a file named by their MD5 hash, so identical bytes always give the
        /// same name. relativePath true gives "ImageMD5/&lt;hash&gt;"; false gives the full path
        /// under application data and creates that folder. Null or empty input is replaced by the
        /// default avatar bytes first. Nothing is written here, and the result is an empty string
        /// if any step throws.
        /// </summary>
        public string GetFilePathForThumbnail(byte[] thumbnail, bool relativePath)
        {
            string path = string.Empty;
            try
            {
                if (thumbnail == null || thumbnail.Length == 0)
                {
                    thumbnail = ClientShared.Instance.ImageRelated.GetDefaultAvatarBytes();
                }
                string sMd5 = thumbnail.GetMD5HashFromByteArray();

                if (relativePath)
                {
                    path = String.Format("{0}/{1}", "ImageMD5", sMd5);
                }
                else
                {
                    path = System.IO.Path.Combine(GetEnsureImagesMD5Path(), sMd5);
                }
            }
            catch (Exception ex)
            {
                // Logs only the byte count, or "[null]", never the image bytes.
                string thumbnailBytesForLog = thumbnail == null ? "[null]" : thumbnail.Length.ToString();
                EH.StdLogException(log, ex, new object[] { PrintNameVal(() => thumbnailBytesForLog, false), PrintNameVal(() => relativePath, false) });
            }

            return path;
        }

        /// <summary>
        /// CreateDirectory does nothing when the folder already exists, so every call can ensure
        /// it. An empty string is returned if the lookup or creation throws.
        /// </summary>
        static string GetEnsureImagesMD5Path()
        {
            string md5Dir = string.Empty;
            try
            {
                md5Dir = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "ImageMD5");
                Directory.CreateDirectory(md5Dir);
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex);
            }

            return md5Dir;

        }



        public void Shutdown()
        {

        }

        public string GetMD5ImagePath(string mpfID, PrivAppHost host)
        {
            return "";
        }

        public byte[] GetDefaultAvatarBytes()
        {
            byte[] bytes = null;

            try
            {
                bytes = System.IO.File.ReadAllBytes(Assembly.GetExecutingAssembly().CodeBase.Replace("Circle.exe", "Images/default_user_active.png").Replace("file:///", ""));
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex);
            }

            return bytes;
        }

        /// <summary>
        /// Returns the text of the one manifest resource whose name ends with the given name.
        /// Single throws when none or several match, and nothing here catches it.
        /// </summary>
        public static string ReadResource(string name)
        {
            // Determine path
            var assembly = Assembly.GetExecutingAssembly();
            var pathsegment = assembly.CodeBase.Replace("Circle.exe", "Images/").Replace("file///", "");
            string resourceName = assembly.GetManifestResourceNames().Single(str => str.EndsWith(name));
            using (Stream stream = assembly.GetManifestResourceStream(resourceName))
            using (StreamReader reader = new StreamReader(stream))
            {
                return reader.ReadToEnd();
            }
        }




        public void MsgAffectedByAddUpdate(string msgId)
        {

        }
        public string EnhanceMarkup(string markup)
        {
            return markup;
        }

        public void HideToast(string msgID)
        {

        }

        public bool OpenExternalFileWithViewer(string filePath, out string errorMsg)
        {
            errorMsg = "";
            return true;
        }

        public void ShowToastNotification(PaQueryResultEntry entry)
        {

        }

        bool IPlatformSpecific.CopyToClipboard(string text)
        {
            bool bRes = false;
            try
            {
                log.InfoFormat("{0} copied string len {1} to clipboard", EH.MethodName("CopyToClipboard"), text.Length);
                bRes = true;
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex);

            }

            return bRes;
        }

        public string GetAvatarPathForMasterProfile(MasterProfileSettings mpf)
        {
            return "";
        }

        /// <summary>
        /// CurrentDeployment is available only when the app runs as a ClickOnce deployment;
        /// otherwise it throws, and nothing here catches it.
        /// </summary>
        int IPlatformSpecific.GetBuildNumber()
        {
            return System.Deployment.Application.ApplicationDeployment.CurrentDeployment.CurrentVersion.Build;
        }

        DateTime IPlatformSpecific.GetLastUpdate()
        {
            return DateTime.MinValue;
        }

        /// <summary>
        /// Reads the image file and returns the absolute hashed path for its bytes, which is the
        /// same path EnsureImageThumbnailExists writes to, without writing anything. A missing file
        /// logs a line and yields an empty string.
        /// </summary>
        string IPlatformSpecific.GetThumbnailPlatformPathForImageFile(string imageFileName, bool relativePath)
        {
            string path = string.Empty;
            try
            {
                if (System.IO.File.Exists(imageFileName))
                {

                    byte[] nativeImageBytes = System.IO.File.ReadAllBytes(imageFileName);
                    path = GetFilePathForThumbnail(nativeImageBytes, false);
                    if (GTPPIF_counter.ContainsKey(imageFileName))
                    {
                        GTPPIF_counter[imageFileName] = GTPPIF_counter[imageFileName] + 1;
                    }
                    else
                    {
                        GTPPIF_counter[imageFileName] = 1;
                    }
                    log.InfoFormat("GTPPIF {0}:{1}", imageFileName, GTPPIF_counter[imageFileName]);
                }
                else
                {
                    log.InfoFormat("GTPPIF {0}:{1}", imageFileName, " (((((((( Image not Exists )))))))))");
                }
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex, new object[] { PrintNameVal(() => imageFileName, false) });
            }

            return path;
        }

        void IPlatformSpecific.InitPlatformSpecificHandler(object context)
        {
            PAClientShared.WellKnownImages.InitializeKnownImages();
        }

        byte[] IPlatformSpecific.ResizeImageIfTooBigConvertToJpg(byte[] imgBytes, int widthThreshold, int heightThreshold)
        {
            return imgBytes;
        }

        /// <summary>
        /// Copies the image into the hashed store under its MD5 name. Because the name comes from
        /// the content, an existing file of that name is taken to hold the same bytes and is left
        /// alone.
        /// </summary>
        void IPlatformSpecific.EnsureImageThumbnailExists(string imageFileNameOnly)
        {
            try
            {
                if (System.IO.File.Exists(imageFileNameOnly))
                {
                    byte[] imgBytes = System.IO.File.ReadAllBytes(imageFileNameOnly);
                    string toPath = GetFilePathForThumbnail(imgBytes, false);
                    if (!System.IO.File.Exists(toPath))
                    {
                        System.IO.File.WriteAllBytes(toPath, imgBytes);
                    }
                }
                else
                {
                    log.InfoFormat("GTPPIF {0}:{1}", imageFileNameOnly, " (((((((( Image not Exists )))))))))");
                }
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex, new object[] { PrintNameVal(() => imageFileNameOnly, false) });
            }
        }

        /// <summary>
        /// Uses the machine's NetBIOS name.
        /// </summary>
        public string GetDeviceIdentifierOfSomeSort()
        {
            return Environment.MachineName;
        }

        public void SetCurrentState(ApplicationState s)
        {
            m_currentState = s;
        }

        public ApplicationState CurrentState()
        {
            return m_currentState;
        }

        public List<string> FilesToDelete()
        {
            return new List<string>();
        }

        public DevicePlatform GetPlatform()
        {
            return DevicePlatform.WPF;
        }

        public bool HasExternalFileAccess()
        {
            return true;
        }

        public bool SupportsExternalViewer()
        {
            return false;
        }
        public void AskForExternalFileAccess()
        {

        }

        /// <summary>
        /// Creates a fresh 2048-bit key pair and exports both halves as XML; the private XML also
        /// carries the public parameters. The result is true in every case, and if generation
        /// throws, both outputs stay empty strings.
        /// </summary>
        public bool GenerateRSAKeys(out string privateKey, out string publicKey)
        {
            using (MethodLoggerX.Log(""))
            {
                publicKey = "";
                privateKey = "";
                try
                {
                    RSACryptoServiceProvider rsa = new RSACryptoServiceProvider(2048);

                    publicKey = rsa.ToXmlString(false);
                    privateKey = rsa.ToXmlString(true);
                }
                catch (Exception ex)
                {
                    EH.StdLogException(log, ex);
                }
            }
            return true;
        }


        /// <summary>
        /// Each call builds a new array, so a caller may change its copy. The media-player list
        /// below is a subset of this one.
        /// </summary>
        public string[] FileTypesSupporedByBrowser()
        {
            return new string[] { ".mp3", ".m4v", ".mp4", ".mov", ".avi", ".3gp", ".mxf", ".jpg", ".png", ".tif", ".bmp", ".pdf", ".rtf", ".csv", ".txt", ".docx", ".xlsx", ".pptx" };
        }

        public string[] FileTypesSupporedByMediaPlayer()
        {
            return new string[] { ".mp3", ".mp4", ".mov", ".avi", ".3gp", ".mxf" };
        }

        /// <summary>
        /// Logs a warning and rethrows on any failure. This includes a missing resource, where the
        /// null stream makes the StreamReader constructor throw.
        /// </summary>
        public string GetSharedStringAssetByName(string assetName)
        {
            using (MethodLoggerX.Log(""))
            {
                String resource = String.Empty;
                try
                {
                    using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("MobileClient.Mac.Assests." + assetName))
                    using (StreamReader reader = new StreamReader(stream))
                    {
                        resource = reader.ReadToEnd();
                    }
                }
                catch (Exception ex)
                {
                    log.WarnFormat("{0} {1}", EH.MethodName(), ex.Message);
                    throw;
                }
                return resource;
            }
        }

        /// <summary>
        /// For an unknown name, GetManifestResourceStream returns null, so CopyTo throws. The
        /// method then logs a warning and returns null instead of rethrowing.
        /// </summary>
        public byte[] GetSharedBytesAssetByName(string assetName)
        {
            byte[] resource = null;
            try
            {
                var assembly = Assembly.GetExecutingAssembly();
                var resourceName = "ClientMac.Mac.Assests." + assetName;

                Stream stream = assembly.GetManifestResourceStream(resourceName);
                resource = null;

                using (stream)
                using (MemoryStream ms = new MemoryStream())
                {
                    stream.CopyTo(ms);
                    resource = ms.ToArray();
                }
            }
            catch (Exception ex)
            {
                log.WarnFormat("{0} {1}", EH.MethodName(), ex.Message);
            }
            return resource;
        }

        public bool IsMainThread()
        {
            // Only the UI thread of the running application counts.
            return Application.Current?.Dispatcher.CheckAccess() == true;
        }

        public UInt32 SecondsSinceLastInput()
        {
            return 0;
        }

        public bool HasCameraAccess()
        {
            return false;
        }

        public void AskForCameraAccess()
        {
        }

        public bool HasRecordAudioAccess()
        {
            return false;
        }

        public void AskForRecordAudioAccess()
        {
            using (MethodLoggerX.Log(""))
            {
            }
        }

        public bool PaPttStartRecording(string targetFile, System.Threading.ManualResetEvent doneEncoding)
        {
            return false;
        }

        public void PaPttStopRecording()
        {
            using (MethodLoggerX.Log(""))
            {
            }
        }

        public bool PaPttPlayRecording(string mp4File)
        {
            return false;
        }

        public TimeSpan PaPttGetLastRecordingLength()
        {
            return _recordingDuration;
        }

        public bool FileSupportsTextExtraction(string filename)
        {
            // Lower-casing first makes the match case-insensitive, so "Report.DOCX" counts.
            switch (Path.GetExtension(filename).ToLower())
            {
                case ".docx":
                    return true;
                case ".xlsx":
                    return true;
                case ".pptx":
                    return true;
                default:
                    return false;
            }
        }

        public string ExtractPlainText(string fileName)
        {
            return "";
        }

        public PlatformCapability GetPlatformCapabilities()
        {
            return PlatformCapability.None;
        }

        PlatformCapability IPlatformSpecific.GetPlatformCapabilities()
        {
            return PlatformCapability.None;
        }

        /// <summary>
        /// Through IPlatformSpecific this always reports Foreground. The value stored by
        /// SetCurrentState is seen only by calling the public CurrentState on the class itself.
        /// </summary>
        ApplicationState IPlatformSpecific.CurrentState()
        {
            return ApplicationState.Foreground;
        }

        DevicePlatform IPlatformSpecific.GetPlatform()
        {
            return DevicePlatform.WPF;
        }
    }
}
