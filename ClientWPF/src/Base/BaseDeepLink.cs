using System;
using PAClientShared;
using System.Collections.Generic;
using ClientWPF.Models;
using System.Text;

namespace ClientWPF.Base
{
    public static class BaseDeepLink
    {
        /// <summary>
        /// Returns True if the url is valid and can be processed
        /// </summary>
        public static bool ProcessUrl(string url, Prism.Services.Dialogs.IDialogService dialogService)
        {
            try
            {
                // The createCircle and conference links return true; any other link returns false.
                if (url.StartsWith("circle://circle/createCircle/"))
                {
                    string uuid = url.Substring("circle://circle/createCircle/".Length);
                    BaseStates.Instance.UserLicenseCode = uuid;
                    // Acting now needs a current host or the onboarding screen; otherwise the URL
                    // is kept in UrlUsedToOpen.
                    if (BaseValues.CurrentHost != null || BaseValues.IsShowingOnboarding)
                    {
                        // Runs on a worker thread; CallCreateCircle switches to the UI thread
                        // itself.
                        System.Threading.Tasks.Task.Run(() => { CallCreateCircle(uuid, dialogService); });
                    }
                    else
                    {
                        BaseValues.UrlUsedToOpen = url;
                    }
                    return true;
                }
                else if (url.StartsWith("circle://conference/"))
                {
                    string encryptedData = url.Substring("circle://conference/".Length);
                    if (BaseValues.CurrentHost != null || BaseValues.IsShowingOnboarding)
                    {
                        // A payload that is not Base64, or that fails to decrypt, is logged and
                        // the user is told the link is broken.
                        System.Threading.Tasks.Task.Run(() => { CallConference(encryptedData, dialogService); }).ContinueWith(t =>
                        {
                            BaseUtils.LogException(t.Exception);
                            BaseUtils.ShowAlert("This links is broken. Please ask to be invited again. If the problem persists, please talk to the Circle Owner", "Link is not Correct");
                        }, System.Threading.Tasks.TaskContinuationOptions.OnlyOnFaulted);
                    }
                    else
                    {
                        BaseValues.UrlUsedToOpen = url;
                    }
                    return true;
                }
            }
            catch (Exception ex)
            {
                // A null url throws on StartsWith and ends up here, so the method returns false.
                BaseUtils.LogException(ex);
            }
            return false;
        }

        /// <summary>
        /// Opens the dialog to create a Circle with the license code
        /// </summary>
        public static void CallCreateCircle(string userLicenseCode, Prism.Services.Dialogs.IDialogService dialogService)
        {
            // ShowDialog must run on the UI thread, because ProcessUrl calls this from Task.Run.
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                dialogService.ShowDialog("NewCirclePermanentIHave", new Prism.Services.Dialogs.DialogParameters()
                {
                        { "userCode", userLicenseCode }
                }, r => { });
            });
        }

        /// <summary>
        /// Opens the Conference window
        /// </summary>
        private static void CallConference(string encryptedData, Prism.Services.Dialogs.IDialogService dialogService)
        {
            string conferenceID = String.Empty;
            // A payload that is not Base64 throws FormatException here, which faults the task
            // started in ProcessUrl.
            byte[] data = Convert.FromBase64String(encryptedData);
            string decodedString = Encoding.UTF8.GetString(data);
            // The decoded text holds the host hash, the encrypted conference ID and the audio
            // flag, split on '|'. Fewer than three parts counts as a broken link, and extra parts
            // are ignored.
            string[] decodedStringArray = decodedString.Split(new char[] { '|' });
            if (decodedStringArray.Length < 3)
            {
                BaseUtils.ShowAlert("This links is broken. Please ask to be invited again. If the problem persists, please talk to the Circle Owner", "Link is not Correct");
                return;
            }

            string hostHash = decodedStringArray[0];
            PrivAppHost host = null;
            string encryptedConferenceID = decodedStringArray[1];
            // Only the exact text "1" means audio only.
            bool audioOnly = decodedStringArray[2] == "1";
            
            // The host is the first one whose CircleModel MD5String equals the hash in the link.
            // With no match, the user is told they lack access to the circle.
            foreach (PrivAppHost item in BaseValues.ListHosts)
            {
                CircleModel circleModel = new CircleModel(item);
                if (hostHash == circleModel.MD5String)
                {
                    host = item;
                    break;
                }
            }
            if (host != null)
            {
                // The decrypted text must contain a conference ID and a topic ID separated by '|';
                // a single part gets the old-link alert instead.
                String[] decryptedStringArray = BaseEncrypt.DeEncryptUsingAES(host, encryptedConferenceID).Split(new char[] { '|' });
                if (decryptedStringArray.Length > 1)
                {
                    conferenceID = decryptedStringArray[0];
                    string topicID = decryptedStringArray[1];
                    // Access is granted only when the topic ID matches a topic the user has
                    // joined.
                    List<TopicMergedSettings> topics = host.GetTopicsUserIsJoinedTo();
                    bool userIsInTheConferenceAlready = false;
                    foreach (TopicMergedSettings item in topics)
                    {
                        if (item.PublicSettings.ID == topicID)
                        {
                            userIsInTheConferenceAlready = true;
                            break;
                        }
                    }
                    if (userIsInTheConferenceAlready == false)
                    {
                        BaseUtils.ShowAlert("You do not have permission to access this conference. Please contact the Circle Owner to be able to join this conference.", "Permission Denied");
                    }
                    else
                    {
                        // The host is made current and announced first, and the player opens three
                        // seconds later on a thread-pool continuation.
                        BaseValues.SetCurrentHost(host);
                        BaseNotifications.PublishCreatedOrJoinOrSelectedCircle(host);
                        System.Threading.Tasks.Task.Delay(3000).ContinueWith(delegate
                        {
                            BaseVideo.OpenVideoPlayer(conferenceID, audioOnly);
                        });
                    }
                }
                else
                {
                    BaseUtils.ShowAlert("It seems this links is from an old version of the app. Please contact the person that sent you this link to get an updated version and try again.", "Old Version Link");
                }
            }
            else
            {
                BaseUtils.ShowAlert("You do not have permission to access the Circle that contains this conference. Please contact the Circle Owner to get invited to this Circle,  and you will then be able to join this conference.", "Permission Denied");
            }
        }

    }
}
