using ClientWPF.Base;
using ClientWPF.Models;
using MessagesPCL;
using Newtonsoft.Json;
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

        /// <summary>
        /// The circle's real-time channel as far as a host sees it: what it hands on is stored as
        /// another member's message.
        /// </summary>
        class Channel : IMessagePushPop
        {
            public NewMessage Deliver;
            public void Initialize(string appFolder, string userID, string circleID) { }
            public Task PushObject(string objName, object serializableObject) => Task.CompletedTask;
            public void SetNewCloudRealTimeMessageCallback(NewMessage callback) => Deliver = callback;
            public Task<Dictionary<string, DateTime>> GetLastAccessTimes(int iTimeout = 15000) => Task.FromResult(new Dictionary<string, DateTime>());
            public void SetPriority(SyncRelated.SyncPriority priority) { }
            public void Shutdown() { }
        }

        [Fact]
        public void APostedMessageIsFoundWhenTheSearchFinishes()
        {
            var host = TestCircle.Show();
            string word = "w" + Guid.NewGuid().ToString("N");
            var found = new TaskCompletionSource<List<SearchObject>>();
            Listen().GetEvent<SearchDidFinishWithResultsEvent>().Subscribe(() =>
            {
                if (BaseSearch.LastSearchObjectsList.Any(o => o.ObjectName.Contains(word))) found.TrySetResult(BaseSearch.LastSearchObjectsList);
            });
            BaseChat.SendLoungeMessageWithText("<p>the " + word + " plan</p>", General(host));

            Assert.Empty(BaseSearch.SearchObjectsUsingLucene(word));

            Assert.True(found.Task.Wait(20000));
            SearchObject result = Assert.Single(found.Task.Result);
            Assert.Equal(("the " + word + " plan", "Test circle", "General", host.MasterProfile().MasterProfileDisplayName), (result.ObjectName, result.CircleName, result.TopicName, result.Username));
        }

        /// <summary>
        /// BaseFeed.GetFeedObjects names App, which Mono cannot load; its feed is the hub's entries as Feed.
        /// </summary>
        static List<Feed> FeedOf(PrivAppHost host)
        {
            return NotificationHubGlobal.Instance.GetAllEntries(host.AppID, string.Empty, false).Select(Feed.FromPaQueryResultEntry).ToList();
        }

        [Fact]
        public void AMentionFromAnotherMemberIsInTheFeedUntilDismissed()
        {
            var host = TestCircle.Show();
            var channel = new Channel();
            host.MessagePushPop = channel;
            string topicID = General(host);
            var msg = new MessageWithUserID
            {
                UserID = "erin-" + Guid.NewGuid(), AppID = host.AppID, ChannelID = topicID, MsgType = (int)MessageTypes.MarkupText,
                MarkupText = "<span data-id='" + host.Settings.MasterProfileID.Replace("-", "") + "'>@Ana</span> the budget", MsgTime = DateTime.UtcNow
            };
            channel.Deliver(MessageWithUserID.MessageName, JsonConvert.SerializeObject(new MessageWithUserID
            {
                UserID = msg.UserID, AppID = host.AppID, ChannelID = topicID, MsgID = msg.MsgID, Encrypted = true,
                Base64Data = PrivAppEncryption.EncryptAESStringToBase64(host, topicID, JsonConvert.SerializeObject(msg))
            }));
            host.MessagePushPop = null;

            Feed mention = Assert.Single(FeedOf(host), f => f.QueryResultEntry.paqre_SourceMsgID == msg.MsgID);
            Assert.Equal("@Ana the budget", mention.Message);
            BaseFeed.SetLastMentionFeedReadDate(host, mention.Date);
            BaseFeed.SetFeedObjectAsDismissed(mention);

            Assert.DoesNotContain(FeedOf(host), f => f.QueryResultEntry.paqre_SourceMsgID == msg.MsgID);
            Assert.Equal(mention.Date, BaseFeed.GetLastMentionFeedReadDate(host));
        }

        [Fact]
        public void ALicenceCodeIsRefusedByTheServiceAndNotValidated()
        {
            TestCircle.Show();
            bool validated = false;
            Listen().GetEvent<LicenseValidatedEvent>().Subscribe(() => validated = true);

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
            Assert.Same(host, selected.Task.Result);
        }
    }
}
