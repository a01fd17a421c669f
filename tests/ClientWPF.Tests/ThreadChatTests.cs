/*
 * Tests threads, posts, the inbox and private chats against the shared test circle. ShowTopic
 * selects the circle's default channel both in BaseValues and in the topic data store before any
 * thread is made. Listed reloads the thread data store and finds a thread by MsgID, returning null
 * once the thread is gone. PrivateChatWith caches a new member profile in the peer cache and gets
 * or creates a private chat with it. Each test then changes a thread, post or chat through the
 * Base helpers and reads it back through the lists the client shows.
 */
using ClientWPF.Base;
using ClientWPF.Models;
using PAClientShared;
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace ClientWPF.Tests
{
    public class ThreadChatTests
    {
        static PrivAppHost ShowTopic()
        {
            var host = TestCircle.Show();
            // The topic flagged as the default channel is picked; First throws if the circle has
            // none.
            var topic = new TopicModel(host.GetChannelsList().First(t => t.TopicForJSInfo.IsDefaultChannel));
            BaseValues.SetCurrentTopic(topic);
            BaseValues.TopicDataStore.SetTopicSelected(topic);
            return host;
        }

        static ThreadModel Listed(PVThread thread)
        {
            // The store is reloaded on every call, so the list reflects edits and removals made
            // since the last load.
            BaseValues.ThreadDataStore.LoadDataStore();
            return BaseValues.ThreadDataStore.ThreadModels.SingleOrDefault(t => t.Thread.MsgID == thread.MsgID);
        }

        static string PrivateChatWith(PrivAppHost host, string name)
        {
            // The profile is saved in the peer cache before the chat is requested, so the member
            // is known when the chat is created and named.
            var member = new MasterProfileSettings { MasterProfileID = Guid.NewGuid().ToString(), MasterProfileDisplayName = name, MasterProfileImageThumbnailBase64 = Convert.ToBase64String(new byte[] { 7 }) };
            host.PeerCache.SaveMasterProfile(member);
            return BaseChat.GetOrCreatePrivateChatIDForMasterProfileID(member.MasterProfileID);
        }

        [Fact]
        public void ThreadCreatedWithTagsIsListedWithThem()
        {
            var host = ShowTopic();
            var baseThread = new BaseThread();
            var thread = baseThread.NewThread(new Thread { MarkupText = "Release plan" });
            baseThread.AddNewMessage("<p>dates?</p>", thread);
            // The tag is passed without '#', yet the listed Tag is expected to contain "#release".
            Assert.True(new BaseTag(thread.AppID, thread.ChannelID, thread.MsgID).AddTag("release"));

            var listed = Listed(thread);

            Assert.Equal("Release plan", listed.Thread.MarkupText);
            Assert.Contains("#release", listed.Tag);
            // The count is 1: it covers the one message added, not the thread's title.
            Assert.Equal(1, listed.AllPostsOfThisThread);
            // A thread whose message names no circle or topic is listed too, with no tags.
            var loose = new PVThread(host, null, new MessagesPCL.MessageWithUserID { MsgID = Guid.NewGuid().ToString(), MarkupText = "Loose" });
            Assert.Equal("", Assert.Single(new ThreadModel().PopulateFromPVThreads(new List<PVThread> { loose })).Tag);
        }

        [Fact]
        public void PostIsAnsweredEditedAndRemoved()
        {
            ShowTopic();
            var baseThread = new BaseThread();
            var thread = baseThread.NewThread(new Thread { MarkupText = "Lunch" });
            // A body with only an empty paragraph is refused: AddNewMessage returns null and
            // stores nothing, which the Single call below relies on.
            Assert.Null(baseThread.AddNewMessage("<p><br></p>", thread));
            baseThread.AddNewMessage("<p>noon</p>", thread);
            var post = baseThread.LoadThreadDetails(thread).Single().ThreadDetail;

            // The loaded post is changed in place and passed to EditMessage; reloading then shows
            // whether the new text was stored.
            post.MarkupText = "<p>one o'clock</p>";
            Assert.True(BaseThread.EditMessage(post));
            Assert.Equal("<p>one o'clock</p>", baseThread.LoadThreadDetails(thread).Single().ThreadDetail.MarkupText);

            Assert.True(BaseThread.RemoveMessage(post));
            Assert.Empty(baseThread.LoadThreadDetails(thread));
        }

        [Fact]
        public void RenamedThreadIsListedUnderItsNewTitleUntilRemoved()
        {
            ShowTopic();
            var thread = new BaseThread().NewThread(new Thread { MarkupText = "Draft" });
            // ThreadFromPVThread gives the model whose MarkupText is edited and passed to
            // EditThreadName.
            var model = ThreadModel.ThreadFromPVThread(thread);

            model.MarkupText = "Final";
            Assert.True(BaseThread.EditThreadName(model));
            Assert.Equal("Final", Listed(thread).Thread.MarkupText);

            // RemoveThread gets a freshly listed model; afterwards SingleOrDefault finds no match,
            // so Listed returns null.
            Assert.True(BaseThread.RemoveThread(Listed(thread)));
            Assert.Null(Listed(thread));
        }

        [Fact]
        public void ThreadMarkedReadLeavesTheInbox()
        {
            var host = ShowTopic();
            var baseThread = new BaseThread();
            var thread = baseThread.NewThread(new Thread { MarkupText = "News" });
            baseThread.AddNewMessage("<p>shipped</p>", thread);
            // ForceReload is set before the first read, so the list built next includes the thread
            // just made.
            BaseInbox.ForceReload = true;
            var unread = BaseInbox.GetThreadModels(host).Single(t => t.Thread.MsgID == thread.MsgID);

            // Marking the thread read must drop it from the inbox, as the next GetThreadModels
            // call shows.
            Assert.True(BaseThread.ReadAllSelectedThreads(new List<ThreadModel> { unread }));

            Assert.DoesNotContain(BaseInbox.GetThreadModels(host), t => t.Thread.MsgID == thread.MsgID);
        }

        [Fact]
        public void LoadedThreadListAndInboxGiveTheirCountsToTheTabs()
        {
            var host = ShowTopic();
            new BaseThread().NewThread(new Thread { MarkupText = "Counted" });
            // Both start at -1, so an event that never fires can be told apart from a count of
            // zero.
            int threads = -1, inbox = -1;
            BaseNotifications.EventAggregator.GetEvent<UpdateThreadBadgeEvent>().Subscribe(n => threads = n);
            BaseNotifications.EventAggregator.GetEvent<UpdateInboxBadgeEvent>().Subscribe(n => inbox = n);
            BaseInbox.ForceReload = true;

            BaseValues.ThreadDataStore.LoadDataStore();
            BaseInbox.GetThreadModels(host);

            // Each badge event must carry the size of the list just loaded; the next check rules
            // out an empty thread list passing with zero.
            Assert.Equal((BaseValues.ThreadDataStore.ThreadModels.Count, BaseInbox.ListThreadModels.Count), (threads, inbox));
            Assert.NotEqual(0, threads);
        }

        [Fact]
        public void PrivateChatIsCreatedOnceAndListed()
        {
            var host = TestCircle.Show();

            string chatID = PrivateChatWith(host, "Ben Roe");
            // The other member's ID is read back from the chat itself by skipping the current
            // profile's ID.
            var ben = host.GetMergedTopicByID(chatID).PublicSettings.MembersMasterProfileIDs.First(id => id != BaseValues.MyProfile.ProfileId);

            // Asking again for the same member must return the same chat ID rather than create a
            // second chat.
            Assert.Equal(chatID, BaseChat.GetOrCreatePrivateChatIDForMasterProfileID(ben));
            var listed = new ChatModel(BaseChat.GetChatRooms().Single(t => t.PublicSettings.ID == chatID));
            // GetLastMessage fills LastMessage through ref; in a new chat it is the creation
            // notice.
            BaseChat.GetLastMessage(ref listed);
            Assert.Equal("I've just created this new Chat", listed.LastMessage);
            // The chat's name joins the other member's name and the own profile name with " & ".
            Assert.Equal("Ben Roe & Ana Lee", host.GetMergedTopicByID(chatID).PrivateSettings.Name);
        }

        [Fact]
        public void EditedChatMessageShowsItsNewText()
        {
            var host = TestCircle.Show();
            var chat = new ChatModel(host.GetMergedTopicByID(PrivateChatWith(host, "Cy Doe"))).Chat;
            BaseChat.SendMessageWithText("<p>at five</p>", chat);
            var sent = BaseChat.GetChatList(chat).Last().ThreadDetail;

            // The edit is sent through a new Chat holding only AppID, TopicID and MsgID, so the
            // message has to be found by those IDs alone.
            Assert.True(BaseChat.EditMessage(new ChatModel(new Chat { AppID = chat.AppID, TopicID = chat.TopicID, MsgID = sent.MsgID }) { MessageText = "<p>at six</p>" }));

            // The edited text is expected to replace the old one in place, after the creation
            // notice, rather than be added as a new message.
            Assert.Equal(new[] { "I've just created this new Chat", "<p>at six</p>" }, BaseChat.GetChatList(chat).Select(m => m.ThreadDetail.MarkupText));
        }

        [Fact]
        public void ChatIsRenamedKeepingItsMembers()
        {
            var host = TestCircle.Show();
            var chat = new ChatModel(host.GetMergedTopicByID(PrivateChatWith(host, "Di Fox"))).Chat;
            var members = chat.ListOfUsers.ToList();

            // Members are passed as Profiles with only ProfileId set; the same IDs, in the same
            // order, must remain on the topic.
            Assert.True(BaseChat.EditChatRoom("Trip", members.Select(id => new Profile { ProfileId = id }).ToList(), chat));

            var topic = host.GetMergedTopicByID(chat.TopicID);
            Assert.Equal("Trip", topic.PrivateSettings.Name);
            Assert.Equal(members, topic.PublicSettings.MembersMasterProfileIDs);
            // The Chat object passed in is updated with the new name as well.
            Assert.Equal("Trip", chat.DisplayName);
        }

        [Fact]
        public void ChatOfAnotherCircleIsPreviewedWhenItsAuthorIsNotYetKnown()
        {
            TestCircle.Show();
            var other = PrivAppHost.CreateLocal(Guid.NewGuid().ToString(), "Other circle", "", PrivAppConfig.DeviceProfileID);
            other.Settings.DeviceProfileID = Guid.NewGuid().ToString(); // a new device, not yet in its member's profile
            var topic = (TopicPublicSettings)other.TopicCreate2("Trip", "", other.MasterProfile().MasterProfileID, false).ObjectData1;
            BaseChat.SendMessageWithText("<p>at five</p>", new Chat { AppID = other.AppID, TopicID = topic.ID });
            // The creator is named as author, but the device that sent the message is not in the
            // creator's profile, so the preview is expected to be the text without its markup
            // behind ": ", with no name.
            var chat = new ChatModel(new Chat { AppID = other.AppID, TopicID = topic.ID, CreatedByUsername = topic.CreatorID });

            BaseChat.GetLastMessageWithHostID(ref chat, other.AppID);

            Assert.Equal(": at five", chat.LastMessage.Trim());
        }
    }
}
