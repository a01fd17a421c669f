/*
 * Unit tests of MessagesPCL and PAClientShared helpers that need no host or transport. They cover
 * circle and queue naming, message-type classification, the saved-message and protobuf
 * round-trips, the enum string fallback, FileDetails equality and hashing, and per-path lock
 * objects.
 */
using MessagesPCL;
using PAClientShared;
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace Core.Tests
{
    public class MessagesTests
    {
        [Fact]
        public void CircleAndAuthQueueNamesPutCustomerFirstInLowerCase()
        {
            // Both inputs are lower-cased and the second argument comes before the first: "AB12"
            // and "PRV1" give "cn-prv1-ab12", and the auth queue name is the same with "aqn-auth-"
            // in front.
            Assert.Equal("cn-prv1-ab12", CircleNaming.GenerateCircleName("AB12", "PRV1"));
            Assert.Equal("aqn-auth-prv1-ab12", CircleNaming.GenerateAuthQueueName("AB12", "PRV1"));
        }

        [Fact]
        public void MessageKindsSentUnderOneNameAreFoundUnderTheOther()
        {
            // The WPF client sends chats as QandA_Answer and lounge posts as CommunicationLoungePost; the readers use these lists.
            Assert.True(MessageWithUserID.IsChatMsg((int)MessageTypes.QandA_Answer));
            Assert.True(MessageWithUserID.IsQandA_NotifyWorthyMsg((int)MessageTypes.Q_AND_A_QUESTION));
            Assert.True(MessageWithUserID.IsQandA_NotifyWorthyMsg((int)MessageTypes.CommunicationLoungePost));
            Assert.True(MessageWithUserID.IsDocumentEvent((int)MessageTypes.FileNewRevision));
            Assert.False(MessageWithUserID.IsFileEvent((int)MessageTypes.MarkupText));
            Assert.True(MessageWithUserID.IsEditDeleteMarkup((int)MessageTypes.EditChatMessage));
            Assert.Contains(MessageTypes.THREAD, MessageWithUserID.ThreadRelatedMessageTypes);
            // The same markup message with an fmap counts as a document comment only once the
            // third argument, the context, is not empty.
            Assert.False(MessageWithUserID.IsDocComment((int)MessageTypes.MarkupText, "fmap", ""));
            Assert.True(MessageWithUserID.IsDocComment((int)MessageTypes.MarkupText, "fmap", "ctx"));
        }

        [Fact]
        public void SavedMessageRoundTripKeepsContentAndRestoresIds()
        {
            var msg = new MessageWithUserID() { UserID = "u1", AppID = "a1", MsgType = (int)MessageTypes.MarkupText, ChannelID = "t1", MarkupText = "hi", ObjectPath = "p", Context = "c", AdditionalDataJson = "{}", MsgSubType = (int)MessageSubTypes.TEXT };
            // ToMsg takes the app and user IDs as arguments, so the same ones are passed back for
            // the comparison to hold.
            var back = msg.ToSavedMessage().ToMsg("a1", "u1");
            Assert.Equal(msg.ToString(), back.ToString());
            Assert.Equal(msg.MsgID, back.MsgID);
            Assert.Equal(msg.MsgTime, back.MsgTime);
            Assert.Equal(msg.MsgSubType, back.MsgSubType);
        }

        [Fact]
        public void ProtobufFormRoundTripsAndLowerCasesIds()
        {
            var msg = new MessageWithUserID() { UserID = "USER", AppID = "APP", MsgType = (int)MessageTypes.FileAdd, ChannelID = "t", MarkupText = "m", Base64Data = "b" };
            var ms = new MemoryStream();
            Serializer.Serialize(ms, msg);
            ms.Position = 0;
            var back = Serializer.Deserialize<MessageWithUserID>(ms);
            // Upper-case IDs went in and lower-case ones came out, so the protobuf round-trip
            // lower-cases UserID and AppID while every other field below stays unchanged.
            Assert.Equal("user", back.UserID);
            Assert.Equal("app", back.AppID);
            Assert.Equal(msg.MsgTime, back.MsgTime);
            Assert.Equal(new object[] { msg.MsgID, msg.MsgType, msg.ChannelID, msg.MarkupText, msg.Base64Data, msg.MsgSubType },
                new object[] { back.MsgID, back.MsgType, back.ChannelID, back.MarkupText, back.Base64Data, back.MsgSubType });
        }

        [Fact]
        public void AnUnknownEnumStringGivesTheEnumsDefault()
        {
            // An unrecognised string does not throw; the test expects PENDING back.
            Assert.Equal(RAVStatusType.PENDING, StringEnum.GetEnumStringEnumType<RAVStatusType>("nonsense"));
        }

        [Fact]
        public void FileDetailsCompareByNameSecondAndSizeAfterNormalize()
        {
            var t = new DateTime(2024, 1, 5, 10, 15, 30, 750);
            var a = new FileDetails() { FileName = "Dir\\A.txt", LastWriteUTC = t, FileSize = 5 };
            a.Normalize();
            Assert.Equal("Dir/A.txt", a.FileName);
            // The base time is 10:15:30.750; adding 100 ms gives .850, still in the same second,
            // and names that differ only in case are equal after Normalize.
            Assert.True(a.Equals(new FileDetails() { FileName = "dir/a.TXT", LastWriteUTC = t.AddMilliseconds(100), FileSize = 5 }));
            Assert.False(a.Equals(new FileDetails() { FileName = "dir/a.txt", LastWriteUTC = t, FileSize = 6 }));
            // One more second crosses the second boundary, so the details are no longer equal.
            Assert.False(a.Equals(new FileDetails() { FileName = "dir/a.txt", LastWriteUTC = t.AddSeconds(1), FileSize = 5 }));
            // HashSet lookup needs GetHashCode to agree with this case-insensitive Equals.
            Assert.Contains(new FileDetails() { FileName = "dir/a.TXT", LastWriteUTC = t, FileSize = 5 }, new HashSet<FileDetails> { a });
        }

        [Fact]
        public void OneLockObjectPerPathWhateverTheCase()
        {
            object a = LockObjectForPath.GetLockObjectForPath("/data/Circle.db");
            // The path is looked up without regard to case, so both spellings get the same lock
            // object.
            Assert.Same(a, LockObjectForPath.GetLockObjectForPath("/DATA/circle.DB"));
            Assert.NotSame(a, LockObjectForPath.GetLockObjectForPath("/data/other.db"));
        }
    }
}
