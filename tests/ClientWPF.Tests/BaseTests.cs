/*
 * Exercises the client's static Base helpers against the shared circle that TestCircle.Show
 * prepares at the start of each test. The helpers keep their state in statics such as BaseValues
 * and BaseStates, so each test first sets the parts it relies on, such as the current host or the
 * selected topic. Saving is checked by clearing BaseStates' private _instance field through
 * reflection, so the next Instance read has to rebuild the states from what was stored.
 */
using ClientWPF.Base;
using ClientWPF.Models;
using ClientWPF.ViewModels.Settings;
using PAClientShared;
using Prism.Services.Dialogs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using Xunit;

namespace ClientWPF.Tests
{
    public class BaseTests
    {
        [Fact]
        public void CreateCircleLinkBeforeAnyCircleIsKeptForLater()
        {
            TestCircle.Show();
            // With no current host, the link arrives before any circle exists. ProcessUrl is still
            // expected to accept it, keep the whole URL in UrlUsedToOpen and take the part after
            // createCircle/, here PRV1-CODE, as the license code.
            BaseValues.CurrentHost = null;
            const string url = "circle://circle/createCircle/PRV1-CODE";

            Assert.True(BaseDeepLink.ProcessUrl(url, null));
            Assert.Equal(url, BaseValues.UrlUsedToOpen);
            Assert.Equal("PRV1-CODE", BaseStates.Instance.UserLicenseCode);
        }

        [Fact]
        public void SavedStatesAreReadBackAfterRestart()
        {
            TestCircle.Show();
            BaseStates.Instance.IsAdvancedModeEnabled = true;
            // Each name is expected to be new at first. The asserts after the reset show that this
            // first check also records the name as opened.
            Assert.False(BaseStates.Instance.CheckForCircleAlreadyOpenned("circle-a"));
            Assert.False(BaseStates.Instance.CheckForCircleAlreadyOpenned("circle-b"));

            typeof(BaseStates).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);

            Assert.True(BaseStates.Instance.IsAdvancedModeEnabled);
            Assert.True(BaseStates.Instance.CheckForCircleAlreadyOpenned("circle-a"));
            Assert.True(BaseStates.Instance.CheckForCircleAlreadyOpenned("circle-b"));
            // The removal is expected to succeed and to reach storage as well, which the second
            // reset below checks through FirstOpenToCircleDic.
            Assert.True(BaseStates.Instance.RemoveFromCircleAlreadyOpenned("circle-a"));

            typeof(BaseStates).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);

