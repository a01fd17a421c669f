/*
 * Checks, through the client's static Base helpers and Prism events, how circles and topics are
 * created, joined, selected, renamed and listed, starting each test from the shared circle that
 * TestCircle.Show prepares. Tests that switch the current host set it back to TestCircle.Host at
 * the end. Tests that depend on the profile null the cached myProfile so that MyProfile is built
 * again. A refused join is checked by reading private timer fields through reflection.
 */
using ClientWPF.Base;
using ClientWPF.Models;
using PAClientShared;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Xunit;

namespace ClientWPF.Tests
{
    public class CircleTopicTests
    {
        [Fact]
        public void CircleCreatedThroughTheServiceIsSelectedWithItsProfileAndListed()
        {
            TestCircle.Show();
            // With the cache cleared, MyProfile is expected to be built from the test circle,
            // whose profile is named Ana Lee.
            BaseValues.myProfile = null;
            Assert.Equal("Ana Lee", BaseValues.MyProfile.Name);

            PrivAppHost host = BaseCircle.CreateCircle("Team", "our team");

            Assert.NotNull(host);
            Assert.Same(host, BaseValues.CurrentHost);
            host.MasterProfile().MasterProfileImageThumbnailBase64 = Convert.ToBase64String(new byte[] { 7 });
            // Once the new circle is current, MyProfile is expected to follow that circle's master
            // profile, which reports PaConstants.Client.UNNAMED as its name.
            Assert.Equal(PaConstants.Client.UNNAMED, BaseValues.MyProfile.Name);
            Assert.Contains(BaseValues.CircleDataStore.AllListLicenseCirclesForView, c => c.Host == host && c.Name == "Team");
            // Restores the shared test circle as current for the tests that follow.
            BaseValues.SetCurrentHost(TestCircle.Host);
        }

        [Fact]
        public void JoinWithAnUnknownInvitationIsRefusedAndStopsPolling()
        {
            TestCircle.Show();
            var refused = new TaskCompletionSource<CircleJoiningModel>();
            // Only an error event completes the task, so the other joining events are ignored.
            BaseNotifications.EventAggregator.GetEvent<CirclesJoiningEvent>().Subscribe(m => { if (m.IsError) refused.TrySetResult(m); });

            BaseCircle.AttemptJoinCircle(Guid.NewGuid().ToString(), "123456");

            Assert.True(refused.Task.Wait(20000));
            var timer = typeof(BaseCircle).GetField("m_jobCheckTimer", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            var ticks = (System.Threading.Timer)typeof(PortableTimer).GetField("m_timer", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(timer);
            // Change throws ObjectDisposedException on a disposed System.Threading.Timer, so this
            // shows that the timer behind m_jobCheckTimer was disposed after the refusal.
            Assert.Throws<ObjectDisposedException>(() => ticks.Change(60000, 60000));
        }

        [Fact]
        public void SelectedCircleReachesTheTopicListAndTheCircleLists()
        {
            var host = TestCircle.Show();
            var events = new EventAggregator();
            // A fresh EventAggregator, with BaseReload rebuilt on it, keeps subscribers from other
            // tests out of this one.
            BaseNotifications.EventAggregator = events;
            BaseValues.BaseReload = new BaseReloadView(events);
            CircleModel populated = null;
            List<PrivAppHost> listed = null;
            events.GetEvent<PopulateTopicEvent>().Subscribe(c => populated = c);
            events.GetEvent<UpdateCircleListEvent>().Subscribe(l => listed = l);
            BaseValues.SetListHosts();

            // One call is expected to publish two events: the circle model for the topic list, and
            // a circle list that contains the host.
            BaseNotifications.PublishCreatedOrJoinOrSelectedCircle(host);

            Assert.Same(host, populated.Host);
            Assert.Contains(host, listed);
        }

        [Fact]
        public void CircleRenamedInTheDashboardIsListedUnderItsNewName()
        {
            TestCircle.Show();
            var host = PrivAppHost.CreateLocal(Guid.NewGuid().ToString(), "Old name", "", PrivAppConfig.DeviceProfileID);
            BaseDashboard.SelectedHost = host;

            // The save applies to BaseDashboard.SelectedHost, set above to a fresh local circle.
            // It must reach both the dashboard list and the circle view list.
            BaseDashboard.SaveChangesToCurrentHost("New name", "what we do");

            Assert.Contains(BaseDashboard.ListHosts(), h => h == host);
            Assert.Contains(BaseValues.CircleDataStore.AllListLicenseCirclesForView, c => c.Host == host && c.Name == "New name");
            Assert.Equal("what we do", host.Settings.Description);
        }

        [Fact]
        public void NewTopicIsListedInTheCurrentCircle()
        {
            TestCircle.Show();
            BaseValues.myProfile = null;

            TopicModel topic = new BaseTopic().AddTopic("Plans", "what comes next", false);

            Assert.Equal("Plans", topic.Topic.DisplayName);
            // With false as the last argument, the new topic is expected in the current circle's
            // joined list with NameImage lock.
            Assert.Contains(BaseValues.TopicDataStore.AllJoinedTopicsListFromCurrentCircle, t => t.Topic.TopicID == topic.Topic.TopicID && t.Topic.NameImage == "lock");
            var device = PrivAppHost.CreateLocal(Guid.NewGuid().ToString(), "Joined circle", "", PrivAppConfig.DeviceProfileID);
            device.Settings.MasterProfileID = Guid.NewGuid().ToString(); // this device joined under an earlier profile
            // This circle's MasterProfileID differs from the device's profile, and AddTopic must
            // still work here before the test circle is restored.
            BaseValues.CurrentHost = device;
            Assert.Equal("Later", new BaseTopic().AddTopic("Later", "", false).Topic.DisplayName);
            BaseValues.CurrentHost = TestCircle.Host;
        }
    }
}
