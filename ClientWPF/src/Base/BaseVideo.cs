/*
 * Starts the conference player and builds shareable conference links. OpenVideoPlayer reduces a
 * meeting URL to its room name, puts the room, audio flag and encoded display name on the
 * clipboard, and starts the player at PathToVideoPlayer. GetUrlForSharing packs the circle's
 * MD5String with the AES-encrypted room and topic into a Base64 redirect link. ShareConference
 * copies that link to the clipboard.
 */
using ClientWPF.Models;
using PAClientShared;
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows;

namespace ClientWPF.Base
{
    public static class BaseVideo
    {
        public static string UrlToOpen { get; set; }
        /// <summary>
        /// Removing the executable's name from the running module's file name leaves its folder,
        /// and the player sits in the circle-conference subfolder there.
        /// </summary>
        public static string PathToVideoPlayer = Path.Combine(Path.Combine(Process.GetCurrentProcess().MainModule.FileName.Replace("Circle.exe",""), "circle-conference"), "circle-conference.exe");

        public static void OpenVideoPlayer(string url, bool audioOnly = false)
        {
            try
            {
                // "1" for audio only, otherwise "0".
                var audioOnlyFlag = audioOnly ? "1" : "0";
                var displayName = BaseUtils.GetUriEncoded(BaseValues.MyProfile.Name);
                if (url.Contains("https://meet."))
                {
                    // The known meeting prefixes are removed so only the room name remains. Other
                    // URLs are passed on whole.
                    url = url.Replace("https://meet.videoapp.example/", "").Replace("https://meet.jit.si/circle/", "");
                }
                var videoUrl = $"&room={url}&audio_only={audioOnlyFlag}&username={displayName}";
                // Clipboard access and the process start run on the WPF dispatcher thread, which
                // clipboard use requires.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    Clipboard.Clear();
                    Clipboard.SetText(videoUrl);
                    Process.Start(PathToVideoPlayer);
                }));

            }
            catch (Exception ex)
            {
                BaseUtils.LogException(ex);
            }
        }

        public static string GetUrlForSharing(PrivAppHost host, string url, string topicID, bool audioOnly = false)
        {
            if (url.Contains("https://meet."))
            {
                url = url.Replace("https://meet.videoapp.example/", "").Replace("https://meet.jit.si/circle/", "");
            }

            var circle = new CircleModel(host);
            var audioOnlyFlag = audioOnly ? "1" : "0";

            //create URL and encode it using AES
            var roomAndTopic = url + "|" + topicID;
            // Example: room abc and topic t1 encrypt "abc|t1". The payload is the MD5String, that
            // cipher text and "0", joined by pipes, then Base64-encoded from its UTF-8 bytes.
            var payload = circle.MD5String + "|" + BaseEncrypt.EncryptUsingAES(host, roomAndTopic) + "|" + audioOnlyFlag;
            var embed = Convert.ToBase64String(Encoding.UTF8.GetBytes(payload));

            return $"https://meet.videoapp.example/redir/?c={embed}";
        }

        public static void ShareConference(string msg,string topicID, bool isAudio = false)
        {
                // Invoke blocks until the link is built and copied. An exception from
                // GetUrlForSharing is not caught in this method.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    var url = GetUrlForSharing(BaseValues.CurrentHost, msg, topicID, isAudio);
                    Clipboard.Clear();
                    Clipboard.SetText(url);
                }));
        }
    }
}