            Assert.False(BaseStates.Instance.FirstOpenToCircleDic.ContainsKey("circle-a"));
        }

        [Fact]
        public void FileChangeReloadsTheFilesWithNoTopicSelected()
        {
            TestCircle.Show();
            bool reloaded = false;
            BaseNotifications.EventAggregator.GetEvent<FileReloadViewEvent>().Subscribe(() => reloaded = true);
            // No selected topic together with IsFiles set is the case in which ProcessUIUpdates is
            // expected to publish FileReloadViewEvent. The subscription above has to exist before
            // that call to see the event.
            BaseValues.TopicDataStore.SetTopicSelected(null);
            BaseUIControl.IsFiles = true;

            BaseUIControl.ProcessUIUpdates();

            Assert.True(reloaded);
        }

        [Fact]
        public void ChatMessageSentIsReadBackOnTheSameHost()
        {
            var host = TestCircle.Show();
            // AddChatRoom is expected to make the new room BaseValues.CurrentChat, which the next
            // line reads as the target for the message.
            Assert.True(BaseChat.AddChatRoom("Team", new List<Profile> { new Profile(host.MasterProfile()) }));
            var chat = BaseValues.CurrentChat;

            BaseChat.SendMessageWithText("<p>hello team</p>", chat);

            // The room is matched by its PublicSettings.ID against the chat's TopicID. The sent
            // markup must come back from GetChatList unchanged.
            Assert.Contains(BaseChat.GetChatRooms(), t => t.PublicSettings.ID == chat.TopicID);
            Assert.Contains("<p>hello team</p>", BaseChat.GetChatList(chat).Select(m => m.ThreadDetail.MarkupText));
        }

        [Fact]
        public void LoungePostIsListedInItsTopic()
        {
            var host = TestCircle.Show();
            string topicID = host.GetChannelsList().First(t => t.TopicForJSInfo.IsDefaultChannel).TopicForJSInfo.TopicID;

            Assert.NotNull(BaseChat.SendLoungeMessageWithText("<p>welcome</p>", topicID));

            Assert.Contains("<p>welcome</p>", BaseChat.GetLoungeMessageList(topicID).Select(m => m.ThreadDetail.MarkupText));
        }

        [Fact]
        public void ConferenceLinkKeyNeedsTheCirclesDefaultChannel()
        {
            TestCircle.Show();
            // A separate local circle is used here, and Single asserts that its general channel is
            // its only joined topic. Clearing IsDefaultChannel on that channel leaves this host
            // with no default channel.
            var host = PrivAppHost.CreateLocal(Guid.NewGuid().ToString(), "Joining", "", PrivAppConfig.DeviceProfileID);
            var general = host.GetTopicsUserIsJoinedTo().Single().PublicSettings;
            general.IsDefaultChannel = false; // as in a circle whose default channel has not arrived yet
            host.SoMgr.SCU_ChannelAddUpdatePublicSettings(general);

            // Both encryption and decryption are expected to throw CryptographicException for a
            // host with no default channel. The plaintext joins a room name and the channel ID
            // with |.
            Assert.Throws<CryptographicException>(() => BaseEncrypt.EncryptUsingAES(host, "room-7|" + general.ID));
            Assert.Throws<CryptographicException>(() => BaseEncrypt.DeEncryptUsingAES(host, "AAAA"));
        }

        [Fact]
        public void OwnerGivesAMemberTheGuestRole()
        {
            TestCircle.Show();
            var member = new Profile(new MasterProfileSettings
            {
                MasterProfileID = Guid.NewGuid().ToString(),
                MasterProfileDisplayName = "Ben Roe",
                MasterProfileImageThumbnailBase64 = Convert.ToBase64String(new byte[] { 4, 5, 6 })
            });

            Assert.True(BaseRoles.SetRoleOnCurrentHostForProfile(member, BaseRoles.RoleType.Guest));
            // CleanRoleDic runs between setting and reading, so the Guest role has to be read back
            // after it.
            BaseRoles.CleanRoleDic();

            Assert.Equal(BaseRoles.RoleType.Guest, BaseRoles.GetRoleOnCurrentHostForProfile(member));
            // The current user stays Owner of the test circle. In another circle where no role was
            // set, the member is expected to count as Member.
            Assert.Equal(BaseRoles.RoleType.Owner, BaseRoles.GetRoleOnCurrentHostForProfile(BaseValues.MyProfile));
            var otherCircle = PrivAppHost.CreateLocal(Guid.NewGuid().ToString(), "Other circle", "", PrivAppConfig.DeviceProfileID);
            Assert.Equal(BaseRoles.RoleType.Member, BaseRoles.GetRoleForProfile(otherCircle, member));
        }

        [Fact]
        public void NotificationSettingsSavedAreReadBackByTheNextDialog()
        {
            TestCircle.Show();
            var dialog = new NotificationSettingsViewModel();
            dialog.OnDialogOpened(new DialogParameters());
            dialog.Computer.TypeNotification = eNums.TypeNotification.KeyWord;
            dialog.Computer.Keyword = "budget";
            BaseValues.SettingsDataStore.LoadDataStore(); // a pop-up reads the settings meanwhile

            // The save comes after that reload, so the edited type and keyword must survive it
            // rather than be replaced by the stored values.
            dialog.SaveCommand.Execute(null);

            // A new dialog reads the settings again in OnDialogOpened, so matching values show
            // that the save reached the store.
            var reopened = new NotificationSettingsViewModel();
            reopened.OnDialogOpened(new DialogParameters());
            Assert.Equal((eNums.TypeNotification.KeyWord, "budget"), (reopened.Computer.TypeNotification, reopened.Computer.Keyword));
        }
    }
}
