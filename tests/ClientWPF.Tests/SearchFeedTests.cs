/*
 * Tests search, licence checking and conference deep links, each observed through events the
 * client raises on BaseNotifications.EventAggregator. Listen installs a fresh aggregator so only
 * the current test's handlers fire. General takes the ID of the first topic the host's user has
 * joined. Results that arrive later are caught with a TaskCompletionSource and waited on with a
 * time limit.
 */
using ClientWPF.Base;
using ClientWPF.Models;
using MessagesPCL;
using PAClientShared;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace ClientWPF.Tests
{
    public class SearchFeedTests
    {
        static EventAggregator Listen()
        {
            var aggregator = new EventAggregator();
            BaseNotifications.EventAggregator = aggregator;
            return aggregator;
        }

        static string General(PrivAppHost host)
        {
            return host.GetTopicsUserIsJoinedTo().First().PublicSettings.ID;
        }

        [Fact]
        public void APostedMessageIsFoundWhenTheSearchFinishes()
        {
            var host = TestCircle.Show();
            // A word built from a GUID matches only the message this test posts.
            string word = "w" + Guid.NewGuid().ToString("N");
            var found = new TaskCompletionSource<List<SearchObject>>();
            Listen().GetEvent<SearchDidFinishWithResultsEvent>().Subscribe(() =>
            {
                // The finish event can fire for other searches, so the result is taken only once
                // the last list holds this word; TrySetResult ignores later firings.
                if (BaseSearch.LastSearchObjectsList.Any(o => o.ObjectName.Contains(word))) found.TrySetResult(BaseSearch.LastSearchObjectsList);
            });
            BaseChat.SendLoungeMessageWithText("<p>the " + word + " plan</p>", General(host));

            // The direct call is expected to return nothing at once; results are expected only
            // through the finish event, waited on below.
            Assert.Empty(BaseSearch.SearchObjectsUsingLucene(word));

            // Wait blocks for up to 20 seconds and returns false if no finished search held the
            // word.
            Assert.True(found.Task.Wait(20000));
            SearchObject result = Assert.Single(found.Task.Result);
            Assert.Equal(("the " + word + " plan", "Test circle", "General", host.MasterProfile().MasterProfileDisplayName), (result.ObjectName, result.CircleName, result.TopicName, result.Username));
        }

        [Fact]
        public void ALicenceCodeIsRefusedByTheServiceAndNotValidated()
        {
            TestCircle.Show();
            bool validated = false;
            Listen().GetEvent<LicenseValidatedEvent>().Subscribe(() => validated = true);

            // The service is expected to refuse the code with a message, and LicenseValidatedEvent
            // must never fire.
            dtoResult result = BaseLicense.CheckLicense("PRV1", "licence-token");

            Assert.False(result.Result);
            Assert.NotEmpty(result.MessageText);
            Assert.False(validated);
        }

        [Fact]
        public void AConferenceLinkSelectsTheCircleOfItsTopic()
        {
            var host = TestCircle.Show();
            BaseValues.SetListHosts();
            string share = BaseVideo.GetUrlForSharing(host, "https://meet.videoapp.example/room-7", General(host));
            var selected = new TaskCompletionSource<PrivAppHost>();
            Listen().GetEvent<CreatedOrJoinOrSelectedCircleEvent>().Subscribe(h => selected.TrySetResult(h));

            BaseDeepLink.ProcessUrl("circle://conference/" + share.Substring(share.IndexOf("?c=") + 3), null);

            Assert.True(selected.Task.Wait(10000));
            // Assert.Same checks that the event carries the very host instance that made the link,
            // not just an equal one.
            Assert.Same(host, selected.Task.Result);
        }
    }
}
