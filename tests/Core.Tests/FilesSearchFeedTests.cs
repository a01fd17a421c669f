/*
 * Covers file sync, search and the notification feed, using one PrivAppHost per member. Member
 * gives each host its own base folder and can copy another host's joined topics into it, both
 * public and private settings. That copy is how a second member gets the same topics and keys
 * without going through a join. The file test connects both hosts to
 * AzureFileXferAndTopicSubMobile and polls with CircleJoinTests.Until until the other side has the
 * file. The search test stays on one host. The mention test links two hosts through Loopback. The
 * class shares the "PrivAppConfig" collection, so changes to BaseFolder do not overlap with the
 * other suite.
 */
using AzureCommsCommon;
using AzureCommsStandard;
using MessagesPCL;
using Newtonsoft.Json;
using PAClientShared;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Xunit;

namespace Core.Tests
{
    [Collection("PrivAppConfig")]
    public class FilesSearchFeedTests
    {
        /// <summary>
        /// A member's host on its own base folder; with joinTo, it holds that member's topics and keys.
        /// </summary>
        static PrivAppHost Member(string appID, string me, PrivAppHost joinTo = null)
        {
            // Set before CreateLocal so that each member's host gets its own storage.
            PrivAppConfig.BaseFolder = Path.Combine(Path.GetTempPath(), "core-fsf-" + Guid.NewGuid().ToString("N"));
            var host = PrivAppHost.CreateLocal(appID, "Circle", "", me);
            // With no joinTo the loop runs over an empty list and copies nothing.
            foreach (var t in joinTo?.GetTopicsUserIsJoinedTo() ?? new List<TopicMergedSettings>())
            {
                host.SoMgr.SCU_ChannelAddUpdatePublicSettings(t.PublicSettings);
                host.SoMgr.SCU_ChannelAddUpdatePrivate(t.PrivateSettings);
            }
            return host;
        }

        static string General(PrivAppHost host)
        {
            // The tests call this before creating any topic, so they rely on CreateLocal leaving
            // at least one joined topic; First() throws if there is none.
            return host.GetTopicsUserIsJoinedTo().First().PublicSettings.ID;
        }

        /// <summary>
        /// The host's transport to the running stand-ins (stubs/start.sh).
        /// </summary>
        static async Task Connect(PrivAppHost host)
        {
            var t = new AzureFileXferAndTopicSubMobile();
            // The device profile ID serves as the user ID and, with "-pub" appended, as the fourth
            // argument; the call is awaited before the push/pop setup and before the host uses the
            // object.
            await t.Initialize(host.GetAppFolder(), host.Settings.DeviceProfileID, host.AppID, host.Settings.DeviceProfileID + "-pub", "circle-pub", "PRV1", "", true);
            ((IMessagePushPop)t).Initialize(host.GetAppFolder(), host.Settings.DeviceProfileID, host.AppID);
            host.CloudFS = t;
            // One transport object serves as both the file store and the real-time channel.
            host.MessagePushPop = t;
        }

        [Fact]
        public async Task AFileAddedByOneMemberIsOnDiskAtTheOtherAndSoIsItsNewRevision()
        {
            // The circle is provisioned on the service first, so both members can obtain keys when
            // they connect.
            string circleID = TransportTests.NewCircle();
            var alice = Member(circleID, "alice");
            // Bob's host gets Alice's topics, so a file Alice adds to General is in a topic Bob
            // also holds.
            var bob = Member(circleID, "bob", alice);
            await Connect(alice);
            await Connect(bob);

            string src = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "plan.txt");
            Paths.EnsureFolderExistsForFile(src);
            // The first revision is an empty file, and Bob is expected to end up with an empty
            // file too.
            File.WriteAllText(src, "");
            FileRecord first = await alice.AddFile(src, General(alice));
            Assert.True(first.Uploaded);
            // Polls until Bob has a record for the fmap ID and the file is on disk; the
            // null-conditional keeps the check false while the record has not yet arrived.
            await CircleJoinTests.Until(() => bob.GetGlobalFileRecordFromFMAP(first.FmapID)?.OnDiskAndReady(bob) == true);
            Assert.Equal("", File.ReadAllText(bob.GetGlobalFileRecordFromFMAP(first.FmapID).GetLocalFullPath(bob)));

            File.WriteAllText(src, "second draft, longer");
            // Passing first marks this upload as a new revision of it; Bob's copy is then expected
            // to have revision number 1 and first's fmap ID as its base.
            FileRecord second = await alice.AddFile(src, General(alice), "", first);
            await CircleJoinTests.Until(() => bob.GetGlobalFileRecordFromFMAP(second.FmapID)?.OnDiskAndReady(bob) == true);
            FileRecord atBob = bob.GetGlobalFileRecordFromFMAP(second.FmapID);
            Assert.Equal("second draft, longer", File.ReadAllText(atBob.GetLocalFullPath(bob)));
            Assert.Equal((1, first.FmapID), (atBob.RevisionNumber, atBob.GetBaseRevisionID()));
            // Both transports are shut down so their subscriptions do not outlive the test.
            alice.MessagePushPop.Shutdown();
            bob.MessagePushPop.Shutdown();
        }

