/*
 * Runs the full join flow between two simulated devices against a running service, from circle
 * creation and invite to synced topics, chats, removals and failed uploads. The static constructor
 * loads ClientSettings.json once. Member gives each device its own temporary base folder and
 * device profile ID, and must run before that device's ClientShared or circle is made, because
 * PrivAppConfig is process-wide. NewCircle creates a circle and sends an invite; JoinAsBob
 * validates the invite's auth code, polls the answer, then waits for the first sync. Until polls
 * every 100 ms for up to 600 tries and returns the final check, so callers assert on its result.
 */
using MessagesPCL;
using Newtonsoft.Json;
using PAClientShared;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace Core.Tests
{
    /// <summary>
    /// Two members on two base folders against the running stand-ins (stubs/start.sh): the creator
    /// on ClientShared.Instance, the joiner on a ClientShared of its own.
    /// </summary>
    [Collection("PrivAppConfig")]
    public class CircleJoinTests
    {
        static CircleJoinTests()
        {
            // The settings are read from the file next to the test assembly and are shared by
            // every test in the collection.
            PrivAppConfig.Settings = JsonConvert.DeserializeObject<ClientSettings>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "ClientSettings.json")));
        }

        static void Member(string name)
        {
            // Each call switches the process-wide folder and device ID, so whatever is made
            // afterwards belongs to the new member; the tests go on using hosts made before the
            // switch.
            PrivAppConfig.BaseFolder = Path.Combine(Path.GetTempPath(), "core-join-" + Guid.NewGuid().ToString("N"));
            PrivAppConfig.DeviceProfileID = name + "-" + Guid.NewGuid().ToString("N");
        }

        internal static async Task<bool> Until(Func<bool> done)
        {
            // 600 tries of 100 ms gives about 60 seconds.
            for (int i = 0; i < 600 && !done(); i++)
            {
                await Task.Delay(100);
            }
            // The condition is checked once more after the loop, so the caller gets false only if
            // it is still unmet after the last wait.
            return done();
        }

        static PrivAppHost NewCircle(out dtoInvite invite)
        {
            Member("alice");
            // The new host comes back through out, and the result's Result must be true.
            Assert.True(PrivAppHost.CreateNewCircle("Team", "our team", PrivAppConfig.DeviceProfileID, "PRV1", "", out PrivAppHost alice).Result);
            // InviteID and AuthCode are not set here; the join reads both from this same object
            // after SendInvite has run.
            invite = new dtoInvite() { CircleID = alice.AppID, CircleName = alice.Settings.DisplayName, InviteeName = "Bob" };
            Assert.True(alice.SendInvite(invite).Result);
            return alice;
        }

        /// <summary>
        /// The join as BaseCircle drives it: the request, then the answer polled until it comes.
        /// </summary>
        static async Task<(RAVStatusType, dtoResult, InviteRequestJob)> Join(ClientShared device, string inviteID, string authCode)
        {
            var job = new InviteRequestJob();
            // The background invite check is deferred before validation, so the loop below is what
            // polls the answer.
            device.DeferBackgroundCheckInviteJobForOneMinute();
            Assert.True(device.ValidateInvitationAuthCode(inviteID, authCode, false, job).Result);
            var result = new dtoResult();
            var status = RAVStatusType.PENDING;
            // Polls every 200 ms for up to 300 tries, about 60 seconds, and stops at the first
            // status other than PENDING.
            for (int i = 0; i < 300 && status == RAVStatusType.PENDING; i++)
            {
                await Task.Delay(200);
                // Each round also asserts that the job is still registered as a waiting invite.
                Assert.True(device.m_clientBackgroundTasks.m_pendingInviteProcessor.IsValidWaitingInviteJob(inviteID));
                status = ClientShared.CheckJoinResponseNoWait(job, result);
            }
            return (status, result, job);
        }

        static async Task<PrivAppHost> JoinAsBob(dtoInvite invite, ClientShared device = null, string name = "bob")
        {
            Member(name);
            // A device is created here when the caller passes none; in both cases its circles are
            // loaded from configuration before the join.
            device = device ?? new ClientShared();
            device.LoadCirclesFromConfiguration(true);
            var (status, _, job) = await Join(device, invite.InviteID, invite.AuthCode);
            Assert.Equal(RAVStatusType.SUCCESS, status);
            var bob = device.GetPrivappHostByID(job.NewAppId);
            // Returns only after the joined host has finished its first sync, so callers can read
            // topics and messages right away.
            Assert.True(await Until(() => bob.GetHasCompletedPvmSyncEver()));
            return bob;
        }

        static List<string> Texts(PrivAppHost host, string topicID)
        {
            // Only MarkupText messages are read, and they are compared as plain strings.
            return host.GetMessagesWithUserIdForObjectContext(topicID, new[] { MessageTypes.MarkupText }, null).Select(m => m.MarkupText).ToList();
        }

        static MessageWithUserID Say(PrivAppHost host, string topicID, string text)
        {
            // The tests treat a null return as a message that was not sent, as for a topic the
            // host holds no key for.
            return host.SaveMessageSendEncrypted(MessageTypes.MarkupText, MessageSubTypes.TEXT, text, topicID, "", "", "");
        }

        /// <summary>
        /// A chat made as BaseChat.AddChatRoom makes it: the topic first, then its members set.
        /// </summary>
        static string Chat(PrivAppHost alice, string name, params string[] memberIDs)
        {
            string aliceID = alice.Settings.MasterProfileID;
            string id = ((TopicPublicSettings)alice.TopicCreate2(name, "", aliceID, false, 1, null, "ChatRoom").ObjectData1).ID;
            // The creator's own ID is always added to the member list; the update runs on the
            // thread pool and is waited on, so the settings are saved before the ID is returned.
            Task.Run(() => alice.SoMgr.SCU_ChannelAddUpdatePublicSettings(new TopicPublicSettings() { ID = id, CreatorID = aliceID, MembersMasterProfileIDs = memberIDs.Append(aliceID).ToList() })).Wait();
            return id;
        }

        [Fact]
        public async Task AnInviteJoinedWithTheRightAuthCodeSharesTopicsMembersAndMessages()
        {
            var alice = NewCircle(out dtoInvite invite);
            // The invite stays pending on the creator's side until it is used, and must be gone
            // after the join.
            Assert.Equal(invite.InviteID, alice.GetPendingInvites().Single().InviteID);
            string general = alice.GetTopicsUserIsJoinedTo().Single().PublicSettings.ID;
            alice.SaveMessageSendEncrypted(MessageTypes.MarkupText, MessageSubTypes.TEXT, "before you came", general, "", "", "");
            // A second topic, created with the flag set to false, for which the joiner must
            // receive no key.
            string aliceOnly = ((TopicPublicSettings)alice.TopicCreate2("Alice only", "", alice.Settings.MasterProfileID, false).ObjectData1).ID;

            var bob = await JoinAsBob(invite);
            Assert.Equal("Team", bob.Settings.DisplayName);
            // The joiner lists only General, with both members counted.
            Assert.Equal(("General", 2), bob.GetChannelsList().Select(t => (t.TopicForJSInfo.DisplayName, t.TopicForJSInfo.MemberCount)).Single());
            // The ?. lets the check pass whether the topic is missing or present without a key.
            Assert.Null(bob.GetMergedTopicByID(aliceOnly)?.PrivateSettings.AESKey);
            Assert.Null(Say(bob, aliceOnly, "let me in"));
            string aliceID = alice.Settings.MasterProfileID, bobID = bob.Settings.MasterProfileID;
            Assert.Equal(new[] { aliceID, bobID }.OrderBy(x => x), bob.GetActiveCircleMembersMasterProfileIDs().OrderBy(x => x));
            Assert.NotNull(bob.PeerCache.GetMasterProfileByID(aliceID));
            Assert.Contains("before you came", Texts(bob, general));
            Assert.Empty(alice.GetPendingInvites());

            bob.SaveMessageSendEncrypted(MessageTypes.MarkupText, MessageSubTypes.TEXT, "hello from bob", general, "", "", "");
            alice.SaveMessageSendEncrypted(MessageTypes.MarkupText, MessageSubTypes.TEXT, "hello from alice", general, "", "", "");
            Assert.True(await Until(() => Texts(alice, general).Contains("hello from bob")));
            Assert.True(await Until(() => Texts(bob, general).Contains("hello from alice")));
            // In time, the creator's peer cache must map the joiner's device ID to its master
            // profile.
            Assert.True(await Until(() => alice.PeerCache.GetMasterProfileForDeviceID(bob.Settings.DeviceProfileID) != null));
        }

        [Fact]
        public async Task TopicsMadeAfterAJoinReachTheOtherMembersWithTheirNamesAndMessages()
        {
            var alice = NewCircle(out dtoInvite invite);
            var bob = await JoinAsBob(invite);
            string aliceID = alice.Settings.MasterProfileID, bobID = bob.Settings.MasterProfileID;
            string chat = Chat(alice, "Alice & Bob", bobID);
            alice.SaveMessageSendEncrypted(MessageTypes.MarkupText, MessageSubTypes.TEXT, "just us", chat, "", "", "");
            Assert.True(await Until(() => bob.GetChannelsList().Any(t => t.TopicForJSInfo.TopicID == chat && t.TopicForJSInfo.DisplayName == "Alice & Bob")));
            Assert.True(await Until(() => Texts(bob, chat).Contains("just us")));
            // Two members: the one passed in and the creator, whom Chat always adds.
            Assert.Equal(2, alice.GetMergedTopicByID(chat).PublicSettings.MembersMasterProfileIDs.Count);

            string plans = ((TopicPublicSettings)alice.TopicCreate2("Plans", "what next", aliceID, true).ObjectData1).ID;
            alice.SaveMessageSendEncrypted(MessageTypes.MarkupText, MessageSubTypes.TEXT, "first plan", plans, "", "", "");
            // A topic created with the flag true reaches the joiner listed but not joined.
            Assert.True(await Until(() => bob.GetChannelsList().Any(t => t.TopicForJSInfo.TopicID == plans && t.TopicForJSInfo.DisplayName == "Plans" && !t.isJoined)));
            // Bob joins while Alice adds Dave: both changes stand on both devices.
            var joins = new[] { (bob, bobID), (alice, "dave") }.Select(j => Task.Run(() => j.Item1.TopicMembershipManage(new List<MemberManageTopic>() { new MemberManageTopic() { Action = MemberManageAction.Join, MemberMpfId = j.Item2, TopicId = plans } }).Result));
            // Both membership changes run at once; each must return true.
            Assert.All(await Task.WhenAll(joins), Assert.True);
            var members = new[] { aliceID, bobID, "dave" }.OrderBy(x => x);
            // The lists are sorted before comparing, since the order in which the two changes land
            // is not fixed.
            Assert.True(await Until(() => new[] { alice, bob }.All(h => h.GetMergedTopicByID(plans).PublicSettings.MembersMasterProfileIDs.OrderBy(x => x).SequenceEqual(members))));
            Assert.True(await Until(() => Texts(bob, plans).Contains("first plan")));
        }

        [Fact]
        public async Task AWrongAuthCodeFails()
        {
            NewCircle(out dtoInvite invite);
            Member("mallory");
            var device = new ClientShared();
            device.LoadCirclesFromConfiguration(true);
            // Appending a digit makes the auth code wrong while keeping its form.
            var (status, result, job) = await Join(device, invite.InviteID, invite.AuthCode + "9");
            Assert.Equal(RAVStatusType.FAILURE, status);
            Assert.Contains("authorization code", result.MessageText);
            // A failed join gives no new circle ID, and the device holds no circle.
            Assert.Null(job.NewAppId);
            Assert.Empty(device.GetPrivAppHosts());
        }

        [Fact]
        public async Task AMemberTakenOffAChatLeavesItAndIsNotHeardThere()
        {
            var alice = NewCircle(out dtoInvite invite);
            var bob = await JoinAsBob(invite);
            string bobID = bob.Settings.MasterProfileID, general = alice.GetTopicsUserIsJoinedTo().Single().PublicSettings.ID;
            string chat = Chat(alice, "Alice & Bob", bobID);
            // The joiner's chat key shows that the chat reached it before the removal.
            Assert.True(await Until(() => bob.GetMergedTopicByID(chat)?.PrivateSettings.AESKey != null));
            Assert.True(alice.TopicMembershipManage(new List<MemberManageTopic>() { new MemberManageTopic() { Action = MemberManageAction.RemoveMember, MemberMpfId = bobID, TopicId = chat } }).Result);
            // Said after the removal; the creator must never receive it.
            Say(bob, chat, "still here");
            // The removal shows on the joiner as the chat key being cleared and the chat leaving
            // its channel list.
            Assert.True(await Until(() => bob.GetMergedTopicByID(chat).PrivateSettings.AESKey == null));
            Assert.DoesNotContain(chat, bob.GetChannelsList().Select(t => t.TopicForJSInfo.TopicID));
            Say(alice, chat, "without bob");
            Say(alice, general, "to all");
            // Waiting for the General message first shows that sync still runs, so the absence
            // checks on the chat mean something.
            Assert.True(await Until(() => Texts(bob, general).Contains("to all")));
            Assert.DoesNotContain("without bob", Texts(bob, chat));
            Assert.DoesNotContain("still here", Texts(alice, chat));
        }

        [Fact]
        public async Task ARemovedMemberDropsTheCircleAndIsNoLongerHeard()
        {
            var alice = NewCircle(out dtoInvite invite);
            string general = alice.GetTopicsUserIsJoinedTo().Single().PublicSettings.ID;
            var bobDevice = new ClientShared();
            var bob = await JoinAsBob(invite, bobDevice);
            string aliceID = alice.Settings.MasterProfileID;
            // Waits until the creator's peer cache knows the joiner's device before the chat is
            // made.
            Assert.True(await Until(() => alice.PeerCache.GetMasterProfileForDeviceID(bob.Settings.DeviceProfileID) != null));
            string chat = Chat(alice, "Alice & Bob", bob.Settings.MasterProfileID);
            Assert.True(await Until(() => bob.GetMergedTopicByID(chat)?.PrivateSettings.AESKey != null));
            Say(bob, general, "while a member");
            Say(bob, chat, "while in the chat");
            Assert.True(await Until(() => Texts(alice, general).Contains("while a member") && Texts(alice, chat).Contains("while in the chat")));
            // The chat is cut back to the creator alone before the circle removal, so the next
            // message is said after leaving the chat but while still in the circle.
            EditChatMembers(alice, chat, aliceID);
            Say(bob, chat, "off the chat");
            // After RemoveMember the creator must be the only active member.
            Assert.True(await alice.RemoveMember(bob.Settings.MasterProfileID));
            Assert.Equal(new[] { alice.Settings.MasterProfileID }, alice.GetActiveCircleMembersMasterProfileIDs());
            Say(bob, general, "still here");
            // The dropped device removes the circle itself; the wait ends once it holds none.
            Assert.True(await Until(() => bobDevice.GetPrivAppHosts().Count == 0));
            // The old host object still exists, but sending through it returns null.
            Assert.Null(Say(bob, general, "after the drop"));
            // Reloading from configuration must not bring the circle back.
            bobDevice.LoadCirclesFromConfiguration(true);
            Assert.Empty(bobDevice.GetPrivAppHosts());
            Say(alice, general, "without bob");
            // A fixed pause gives any late sync time to arrive before the absence checks.
            await Task.Delay(3000);
            Assert.DoesNotContain("without bob", Texts(bob, general));
            Assert.DoesNotContain("still here", Texts(alice, general));

            // A later joiner reads what Bob said while a member, and only that.
            invite = new dtoInvite() { CircleID = alice.AppID, CircleName = alice.Settings.DisplayName, InviteeName = "Carol" };
            Assert.True(alice.SendInvite(invite).Result);
            var carol = await JoinAsBob(invite, null, "carol");
            // The new joiner must read the message said before the removal but not the one said
            // after it.
            Assert.Contains("while a member", Texts(carol, general));
            Assert.DoesNotContain("still here", Texts(carol, general));
            Assert.True(await Until(() => alice.PeerCache.GetMasterProfileForDeviceID(carol.Settings.DeviceProfileID) != null));
            // Adding the new member to the chat must give it the chat's earlier history, yet not
            // the message said after the removed member had left the chat.
            EditChatMembers(alice, chat, aliceID, carol.Settings.MasterProfileID);
            Assert.True(await Until(() => Texts(carol, chat).Contains("while in the chat")));
            Assert.DoesNotContain("off the chat", Texts(carol, chat));
        }

        /// <summary>
        /// The chat's members replaced as BaseChat's edit replaces them: on the topic, then the whole
        /// shared settings passed on.
        /// </summary>
        static void EditChatMembers(PrivAppHost host, string chat, params string[] memberIDs)
        {
            // The topic's current public settings are edited in place and passed on whole, so
            // their other fields stay as they are.
            var edited = host.GetMergedTopicByID(chat).PublicSettings;
            edited.MembersMasterProfileIDs = memberIDs.ToList();
            Task.Run(() => host.SoMgr.SCU_ChannelAddUpdatePublicSettings(edited)).Wait();
        }

        [Fact]
        public async Task ReloadingTheCirclesWhileOneIsDroppedDoesNotHang()
        {
            var alice = NewCircle(out dtoInvite invite);
            var bobDevice = new ClientShared();
            var bob = await JoinAsBob(invite, bobDevice);
            Assert.True(await alice.RemoveMember(bob.Settings.MasterProfileID));
            // As saving a circle's settings reloads them, again and again while Bob's device drops the circle.
            var reload = Task.Run(() => { while (bobDevice.GetPrivAppHosts().Count > 0) bobDevice.LoadCirclesFromConfiguration(true); });
            // The loop ends once the device holds no circle; if that takes more than 40 seconds,
            // the test fails.
            Assert.True(reload.Wait(40000));
        }

        /// <summary>
        /// The circle's storage, whose uploads under a lease fail while Fail is set.
        /// </summary>
        class LeasedUploadsFail : IRemoteFileSystem
        {
            /// <summary>
            /// The wrapped storage; every call except UploadFileWithLease is passed straight
            /// through to it.
            /// </summary>
            readonly IRemoteFileSystem m_fs;
            /// <summary>
            /// Volatile, so that a change the test makes on its own thread is seen by uploads
            /// running on other threads.
            /// </summary>
            public volatile bool Fail = true;
            /// <summary>
            /// Incremented with Interlocked, because uploads may run concurrently.
            /// </summary>
            public int Failed;
            public LeasedUploadsFail(IRemoteFileSystem fs) { m_fs = fs; }
            public Task<bool> UploadFile(string source, string remote, CancellationTokenSource c) => m_fs.UploadFile(source, remote, c);
            public Task<dtoResult> DownloadFileWithCancelSupport(string remote, string fmapID, CancellationTokenSource c) => m_fs.DownloadFileWithCancelSupport(remote, fmapID, c);
            public Task<List<FileDetails>> GetFileList(string prefix) => m_fs.GetFileList(prefix);
            public Task<dtoResult> GetLease(string remote) => m_fs.GetLease(remote);
            public Task<dtoResult> ReleaseLease(string remote) => m_fs.ReleaseLease(remote);
            public Task<dtoResult> DownloadFileWithLease(string remote) => m_fs.DownloadFileWithLease(remote);
            public Task<dtoResult> UploadFileWithLease(string source, string remote)
            {
                if (!Fail)
                {
                    return m_fs.UploadFileWithLease(source, remote);
                }
                Interlocked.Increment(ref Failed);
                // While Fail is set, the wrapped storage is never called and a new dtoResult is
                // returned instead.
                return Task.FromResult(new dtoResult());
            }
        }

        [Fact]
        public async Task AJoinerIsToldItJoinedOnlyOnceTheRosterHoldingItIsUploaded()
        {
            var alice = NewCircle(out dtoInvite invite);
            var storage = new LeasedUploadsFail(alice.CloudFS);
            // Swapping CloudFS sends the creator's later leased uploads through the wrapper.
            alice.CloudFS = storage;
            var bobDevice = new ClientShared();
            // Not awaited yet, so the join runs while the uploads fail.
            var joined = JoinAsBob(invite, bobDevice);
            // At least one refused upload shows the roster save was tried; uploads are then let
            // through.
            Assert.True(await Until(() => storage.Failed > 0));
            storage.Fail = false;
            var bob = await joined;
            Assert.Contains(bob.Settings.MasterProfileID, alice.GetActiveCircleMembersMasterProfileIDs());
            await Task.Delay(3000);
            // After a pause the joiner's device must still hold exactly the same host, so the
            // earlier failed upload did not cause the circle to be dropped.
            Assert.Same(bob, bobDevice.GetPrivAppHosts().Single());
        }

        [Fact]
        public void ACircleWhoseLicenceTokenIsRefusedIsNotMade()
        {
            Member("carol");
            dtoResult r = PrivAppHost.CreateNewCircle("Team", "", PrivAppConfig.DeviceProfileID, "PRV1", "licence-token", out PrivAppHost host);
            // The refused licence token gives Result false and no host.
            Assert.False(r.Result);
            Assert.Null(host);
            // No circles folder is left on disk for the refused circle.
            Assert.False(Directory.Exists(ClientShared.CirclesFolder));
        }
    }
}
