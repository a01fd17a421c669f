/*
 * Drives a local PrivAppHost through its main features and reads the results back through the
 * host's own query methods. Each test builds a fresh host on its own temporary base folder and
 * creates topics on it. It then sends comments, Q&A posts, checklist changes, membership requests
 * and thread messages. The Collection attribute puts this class in the same xUnit collection as
 * the other suite that writes the static PrivAppConfig.BaseFolder, so those tests run one after
 * another. One test installs RecordingPushPop as the host's transport, so it can capture what the
 * host pushes and feed envelopes back through the callback the host registered.
 */
using MessagesPCL;
using Newtonsoft.Json;
using PAClientShared;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace Core.Tests
{
    [Collection("PrivAppConfig")]
    public class CoreHostTests
    {
        /// <summary>
        /// The single user and device ID for every test: it is passed to CreateLocal, used as the
        /// default topic creator and member, and compared against followers and message authors.
        /// </summary>
        const string Me = "dev-1";

        static PrivAppHost NewHost()
        {
            // BaseFolder is a static shared by every test, so it is set immediately before
            // CreateLocal; a GUID-named folder per call keeps one test's stored data out of the
            // next.
            PrivAppConfig.BaseFolder = Path.Combine(Path.GetTempPath(), "core-host-" + Guid.NewGuid().ToString("N"));
            return PrivAppHost.CreateLocal(Guid.NewGuid().ToString(), "Circle", "", Me);
        }

        static string NewTopic(PrivAppHost host, string name, string creator = Me)
        {
            // ObjectData1 of the creation result is cast to TopicPublicSettings, so a result
            // carrying anything else throws here and fails the test during setup.
            return ((TopicPublicSettings)host.TopicCreate2(name, "about " + name, creator, true).ObjectData1).ID;
        }

        static dtoResult Membership(PrivAppHost host, MemberManageAction action, string topicID)
        {
            // A one-entry membership request, always for Me; the returned dtoResult.Result is what
            // the tests assert on, including false for a topic that does not exist.
            return host.TopicMembershipManage(new List<MemberManageTopic>() { new MemberManageTopic() { Action = action, MemberMpfId = Me, TopicId = topicID } });
        }

        [Fact]
        public void FileCommentsAreCountedAndChatMessagesAreNot()
        {
            var host = NewHost();
            string topic = NewTopic(host, "docs");
            var fr = new FileRecord() { FmapID = "fmap-1", TopicID = topic };
            // The subtype comes from ChatHostType.FileComment and the message is tied to
            // fr.FmapID, which is what makes it count as a comment on that file.
            var c = UserInterfaceShared.SendMarkupTextMessage(MessageTypes.QandA_Answer, UserInterfaceShared.GetMsgSubType(ChatHostType.FileComment), host, "<p>nice</p>", topic, "", fr.FmapID, "");
            // The edit goes in as another message for the same MsgID; the expected total of 1
            // shows an edit does not add a second comment.
            new ClientSideMessageCache(host).SaveEditedMessage(host, topic, ChatHostType.FileComment, fr.FmapID, "<p>nicer</p>", c.MsgID);
            // Same fmap ID but a Chat subtype; the test expects this message to be left out of the
            // count.
            UserInterfaceShared.SendMarkupTextMessage(MessageTypes.QandA_Answer, UserInterfaceShared.GetMsgSubType(ChatHostType.Chat), host, "<p>hi</p>", topic, "", fr.FmapID, "");
            // Only the second out value, the total, is checked; the others are discarded.
            host.GetCommentCount(fr, out _, out int total, out _, out _, out _, null);
            Assert.Equal(1, total);
        }

        [Fact]
        public void QuestionGraphRebuiltFromTopicHistoryHasTheSameState()
        {
            var host = NewHost();
            string topic = NewTopic(host, "qa");
            var q = new QandAQuestion(host, topic, "Title", "What?", "kw");
            var a = q.AddAnswer("This.");
            // The question's creator adds the comment, so the returned comment is expected to
            // report IsOwner.
            Assert.True(q.AddComment("Good question").IsOwner);
            a.AddComment("Good answer");
            Assert.True(q.VoteUp());
            // Both votes return true, yet the rebuilt tally is later expected to be 0 with
            // NoVotes, so a down vote after an up vote by the same user cancels it rather than
            // leaving a net -1.
            Assert.True(q.VoteDown());
            Assert.True(a.VoteUp());
            q.SelectAnswer(a.AnswerID);
            // Unselecting an ID that is not the chosen answer must change nothing, both in memory
            // and in the graph rebuilt from history.
            q.UnselectAnswer("another answer");
            Assert.Equal((a.AnswerID, a.AnswerID), (q.Answer?.AnswerID, QandAQuestion.GetQandaObjectGraph(host, topic, q.QuestionID).Answer?.AnswerID));
            q.UnselectAnswer(a.AnswerID);
            Assert.True(q.AddFollower());

            // GetQandaObjectGraph builds a separate object from the topic's stored messages, so
            // each assert below checks that replaying history reproduces the in-memory state.
            var r = QandAQuestion.GetQandaObjectGraph(host, topic, q.QuestionID);
            Assert.Equal(("Title", "kw", "What?"), (r.Title, r.Keywords, r.Description));
            Assert.Equal("This.", r.Answers.Single().MarkupText);
            Assert.Equal("Good question", r.Comments.Single().MarkupText);
            Assert.Equal("Good answer", r.Answers[0].Comments.Single().MarkupText);
            Assert.Equal((0, VoteStatus.NoVotes), (r.VoteTally, r.CurrentUserVoteStatus));
            Assert.Equal((1, VoteStatus.VotedUp), (r.Answers[0].Vote, r.Answers[0].CurrentUserVoteStatus));
            // Compared after UnselectAnswer, so the rebuilt graph must agree with whatever q holds
            // once the selection is cleared.
            Assert.Equal((q.AnswerID, q.Answer), (r.AnswerID, r.Answer));
            Assert.Equal(new[] { Me }, r.Followers);
            Assert.True(r.CurrentUserIsFollowing);
        }

        [Fact]
        public void ChecklistTicksAndMovesAndItemRenamesShowAndNothingUnsentIsMade()
        {
            var host = NewHost();
            string topic = NewTopic(host, "pm");
            var item = new ProjectMgtItem(host, topic, "list-1", "Item");
            item.AddCheckList("Checks");
            var cl = item.CheckLists.Single();
            // Items are added in the order a, b, c, and ids keeps their IDs in that order for the
            // move check.
            new[] { "a", "b", "c" }.ToList().ForEach(cl.AddCheckItem);
            var ids = cl.Items.Select(i => i.CheckItemID).ToList();
            // A local function, so each call re-queries the stored move messages and sees
            // everything sent up to that point.
            List<string> Moves() => host.GetMessagesWithUserIdForObjectContext(topic, new List<MessageTypes> { MessageTypes.ListItemCheckItemMove }, null).Select(m => m.MarkupText).ToList();

            cl.Items[0].Check();
            cl.Items[1].Check();
            cl.Items[0].Uncheck();
            // Item 0 is checked and then unchecked, so only item 1 remains ticked: one of three
            // items gives "1/3".
            Assert.Equal("1/3", cl.Ratio);

            cl.MoveCheckItemOnCheckList(0, 2);
            // The test expects exactly one move message, whose text is the item IDs joined by
            // commas in the order ids[2], ids[1], ids[0].
            Assert.Equal(new[] { string.Join(",", ids[2], ids[1], ids[0]) }, Moves());
            // With three items the valid positions are 0 to 2, so a target of 3 is out of range;
            // the move count stays at one, so no message is stored for it.
            cl.MoveCheckItemOnCheckList(0, 3);
            Assert.Single(Moves());

            item.SetItemName("Renamed");
            // A copy built from item must show the new name, so the rename has reached what the
            // copy constructor reads.
            Assert.Equal("Renamed", new ProjectMgtItem(item).Name);

            // Made in a topic whose key has not arrived here, so nothing is sent.
            string keyless = Guid.NewGuid().ToString();
            Assert.ThrowsAny<Exception>(() => new ProjectMgtItem(host, keyless, "list-1", "Lost"));
            // Adding a check item in the keyless topic must also throw, even though the checklist
            // ID is real.
            Assert.ThrowsAny<Exception>(() => new ProjectMgtCheckItem(host, keyless, cl.CheckListID, "d"));
        }

        [Fact]
        public void TopicCreatedJoinedAndLeft()
        {
            var host = NewHost();
            // Another user creates the topic, so Me starts out as a non-member and isJoined is
            // expected to be false.
            string topic = NewTopic(host, "Design", "someone-else");
            var info = host.GetChannelsList().Single(t => t.TopicForJSInfo.TopicID == topic);
            Assert.Equal(("Design", false), (info.TopicForJSInfo.DisplayName, info.isJoined));

            Assert.True(Membership(host, MemberManageAction.Join, topic).Result);
            Assert.Contains(host.GetTopicsUserIsJoinedTo(), t => t.PublicSettings.ID == topic);

            Assert.True(Membership(host, MemberManageAction.Leave, topic).Result);
            Assert.DoesNotContain(host.GetTopicsUserIsJoinedTo(), t => t.PublicSettings.ID == topic);
            // After the leave, the member list holds only the creator again.
            Assert.Equal(new[] { "someone-else" }, host.GetMergedTopicByID(topic).PublicSettings.MembersMasterProfileIDs);

            // An unknown topic gives Result false rather than an exception.
            Assert.False(Membership(host, MemberManageAction.Join, "no-such-topic").Result);
        }

        [Fact]
        public void ThreadCreatedFollowedAndAnswered()
        {
            var host = NewHost();
            string topic = NewTopic(host, "threads");
            var thread = PVThreads.NewThread(host, topic, "Lunch?");
            Assert.NotNull(thread.Follow());
            thread.AddMessaage("At noon");

            // Single() also checks that exactly one thread was stored for the topic.
            var loaded = PVThreads.GetThreadsOnTopic(host, topic).Single();
            Assert.Equal(("Lunch?", thread.MsgID), (loaded.MarkupText, loaded.MsgID));
            Assert.Equal(new[] { Me }, loaded.Followers);
            Assert.Equal("At noon", loaded.Messages.Single().MarkupText);
        }

        [Fact]
        public void MessagesAndTopicsAreFoundByANewClientSharedOnTheSameBaseFolder()
        {
            var host = NewHost();
            string topic = NewTopic(host, "kept");
            var sent = host.SaveMessageSendEncrypted(MessageTypes.MarkupText, MessageSubTypes.Standard, "hello", topic, "", "", "");

            var clientShared = new ClientShared();
            // The new ClientShared reads the circles from configuration under the BaseFolder that
            // NewHost set, so no state is shared with the first host in memory.
            clientShared.LoadCirclesFromConfiguration(true);
            var again = clientShared.GetPrivappHostByID(host.AppID);
            // NotSame proves the host was loaded again from disk rather than handed back from a
            // cache.
            Assert.NotSame(host, again);
            Assert.Contains(again.GetTopicsUserIsJoinedTo(), t => t.PrivateSettings.Name == "kept");
            var msg = again.GetMessagesWithUserIdForObjectContext(topic, MessageWithUserID.ChatStreamRelatedMessageTypes, null).Single();
            // MsgTime must match exactly, so the stored time survives the save-and-reload without
            // rounding.
            Assert.Equal((sent.MsgID, "hello", sent.MsgTime, Me), (msg.MsgID, msg.MarkupText, msg.MsgTime, msg.UserID));
        }

        /// <summary>
        /// An IMessagePushPop that records every PushObject as a name/object pair and keeps the
        /// callback the host registers, so a test can play envelopes back as if they had arrived.
        /// Deliver stays null until that registration; the sealing test calls it only after
        /// assigning host.MessagePushPop and relies on that assignment having registered the
        /// callback.
        /// </summary>
        class RecordingPushPop : IMessagePushPop
        {
            public List<Tuple<string, object>> Pushed = new List<Tuple<string, object>>();
            public NewMessage Deliver;
            public void Initialize(string appFolder, string userID, string circleID) { }
            public Task PushObject(string objName, object obj) { Pushed.Add(Tuple.Create(objName, obj)); return Task.CompletedTask; }
            public void SetNewCloudRealTimeMessageCallback(NewMessage callback) { Deliver = callback; }
            public Task<Dictionary<string, DateTime>> GetLastAccessTimes(int iTimeout = 15000) { return Task.FromResult(new Dictionary<string, DateTime>()); }
            public void SetPriority(SyncRelated.SyncPriority priority) { }
            public void Shutdown() { }
        }

        [Fact]
        public void AMessageSealedWithItsTopicsKeyIsNotReadWithAnotherTopicsKey()
        {
            var host = NewHost();
            string a = NewTopic(host, "a"), b = NewTopic(host, "b");
            var transport = new RecordingPushPop();
            // The transport is installed before the send, so the send's push is the one captured.
            host.MessagePushPop = transport;
            host.SaveMessageSendEncrypted(MessageTypes.MarkupText, MessageSubTypes.Standard, "the secret", a, "", "", "");
            var sealedMsg = (MessageWithUserID)transport.Pushed.Single().Item2;
            // The pushed envelope, as serialized, must not contain the plaintext anywhere.
            Assert.DoesNotContain("the secret", JsonConvert.SerializeObject(sealedMsg));
            // Base64Data decrypted with topic a's key gives the plaintext back.
            Assert.Contains("the secret", PrivAppEncryption.DecryptWithAES(host, a, sealedMsg.Base64Data));

            var raised = new List<MessageWithUserID>();
            host.MessageChanged += (s, e) => raised.Add(e.Msg);
            // Only the envelope's channel changes; the payload is still sealed with a's key, so
            // delivering it as a b message must raise no event and store nothing.
            sealedMsg.ChannelID = b;
            transport.Deliver(MessageWithUserID.MessageName, JsonConvert.SerializeObject(sealedMsg));
            Assert.Empty(raised);
            Assert.Empty(host.GetMessagesWithUserIdForObjectContext(b, MessageWithUserID.ChatStreamRelatedMessageTypes, null));

            var fromPeer = new MessageWithUserID() { UserID = "dev-2", AppID = host.AppID, ChannelID = b, MsgType = (int)MessageTypes.MarkupText, MarkupText = "for b" };
            // The payload is now a peer message encrypted with b's key, so the same envelope is
            // accepted.
            sealedMsg.Base64Data = PrivAppEncryption.EncryptAESStringToBase64(host, b, JsonConvert.SerializeObject(fromPeer));
            transport.Deliver(MessageWithUserID.MessageName, JsonConvert.SerializeObject(sealedMsg));
            Assert.Equal("for b", raised.Single().MarkupText);
            // The stored ID is the inner fromPeer.MsgID, so the host keeps the decrypted payload
            // and not the outer envelope's fields.
            Assert.Equal(fromPeer.MsgID, host.GetMessagesWithUserIdForObjectContext(b, MessageWithUserID.ChatStreamRelatedMessageTypes, null).Single().MsgID);
        }
    }
}
