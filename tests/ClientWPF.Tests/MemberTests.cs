/*
 * Tests member, invite, profile and device actions of the WPF client against the shared test
 * circle, which the static constructor shows once before any test runs. Listen points
 * BaseValues.CurrentHost at a host and installs a fresh EventAggregator. That aggregator's error
 * and invite-back events feed the static Errors and Invites lists, and Listen clears both, so each
 * test calls it before acting. Until polls a condition every 100 ms for up to 300 tries, about 30
 * seconds, and returns without failing. The assertions that follow decide the outcome.
 */
using ClientWPF.Base;
using ClientWPF.Models;
using PAClientShared;
using Newtonsoft.Json.Linq;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace ClientWPF.Tests
{
    public class MemberTests
    {
        /// <summary>
        /// These lists are shared by all tests of the class and reset only by Listen; xUnit runs
        /// the tests of one class one after another, so their contents do not mix.
        /// </summary>
        static readonly List<string> Errors = new List<string>();
        static readonly List<InviteModel> Invites = new List<InviteModel>();

        static MemberTests()
        {
            TestCircle.Show();
        }

        static PrivAppHost Listen(PrivAppHost host)
        {
            BaseValues.CurrentHost = host;
            // A new aggregator drops the subscriptions made by earlier tests, so each event is
            // added to the lists only once.
            BaseNotifications.EventAggregator = new EventAggregator();
            BaseNotifications.EventAggregator.GetEvent<ErrorShowMessageEvent>().Subscribe(Errors.Add);
            BaseNotifications.EventAggregator.GetEvent<CircleGotInviteBackEvent>().Subscribe(Invites.Add);
            Errors.Clear();
            Invites.Clear();
            return host;
        }

        static async Task Until(Func<bool> done)
        {
            for (int i = 0; i < 300 && !done(); i++)
            {
                await Task.Delay(100);
            }
        }

        [Fact]
        public async Task InviteThatFailsIsNotShownAsSent()
        {
            // The test circle exists only on this device, so the service does not register its invites.
            var host = Listen(TestCircle.Host);

            BaseCircle.SendInvite(host, "Bob", "", "");
            // SendInvite is not awaited; its failure arrives as an error event, so the test waits
            // until one has been recorded.
            await Until(() => Errors.Count > 0);

            Assert.Equal(new[] { "Invitation could not be sent, please try again" }, Errors);
            Assert.Empty(Invites);
        }

        [Fact]
        public void MemberIsRemovedFromTopic()
        {
            var host = Listen(TestCircle.Host);
            string ben = Guid.NewGuid().ToString();
            // The topic's member list holds a fresh ID, the same one the MemberModel below
            // carries, so the removal has a member to find.
            var topic = (TopicPublicSettings)host.TopicCreate2("Plans", "", host.MasterProfile().MasterProfileID, true, 1, new List<string> { ben }).ObjectData1;
            var member = new MemberModel { Profile = new Profile { ProfileId = ben, Name = "Ben Roe" } };

            // The Topic carries only its TopicID, so the removal has to find the topic by ID in
            // the current host.
            Assert.True(BaseMember.RemoveMemberFromTopic(member, new TopicModel(new Topic { TopicID = topic.ID })));

            Assert.DoesNotContain(ben, host.GetMergedTopicByID(topic.ID).PublicSettings.MembersMasterProfileIDs);
        }

        [Fact]
        public void MentionListKeepsMemberNamesAsWritten()
        {
            // The name holds a backslash, which JSON requires to be escaped inside a string, so
            // parsing the output back checks that escape.
            var member = new Profile { ProfileId = Guid.NewGuid().ToString(), Name = "Lee \\ Sales", ThumbnailString = Convert.ToBase64String(new byte[] { 7 }) };

            // The output ends with a comma after the last entry, so the comma is trimmed and
            // brackets are added to parse the entries as one JSON array.
            var mentions = JArray.Parse("[" + BaseMember.GetMembersMentions(new List<Profile> { member }).TrimEnd(',') + "]");

            Assert.Equal("Lee \\ Sales", (string)mentions[0]["profileName"]);
        }

        [Fact]
        public void SavedProfileIsReadBack()
        {
            // A new local circle is used, so the saved changes land on its master profile and not
            // on the shared test circle's.
            var host = Listen(PrivAppHost.CreateLocal(Guid.NewGuid().ToString(), "Own circle", "", PrivAppConfig.DeviceProfileID));
            host.MasterProfile().MasterProfileImageThumbnailBase64 = Convert.ToBase64String(new byte[] { 7, 8 });
            var profile = new Profile(BaseProfile.LoadProfile(host.MasterProfile())) { Name = "Cy Dee", Email = "cy@example.org", Phone = "555 0100" };

            BaseProfile.SaveProfile(profile);

            var mp = host.MasterProfile();
            Assert.Equal(("Cy Dee", "cy@example.org", "555 0100"), (mp.MasterProfileDisplayName, mp.MasterProfileEmail, mp.MasterProfilePhone));
            // The save must also update BaseValues.MyProfile, not only the master profile.
            Assert.Equal(("Cy Dee", "cy@example.org"), (BaseValues.MyProfile.Name, BaseValues.MyProfile.Email));
            // The name is saved again after the checks, leaving the current profile with a fixed
            // name for tests that run later.
            BaseProfile.SaveProfile(new Profile(BaseProfile.LoadProfile(host.MasterProfile())) { Name = "Ana Lee" });
        }

        [Fact]
        public void MyDevicesAreListedAfterTheCircle()
        {
            Listen(TestCircle.Host);

            var devices = BaseValues.DeviceDataStore.Devices;

            // The circle is expected first, then this device listed under its device profile ID.
            Assert.Equal(new[] { (true, "Test circle"), (false, PrivAppConfig.DeviceProfileID) }, devices.Select(d => (d.IsCircle, d.Name)));
        }
    }
}