        [Fact]
        public void ASearchFindsAPostedMessageInJoinedTopicsOnlyWhenAsked()
        {
            var host = Member(Guid.NewGuid().ToString(), "carol");
            string topic = ((TopicPublicSettings)host.TopicCreate2("Plans", "", "carol", true).ObjectData1).ID;
            // A GUID-based word cannot match anything else in the index, which
            // PaSearchGlobal.Instance shares across tests, so Single() finds only this message.
            string word = "w" + Guid.NewGuid().ToString("N");
            var msg = UserInterfaceShared.SendMarkupTextMessage(MessageTypes.MarkupText, MessageSubTypes.TEXT, host, "the <b>" + word + "</b> report", topic, "", "", "");

            var found = PaSearchGlobal.Instance.LuceneSearch.SearchLucene(word, 10, true);
            // This fills the transient fields such as the profile name; the test expects UNNAMED
            // because no name was ever set for carol.
            PaSearchGlobal.PopulateTransientPropertiesForSearchResults(new dtoResult(), found);
            PaQueryResultEntry e = Assert.Single(found);
            Assert.Equal((msg.MsgID, "Plans", SearchObjectType.ContextChannelMessage), (e.paqre_SourceMsgID, e.paqre_ChannelName, e.paqre_PaObjectType));
            Assert.Equal(PaConstants.Client.UNNAMED, e.paqre_ProfileUserName_transient);

            host.TopicMembershipManage(new List<MemberManageTopic>() { new MemberManageTopic() { Action = MemberManageAction.Leave, MemberMpfId = "carol", TopicId = topic } });
            // After carol leaves, a search with true returns nothing but one with false still
            // finds the message, so true limits results to joined topics.
            Assert.Empty(PaSearchGlobal.Instance.LuceneSearch.SearchLucene(word, 10, true));
            Assert.Single(PaSearchGlobal.Instance.LuceneSearch.SearchLucene(word, 10, false));
        }

        /// <summary>
        /// A real-time channel that hands every pushed object to every member's callback.
        /// </summary>
        public class Loopback : DispatchProxy
        {
            static readonly List<NewMessage> s_members = new List<NewMessage>();

            protected override object Invoke(MethodInfo method, object[] args)
            {
                if (method.Name == nameof(IMessagePushPop.SetNewCloudRealTimeMessageCallback))
                {
                    s_members.Add((NewMessage)args[0]);
                }
                else if (method.Name == nameof(IMessagePushPop.PushObject))
                {
                    s_members.ForEach(cb => cb((string)args[0], JsonConvert.SerializeObject(args[1])));
                }
                // Only GetLastAccessTimes gets a typed result, an empty dictionary; every other
                // call returns a completed Task, which void methods simply ignore.
                return method.Name == nameof(IMessagePushPop.GetLastAccessTimes) ? Task.FromResult(new Dictionary<string, DateTime>()) : Task.CompletedTask;
            }
        }

        [Fact]
        public void AMentionShowsInThatMembersFeedAndIsGoneOnceDismissed()
        {
            string circleID = Guid.NewGuid().ToString();
            var dave = Member(circleID, "dave-" + Guid.NewGuid());
            var erin = Member(circleID, "erin", dave);
            dave.MessagePushPop = DispatchProxy.Create<IMessagePushPop, Loopback>();
            erin.MessagePushPop = DispatchProxy.Create<IMessagePushPop, Loopback>();
            // The mention markup carries dave's master profile ID with its dashes removed in the
            // data-id attribute.
            string mention = dave.Settings.MasterProfileID.Replace("-", "");
            UserInterfaceShared.SendMarkupTextMessage(MessageTypes.MarkupText, MessageSubTypes.TEXT, erin, "no mention here", General(dave), "", "", "");
            var msg = UserInterfaceShared.SendMarkupTextMessage(MessageTypes.MarkupText, MessageSubTypes.TEXT, erin, "<span data-id='" + mention + "'>@dave</span> look", General(dave), "", "", "");

            // The feed is global, so only entries from this circle are kept; Single() then shows
            // that the message without a mention made no entry.
            var feed = NotificationHubGlobal.Instance.GetAllEntries(string.Empty, string.Empty, false).Where(e => e.paqre_AppID == circleID).ToList();
            Assert.Equal(msg.MsgID, Assert.Single(feed).paqre_SourceMsgID);

            NotificationHubGlobal.Instance.UserDismissedNotification(msg.MsgID);
            // Once dismissed, the entry is gone from the default listing, yet a query for "look"
            // with true still returns it.
            Assert.DoesNotContain(NotificationHubGlobal.Instance.GetAllEntries(string.Empty, string.Empty, false), e => e.paqre_SourceMsgID == msg.MsgID);
            Assert.Contains(NotificationHubGlobal.Instance.GetAllEntries(string.Empty, "look", true), e => e.paqre_SourceMsgID == msg.MsgID);
        }
    }
}
