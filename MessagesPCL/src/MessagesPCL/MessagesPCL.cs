/*
 * Holds the data types passed around for circles, messages and service operations, plus small
 * helpers that classify and describe them. MessageWithUserID and SavedMessage are protobuf
 * contracts. Their DateTime values travel as long fields through ToBinary/FromBinary, and
 * ToSavedMessage and ToMsg convert between the two, with user and app IDs supplied again on the
 * way back. Message types are stored as int and classified by membership in static MessageTypes
 * lists. Operation DTOs derive from BaseOperation, whose constructor fixes one ServiceCallID per
 * subclass. StringEnum turns enum values into display text through StringValueAttribute.
 */
using PAClientShared;
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;

namespace MessagesPCL
{
    /// <summary>
    /// Builds lowercase names from a customer ID and a circle ID, with the customer ID first, so
    /// GenerateCircleName("X1", "ABC") yields "cn-abc-x1".
    /// </summary>
    public class CircleNaming
    {
        public static string GenerateCircleName(string circleID, string customerID)
        {
            // ToLower runs after formatting, so the fixed prefix is lowercased too, and casing
            // follows the current culture's rules.
            return string.Format("CN-{0}-{1}", customerID, circleID).ToLower();
        }

        public static string GenerateAuthQueueName(string circleID, string customerID)
        {
            // Same pattern with a different prefix: circle "X1" and customer "ABC" give
            // "aqn-auth-abc-x1", so the two names for one circle differ only in their prefix.
            return string.Format("AQN-auth-{0}-{1}", customerID, circleID).ToLower();
        }
    }
    public class dtoNavigation
    {
        public string AppID { get; set; }
        public string TopicID { get; set; }
        public string ObjectPath { get; set; }
        public string Context { get; set; }
    }

    /// <summary>
    /// Generic outcome carrier: Result and MessageText report success, the Data slots carry
    /// payload, and the other fields hold dialog and UI instructions. Every string starts as an
    /// empty string, so formatting them never meets null unless a caller assigns null.
    /// </summary>
    public class dtoResult
    {
        public string MessageText = string.Empty;
        public string MessageCaption = string.Empty;
        public bool Result = false;
        public string StringData1 = string.Empty;
        public string StringData2 = string.Empty;
        public string StringData3 = string.Empty;
        public string StringData4 = string.Empty;
        public object ObjectData1 = null;
        public object ObjectData2 = null;
        public bool UnBlockUI = false;
        public string DialogTitle = string.Empty;
        public string DialogToClose = string.Empty;
        public string DialogCloseJQModal = string.Empty;
        public bool AlwaysShowMessage = false;
        public string ShowNoMoreIdentifier = string.Empty;
        public Exception ThrownException = null;
        public string ExecuteFunction = string.Empty;
        public dtoResult()
        {
        }
        /// <summary>
        /// Sets only the three dialog fields; Result stays false until Failed or Succeeded is
        /// called.
        /// </summary>
        public dtoResult(string dialogTitle, string dialogToClose, bool alwaysShowMessage)
        {
            DialogTitle = dialogTitle;
            DialogToClose = dialogToClose;
            AlwaysShowMessage = alwaysShowMessage;
        }

        /// <summary>
        /// Failed and Succeeded both overwrite MessageText, so the latest call decides the flag and
        /// the text together.
        /// </summary>
        public void Failed(string msgText)
        {
            Result = false;
            MessageText = msgText;
        }

        /// <summary>
        /// Called without an argument, success clears any earlier message to an empty string.
        /// </summary>
        public void Succeeded(string msgText = "")
        {
            Result = true;
            MessageText = msgText;
        }

        public override string ToString()
        {
            // Only four fields are printed; the object slots, dialog settings and ThrownException
            // are left out.
            return string.Format("MessageText:{0} Result:{1} StringData1:{2}  StringData2:{3}", MessageText, Result, StringData1, StringData2);
        }

    }
    public static class PaObjectTypeUiInfo
    {
        /// <summary>
        /// NotSet, Indeterminate and any value not listed fall through to the default branch and
        /// return an empty string, so an empty result means no label.
        /// </summary>
        public static string GetObjectTypeDescription(PaObjectType pot)
        {
            string s = string.Empty;

            switch (pot)
            {
                case PaObjectType.ContextCircle:
                    s = "Circle";
                    break;
                case PaObjectType.ContextChannel:
                    s = "Topic";
                    break;
                case PaObjectType.ContextDocument:
                    s = "Document";
                    break;
                case PaObjectType.ContextDocumentComment:
                    s = "Document Comment";
                    break;
                case PaObjectType.ContextChannelMessage:
                    s = "Topic Message";
                    break;
                case PaObjectType.ContextQuestionAnswer:
                    s = "Question and Answer";
                    break;
                case PaObjectType.ContextNotSet:
                case PaObjectType.ContextIndeterminate:
                default:
                    break;
            }

            return s;
        }
    }

    /// <summary>
    /// Extends dtoResult, so one object carries both the verification request fields and the
    /// outcome set by Failed or Succeeded.
    /// </summary>
    public class RequestAuthVerification : dtoResult
    {
        public static string MessageName = "RequestAuthVerification";
        public string ID;
        public string InviteID;
        public string AuthCode;
        public string DeviceProfileID;
        public string HistoricalMPFID;
        public string PublicKey;
        public string LockToken;
        public string CircleID;
        public string CustomerID;

        public override string ToString()
        {
            // Prints ID first without a label and leaves out AuthCode, PublicKey and the circle
            // and customer IDs.
            return string.Format("{0} InviteID:{1}  DeviceProfileID:{2} LockToken{3}", ID, InviteID, DeviceProfileID, LockToken);
        }
    }

    public class RAVStatus
    {
        public string ID;
        public DateTime EventTimeUTC;
        public string Verifier;
        public RAVStatusType Result;
        public string Details;
        public string CircleID;
        public string CustomerID;
    }

    public class DocumentCommentDetails
    {
        public const int INDETERMINATE = -1;
        public string TextCommentedOn { get; set; }
        public int Start { get; set; }
        public int Stop { get; set; }
        public int Occurrence { get; set; }
        public string CommentID { get; set; }

        public override string ToString()
        {
            // The arrows around TextCommentedOn make leading and trailing spaces in the quoted
            // text visible in the output.
            return string.Format("TextCommentedOn:->{0}<-  Start:{1} Stop:{2} Occurrence:{3} CommentID:{4}", TextCommentedOn, Start, Stop, Occurrence, CommentID);
        }
    }

    public class SyncRelated
    {
        /// <summary>
        /// Background is 0, so a default-initialized SyncPriority is Background; the constants
        /// below pair second counts with each priority by name.
        /// </summary>
        public enum SyncPriority
        {
            Background = 0,
            Foreground
        }

        public const int BACKGROUND_POPMSG_TIMEOUT_IN_SEC = 5;
        public const int BACKGROUND_POPMSG_DELAY_IN_SEC = 60;
        public const int FOREGROUND_POPMSG_TIMEOUT_IN_SEC = 90;
        public const int FOREGROUND_POPMSG_DELAY_IN_SEC = 1;
    }

    /// <summary>
    /// A new entry starts with DateTime.MinValue, -1 for both numbers and empty strings, so none of
    /// its string fields is null unless assigned.
    /// </summary>
    public class PAEventEntry
    {
        public string Source = string.Empty;
        public DateTime EventTime = DateTime.MinValue;
        public int EventNo = -1;
        public int Level = -1;
        public string Details = string.Empty;
        public string Data1 = string.Empty;
        public string Data2 = string.Empty;
        public string Data3 = string.Empty;
        public string Data4 = string.Empty;
        public string Data5 = string.Empty;
        public string Data6 = string.Empty;
        public string Data7 = string.Empty;
        public string Data8 = string.Empty;
        public string Data9 = string.Empty;
    }

    public class InviteEvent
    {
        public DateTime EventTime;
        public string Details;
    }

    /// <summary>
    /// Only FileName, the encoded write time and FileSize are protobuf members. ContentMD5 and ETag
    /// are not serialized by ProtoBuf and take no part in Equals or GetHashCode.
    /// </summary>
    [ProtoContract]
    public class FileDetails
    {
        [ProtoMember(1)]
        public string FileName { get; set; }

        /// <summary>
        /// Holds LastWriteUTC in DateTime.ToBinary form, so protobuf carries a plain long; that
        /// encoding keeps the DateTimeKind along with the ticks.
        /// </summary>
        [ProtoMember(2)]
        public long _lastWriteUTC { get; set; }
        public DateTime LastWriteUTC
        {
            get
            {
                // Rebuilding from year down to second drops fractions of a second and the Kind. A
                // stored 10:15:30.750 UTC reads back as 10:15:30 with Kind Unspecified.
                DateTime d = DateTime.FromBinary(_lastWriteUTC);
                return new DateTime(d.Year, d.Month, d.Day, d.Hour, d.Minute, d.Second);
            }
            set
            {
                _lastWriteUTC = value.ToBinary();
            }
        }

        [ProtoMember(3)]
        public long FileSize { get; set; }

        public string ContentMD5 = string.Empty;
        public string ETag = string.Empty;

        /// <summary>
        /// Hashes what Equals compares, so equal instances hash alike in hash-based collections.
        /// </summary>
        public override int GetHashCode()
        {
            // Uses the same case-insensitive name and second-truncated time as Equals. So
            // "A/B.txt" and "a/b.TXT" with the same size, written within the same second, hash
            // alike.
            return StringComparer.OrdinalIgnoreCase.GetHashCode(FileName ?? string.Empty) ^ LastWriteUTC.GetHashCode() ^ FileSize.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            // Compares the name case-insensitively, then the truncated time, then the size; the
            // first difference returns false. Records that differ only in milliseconds or in
            // ContentMD5/ETag compare equal.
            FileDetails fd = (FileDetails)obj;

            if (string.Compare(this.FileName, fd.FileName, StringComparison.OrdinalIgnoreCase) != 0)
            {
                return false;
            }

            if (this.LastWriteUTC != fd.LastWriteUTC)
            {
                return false;
            }

            if (this.FileSize != fd.FileSize)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Runs after protobuf deserialization and turns every backslash into a forward slash, so
        /// "docs\a.txt" arrives as "docs/a.txt".
        /// </summary>
        [ProtoAfterDeserialization]
        public void Normalize()
        {
            this.FileName = this.FileName.Replace('\\', '/');
        }

        public override string ToString()
        {
            // Shows the second-truncated LastWriteUTC, formatted by the current culture.
            return string.Format("{0} ({1})", this.FileName, this.LastWriteUTC.ToString());
        }
    }

    /// <summary>
    /// Carries one message with its sender and routing data. ProtoMember fields travel over
    /// protobuf, while State, Encrypted, Deleted, IsRealTimeMessage and MsgTypePreTransform stay
    /// with the object in the process. Tag 8 is not assigned, and any new member needs a number not
    /// already used here.
    /// </summary>
    [ProtoContract]
    public class MessageWithUserID
    {
        public static string MessageName = "MessageWithUserID";

        /// <summary>
        /// The static lists below define the message categories. The Is… methods test membership
        /// with List.Contains, so adding a type to a list changes every check built on it. The
        /// lists are public and mutable, so a runtime change affects all callers in the process.
        /// </summary>
        public static List<MessageSubTypes> CommentMessageSubTypes = new List<MessageSubTypes>()
        {
            MessageSubTypes.DocumentComment,
            MessageSubTypes.FileLevelComment
        };

        /// <summary>
        /// Drives both IsDocumentEvent and IsFileEvent.
        /// </summary>
        public static List<MessageTypes> DocumentEvents = new List<MessageTypes>()
        {
            MessageTypes.FileAdd,
            MessageTypes.FileDelete,
            MessageTypes.FileChange // new revision of file...
        };

        public static List<MessageTypes> QandA_NotifyWorthyMessageTypes = new List<MessageTypes>()
        {
            MessageTypes.Question,
            MessageTypes.Answer,
            MessageTypes.AnswerComment,
            MessageTypes.QuestionAnswer,
            MessageTypes.QuestionComment
        };

        /// <summary>
        /// FileAdd and FileDelete also appear in DocumentEvents, so those messages count both as
        /// chat and as document events.
        /// </summary>
        public static List<MessageTypes> ChatStreamRelatedMessageTypes = new List<MessageTypes>()
        {
            MessageTypes.MarkupText,
            MessageTypes.MessageMarkupTextEdited,
            MessageTypes.MessageDeleted,
            MessageTypes.ImageBase64,
            MessageTypes.FileAdd,
            MessageTypes.FileDelete,
            MessageTypes.FileNewRevision,
            MessageTypes.IssueOpened,
            MessageTypes.IssueResolved,
        };

        public static List<MessageTypes> ThreadRelatedMessageTypes = new List<MessageTypes>()
        {
            MessageTypes.ThreadNewThread,
            MessageTypes.ThreadFollowerAdd,
            MessageTypes.ThreadFollowerRemove
        };

        public static List<MessageTypes> PaPttRelatedMessageTypes = new List<MessageTypes>()
        {
            MessageTypes.PaPttAudioRecording
        };

        /// <summary>
        /// Matches the chat list without its three file types. IsDocComment also requires a
        /// non-empty ObjectPath and Context before consulting it.
        /// </summary>
        public static List<MessageTypes> DocCommentMessageTypes = new List<MessageTypes> {
            MessageTypes.MarkupText,
            MessageTypes.MessageMarkupTextEdited,
            MessageTypes.MessageDeleted,
            MessageTypes.ImageBase64,
            MessageTypes.IssueOpened,
            MessageTypes.IssueResolved,
        };

        [ProtoMember(1)]
        public string UserID { get; set; }

        [ProtoMember(2)]
        public string TargetUsers;

        [ProtoMember(3)]
        public string AppID;

        [ProtoMember(4)]
        public int MsgType;

        [ProtoMember(5)]
        public string ChannelID;

        [ProtoMember(6)]
        public int ContextInt;

        [ProtoMember(7)]
        public string ObjectPath;

        [ProtoMember(9)]
        public string Context;

        /// <summary>
        /// Holds MsgTime in ToBinary form. The private setter means outside code changes it only
        /// through MsgTime, which re-encodes the value on every set.
        /// </summary>
        [ProtoMember(10)]
        public long _date { get; private set; }

        public DateTime MsgTime
        {
            get
            {
                // FromBinary restores the Kind recorded by ToBinary, so a value taken from UtcNow
                // comes back as UTC.
                return (DateTime.FromBinary(_date));
            }

            set
            {
                _date = value.ToBinary();
            }
        }

        [ProtoMember(11)]
        public string MarkupText { get; set; }

        [ProtoMember(12)]
        public string MsgID { get; set; }

        [ProtoMember(13)]
        public string Base64Data { get; set; }
        [ProtoMember(14)]
        public string AdditionalDataJson { get; set; }


        public int State { get; set; }

        public bool Encrypted { get; set; }

        public bool Deleted { get; set; }
        public bool IsRealTimeMessage { get; set; }

        [ProtoMember(15)]
        public int MsgSubType { get; set; } = (int)MessageSubTypes.Standard;

        /// <summary>
        /// Not serialized; starts as SameSourceType, and of the conversions below only GetClone
        /// carries it.
        /// </summary>
        public MessageTypes MsgTypePreTransform = MessageTypes.SameSourceType;

        /// <summary>
        /// A new message gets type -1 (unset), the current UTC time, a fresh GUID as MsgID and the
        /// eSending state.
        /// </summary>
        public MessageWithUserID()
        {
            MsgType = -1;
            MsgTime = DateTime.UtcNow;
            MsgID = Guid.NewGuid().ToString();
            State = (int)MessageState.eSending;
            Encrypted = false;
        }

        /// <summary>
        /// Unlike the parameterless constructor, this one assigns neither MsgID nor MsgType. MsgID
        /// stays null and MsgType 0 until the caller sets them.
        /// </summary>
        public MessageWithUserID(string userID, string appId, string markupText)
        {
            this.UserID = userID;
            this.AppID = appId;
            this.MarkupText = markupText;
            this.MsgTime = DateTime.UtcNow;
            this.State = (int)MessageState.eSending;
        }

        public static bool IsChatMsg(int msgType)
        {
            bool bIsChatMsg = false;

            // The int is cast without a range check; a number outside MessageTypes is simply not
            // in the list, so the result is false.
            MessageTypes mt = (MessageTypes)msgType;

            if (ChatStreamRelatedMessageTypes.Contains(mt))
            {
                bIsChatMsg = true;
            }

            return bIsChatMsg;
        }

        public static bool IsQandA_NotifyWorthyMsg(int msgType)
        {
            bool bIsNotifyWorthy = false;

            MessageTypes mt = (MessageTypes)msgType;

            if (QandA_NotifyWorthyMessageTypes.Contains(mt))
            {
                bIsNotifyWorthy = true;
            }

            return bIsNotifyWorthy;
        }

        public static bool IsDocumentEvent(int msgType)
        {
            bool bIsDocEvent = false;

            MessageTypes mt = (MessageTypes)msgType;

            if (DocumentEvents.Contains(mt))
            {
                bIsDocEvent = true;
            }

            return bIsDocEvent;
        }

        /// <summary>
        /// File add, delete or revision.
        /// </summary>
        public static bool IsFileEvent(int msgType)
        {
            // Checks the same DocumentEvents list as IsDocumentEvent, so both methods give the
            // same answer for every type.
            bool bIsFileEvent = false;

            MessageTypes mt = (MessageTypes)msgType;

            if (DocumentEvents.Contains(mt))
            {
                bIsFileEvent = true;
            }

            return bIsFileEvent;
        }

        public static bool IsDocComment(int msgType, string objectPath, string context)
        {
            bool bIsDocComment = false;

            // A null or empty path or context returns false before the type is checked. For
            // example, MarkupText with ObjectPath "doc.txt" and Context "" is not a doc comment.
            if (objectPath != null && context != null && objectPath.Length > 0 && context.Length > 0)
            {
                MessageTypes mt = (MessageTypes)msgType;
                if (DocCommentMessageTypes.Contains(mt))
                {
                    bIsDocComment = true;
                }
            }

            return bIsDocComment;
        }

        /// <summary>
        /// The instance methods below pass this.MsgType to the static checks of the same name.
        /// </summary>
        public bool IsChatMsg()
        {
            return (IsChatMsg(this.MsgType));
        }

        public bool IsQandA_NotifWorthy()
        {
            return (IsQandA_NotifyWorthyMsg(this.MsgType));
        }

        public bool IsFileEvent()
        {
            return (IsFileEvent(this.MsgType));
        }

        public bool IsDocumentEvent()
        {
            return (IsDocumentEvent(this.MsgType));
        }

        public bool IsEditDeleteMarkup()
        {
            return IsEditDeleteMarkup(this.MsgType);
        }

        public static bool IsEditDeleteMarkup(int msgType)
        {
            return ((msgType == (int)MessageTypes.MessageMarkupTextEdited) || (msgType == (int)MessageTypes.MessageDeleted));
        }

        public string GetMsgTypeString()
        {
            return GetMsgTypeString(this.MsgType);
        }

        /// <summary>
        /// A null type yields an empty string rather than the Unknown-type text.
        /// </summary>
        public static string GetMsgTypeString(int? msgType)
        {
            string s = string.Empty;

            try
            {
                if (msgType != null)
                {
                    s = GetMsgTypeString(msgType.Value);
                }
            }
            catch (Exception)
            {
                s = string.Format("Unknown-type:{0}", msgType);
            }

            return s;
        }

        public static string GetMsgTypeString(int msgType)
        {
            string s = string.Empty;

            try
            {
                // An undefined number still produces text: GetStringValue falls back to the enum's
                // ToString, which for an unnamed value is the digits. The catch supplies the
                // Unknown-type text only if the call throws.
                s = StringEnum.GetStringValue((MessageTypes)msgType);
            }
            catch (Exception)
            {
                s = string.Format("Unknown-type:{0}", msgType);
            }

            return s;
        }

        public override string ToString()
        {
            string s = string.Empty;

            string mt = this.GetMsgTypeString();
            try
            {

                // The value labelled deviceID is UserID. AdditionalDataJson is cut to at most 1024
                // characters by TruncateDotDotDot.
                s = string.Format("MsgTime:{0} deviceID:{1} Type:{2}   MarkupText:{3} Channel:{4}  AppID:{5} 1KB-of-AdditionalDataJson:{6}",
                    this.MsgTime, this.UserID, mt, this.MarkupText, this.ChannelID, this.AppID,
                    TruncateDotDotDot(this.AdditionalDataJson, 1024));
            }
            catch (Exception ex)
            {
                s = string.Format("Exception in ToString for MsgWithUserID {0} ", ex.Message);
            }
            return s;
        }

        /// <summary>
        /// Returns s unchanged when it is null, already within length, or when length is 3 or less.
        /// Otherwise it keeps length-3 characters and appends "...", so a 10-character string with
        /// length 8 becomes its first 5 characters plus "...", 8 in total.
        /// </summary>
        public static string TruncateDotDotDot(string s, int length)
        {
            if (s != null && s.Length > length && length > 3)
            {
                s = s.Substring(0, length - 3);
                s += "...";
            }

            return s;
        }

        /// <summary>
        /// Keeps the content and MsgID but drops UserID, AppID, TargetUsers, ContextInt and the
        /// local-only flags, and ChannelID becomes TopicID. ToMsg therefore needs the app and user
        /// IDs passed back in.
        /// </summary>
        public SavedMessage ToSavedMessage()
        {
            return new SavedMessage()
            {
                AdditionalDataJson = this.AdditionalDataJson,
                Base64Data = this.Base64Data,
                Context = this.Context,
                MarkupText = this.MarkupText,
                MessageType = this.MsgType,
                MessageSubType = this.MsgSubType,
                MsgTime = this.MsgTime,
                MsgID = this.MsgID,
                ObjectPath = this.ObjectPath,
                TopicID = this.ChannelID,
            };
        }

        /// <summary>
        /// After protobuf deserialization, lowercases UserID and AppID, so IDs match in ordinal
        /// comparisons whatever casing the sender used.
        /// </summary>
        [ProtoAfterDeserialization]
        public void Normalize()
        {
            this.UserID = this.UserID.ToLower();
            this.AppID = this.AppID.ToLower();

        }

        /// <summary>
        /// Copies every field, including the local-only ones. The parameterless constructor runs
        /// first, and its fresh MsgID, time and state are then overwritten by the initializer.
        /// _date is copied raw, so the time is bit-identical.
        /// </summary>
        public MessageWithUserID GetClone()
        {
            return new MessageWithUserID()
            {
                AdditionalDataJson = this.AdditionalDataJson,
                AppID = this.AppID,
                Base64Data = this.Base64Data,
                ChannelID = this.ChannelID,
                Context = this.Context,
                ContextInt = this.ContextInt,
                Deleted = this.Deleted,
                Encrypted = this.Encrypted,
                IsRealTimeMessage = this.IsRealTimeMessage,
                MarkupText = this.MarkupText,
                MsgID = this.MsgID,
                MsgSubType = this.MsgSubType,
                MsgType = this.MsgType,
                MsgTypePreTransform = this.MsgTypePreTransform,
                ObjectPath = this.ObjectPath,
                State = this.State,
                TargetUsers = this.TargetUsers,
                UserID = this.UserID,
                _date = this._date
            };
        }

    }

    /// <summary>
    /// Stores a message without sender or app identity, using its own tag numbers (time is tag 1),
    /// so its wire layout differs from MessageWithUserID's.
    /// </summary>
    [ProtoContract]
    public class SavedMessage
    {
        public static string MessageName = "SavedMessage";

        /// <summary>
        /// Leaves MsgID null and _date 0, so MsgTime reads as FromBinary(0), the tick-zero
        /// DateTime.
        /// </summary>
        public SavedMessage()
        {
        }

        public SavedMessage(
            DateTime msgTime, MessageTypes msgType, MessageSubTypes msgSubType,
            string channelID, string objectPath, string context,
            string markupText, string base64Data, string additionalDataJson = "")
        {
            // The generated ID is lowercased, and additionalDataJson defaults to an empty string,
            // not null.
            this.MsgID = Guid.NewGuid().ToString().ToLower();
            this.MsgTime = msgTime;
            this.MessageType = (int)msgType;
            this.MessageSubType = (int)msgSubType;
            this.TopicID = channelID;
            this.ObjectPath = objectPath;
            this.Context = context;
            this.MarkupText = markupText;
            this.Base64Data = base64Data;
            this.AdditionalDataJson = additionalDataJson;
        }

        [ProtoMember(1)]
        public long _date { get; private set; }

        public DateTime MsgTime
        {
            get
            {
                return (DateTime.FromBinary(_date));
            }

            set
            {
                _date = value.ToBinary();
            }
        }

        [ProtoMember(2)]
        public int MessageType { get; set; }

        [ProtoMember(3)]
        public string TopicID { get; set; }

        [ProtoMember(4)]
        public string ObjectPath { get; set; }

        [ProtoMember(5)]
        public string Context { get; set; }

        [ProtoMember(6)]
        public string MarkupText { get; set; }

        [ProtoMember(7)]
        public string MsgID { get; set; }

        [ProtoMember(8)]
        public string Base64Data { get; set; }

        [ProtoMember(9)]
        public string AdditionalDataJson { get; set; }

        [ProtoMember(10)]
        public int MessageSubType { get; set; } = (int)MessageSubTypes.Standard;

        public override string ToString()
        {
            string s = MessageWithUserID.GetMsgTypeString(this.MessageType);
            return string.Format("SAVEDMSG ==> MsgTime:{0} Type:{1}   MarkupText:{2} ObjPath:{3} Context:{4} Channel:{5}. MsgSubType:{6} AddtlJson:{7}",
                this.MsgTime, s, this.MarkupText, this.ObjectPath, this.Context, this.TopicID, MessageSubType, AdditionalDataJson);
        }

        public string ToFriendly()
        {
            // Calls GetStringValue directly, so an undefined type shows as its number.
            string s = StringEnum.GetStringValue((MessageTypes)this.MessageType);

            return string.Format("msgType:{0} msgID:{1}  msgTime:{2}  markupText:{3} ",
                    s, this.MsgID, this.MsgTime, this.MarkupText);

        }

        /// <summary>
        /// Reverses ToSavedMessage: TopicID returns to ChannelID and the supplied IDs fill AppID
        /// and UserID. The parameterless constructor runs first, so its generated ID and time are
        /// replaced by the stored ones, while State stays eSending.
        /// </summary>
        public MessageWithUserID ToMsg(string appID, string userID)
        {
            return new MessageWithUserID()
            {
                MsgID = this.MsgID,
                MsgType = this.MessageType,
                MsgSubType = this.MessageSubType,
                UserID = userID,
                MsgTime = this.MsgTime,
                MarkupText = this.MarkupText,
                Base64Data = this.Base64Data,
                ChannelID = this.TopicID,
                ObjectPath = this.ObjectPath,
                Context = this.Context,

                AppID = appID,
                AdditionalDataJson = this.AdditionalDataJson
            };
        }

        /// <summary>
        /// Field-by-field copy; MsgTime goes through the setter, so _date is re-encoded rather than
        /// copied raw.
        /// </summary>
        public SavedMessage GetCopy()
        {
            return new SavedMessage()
            {
                MsgTime = this.MsgTime,
                MessageType = this.MessageType,
                TopicID = this.TopicID,
                ObjectPath = this.ObjectPath,
                Context = this.Context,
                MarkupText = this.MarkupText,
                MsgID = this.MsgID,
                Base64Data = this.Base64Data,
                AdditionalDataJson = this.AdditionalDataJson,
                MessageSubType = this.MessageSubType
            };
        }
    }

    /// <summary>
    /// Treats two saved messages as the same when their MsgIDs match ignoring case under the
    /// current culture, as used by Distinct or hash sets given this comparer.
    /// </summary>
    public class SavedMessageComparer : IEqualityComparer<SavedMessage>
    {
        public bool Equals(SavedMessage x, SavedMessage y)
        {
            return string.Compare(x.MsgID, y.MsgID, StringComparison.CurrentCultureIgnoreCase) == 0;
        }

        public int GetHashCode(SavedMessage obj)
        {
            // Without a MsgID, the hash comes from the text of the raw _date value.
            if (string.IsNullOrEmpty(obj.MsgID))
            {
                return (obj._date.ToString().GetHashCode());
            }
            else
            {
                return (obj.MsgID.GetHashCode());
            }
        }
    }

    /// <summary>
    /// Stores the operation as an int in OperationID, and Operation reads and writes that same
    /// value as a ServiceCallID. Each subclass passes its own ServiceCallID to the constructor, so
    /// the code is set as soon as the object exists.
    /// </summary>
    public class BaseOperation
    {
        public int OperationID;
        public ServiceCallID Operation 
        { 
            get 
            { 
                return (ServiceCallID)OperationID; 
            }

            set
            {
                OperationID = (int)value;
            }
        }

        public BaseOperation(ServiceCallID id)
        {
            Operation = id;
        }
    }

    //
    // In the operations list
    //

    public class dtoRequestVerification : BaseOperation
    {
        /// <summary>
        /// Each constructor below supplies its ServiceCallID; dtoGetExpiration passes
        /// GetInviteExpires, a name that differs from its class name.
        /// </summary>
        public dtoRequestVerification() : base(ServiceCallID.RequestVerification) {}
        public string InviteID;
        public string AuthCode;
        public string ProfileID;
        public string InviteePublicKey;
    }

    public class dtoCompleteVerifyAuthCode : BaseOperation
    {
        public dtoCompleteVerifyAuthCode() : base(ServiceCallID.CompleteVerifyAuthCode) {}

        public string ravID;
        public string profileID;
        public string inviteID;
        public string lockToken;
        public bool successful;
        public string circleAES;
        public string circlePrivateKey;
        public string HistoricalMPFID;
    }

    public class dtoAbandonVerification : BaseOperation
    {
        public dtoAbandonVerification() : base(ServiceCallID.AbandonVerification) {}

        public string inviteID;
        public string lockToken;
        public string profileID;
    }

    public class dtoGetCircleKeys : BaseOperation
    {
        public dtoGetCircleKeys() : base(ServiceCallID.GetCircleKeys) { }
        public string inviteID;
    }

    //
    // GetInviteDetails
    //
    public class dtoGetInviteDetails : BaseOperation
    {
        public dtoGetInviteDetails() : base(ServiceCallID.GetInviteDetails) { }
        public string inviteID;
    }

    public class dtoJoinCircleByName : BaseOperation
    {
        public dtoJoinCircleByName() : base(ServiceCallID.JoinCircleByName) { }
        public string circleContainerName;
        public string userID;
        public bool bReadAccess;
        public bool bWriteAccess;
    }

    public class dtoJoinCircle : BaseOperation
    {
        public dtoJoinCircle() : base(ServiceCallID.JoinCircle) { }

        public string circleID;
        public string userID;
        public bool bReadAccess;
        public bool bWriteAccess;
        public string customerID;

        public override string ToString()
        {
            return string.Format("circleID:{0} userID:{1} bReadAccess:{2} bWriteAccess:{3} customerID:{4}",
                circleID, userID, bReadAccess, bWriteAccess, customerID);
        }
    }

    public class dtoCreateCircleWithID : BaseOperation
    {
        public dtoCreateCircleWithID() : base(ServiceCallID.CreateCircleWithID) { }

        public string ownerUserID;
        public string circleID;
        public string ownerPublicKey;
        public string circlePublicKey;
        public string customerID;
        public string customerAuthToken;
    }

    public class dtoCheckCustomerAuthToken : BaseOperation
    {
        public dtoCheckCustomerAuthToken() : base(ServiceCallID.CheckCustomerAuthToken) { }

        public string customerID;
        public string customerAuthToken;
    }

    public class dtoGetExpiration : BaseOperation
    {
        public dtoGetExpiration() : base(ServiceCallID.GetInviteExpires) { }
    }

    public class dtoCircleExists : BaseOperation
    {
        public dtoCircleExists() : base(ServiceCallID.CircleExists) { }
        public string customerID;
        public string circleID;
    }

    public class dtoCreateCircle : BaseOperation
    {
        public dtoCreateCircle() : base(ServiceCallID.CreateCircle) { }
        public string ownerUserID;
        public string ownerPublicKey;
        public string circlePublicKey;
        public string customerID;
        public string customerAuthToken;
    }

    public class dtoMpnWorkItems : BaseOperation
    {
        public dtoMpnWorkItems() : base(ServiceCallID.ProcessMpnWorkItems) { }
        public List<dtoMpnWorkItem> WorkItemList;
        public override string ToString()
        {
            // WorkItemList?.Count prints nothing for the count when the list is null, instead of
            // throwing.
            return (string.Format("dtoMpnWorkItem OpID:{0} WorkItemList count:{1}",
                OperationID, WorkItemList?.Count));
        }
    }

    public class dtoMpnWorkItem
    {
        public string AppID = string.Empty;
        public List<string> DeviceIDs = new List<string>();
        public string SourceMsgID = string.Empty;

        public override string ToString()
        {
            string s = string.Empty;
            try
            {
                s = string.Format("appid:{0} srcMsgID:{1}  Devices:{2}",
                    AppID, SourceMsgID, string.Join(",", DeviceIDs));
            }
            catch (Exception ex)
            {
                s = "Failed ToString dtoMpnWorkItem: " + ex.Message;
            }
            return s;
        }
    }

    public class dtoMpnDeviceRegister : BaseOperation
    {
        public dtoMpnDeviceRegister() : base(ServiceCallID.MpnRegisterDevice) { }
        public string DeviceID = string.Empty;
        public DevicePlatform DevicePlatform = DevicePlatform.PLATFORM_UNSPECIFIED;
        public override string ToString()
        {
            // GetType().Name reports the concrete class, so a subclass would print its own name.
            return ($"{GetType().Name} OpID:{OperationID} DeviceID:{DeviceID} DevicePlatform:{DevicePlatform}");
        }
    }

    public class dtoMpnClearUnseenNotifCount : BaseOperation
    {
        public dtoMpnClearUnseenNotifCount() : base(ServiceCallID.MpnClearUnseenNotifCount) { }
        public List<string> DeviceIDs = new List<string>();
        public override string ToString()
        {
            return ($"{GetType().Name} OpID:{OperationID} DeviceIDs:{string.Join(",", DeviceIDs)}");
        }
    }

    public class dtoCustomerCommunication : BaseOperation
    {
        public dtoCustomerCommunication() : base(ServiceCallID.CustomerCommunication) { }

        /// <summary>
        /// The numbers start at 1, so a default CommMessageType of 0 matches neither named value.
        /// </summary>
        public enum CustomerCommunicationTypes
        {
            CCT_Feedback = 1,
            CCT_Experience = 2
        };
        public string CommSubType { get; set; }
        public CustomerCommunicationTypes CommMessageType { get; set; }
        public string CustomerID { get; set; }

        public string CircleID { get; set; }

        public const string FEEDBACK_REPORT_PROBLEM = "ReportAProblem";
        public const string FEEDBACK_GENERAL = "General";
        public string ClientUsername { get; set; }
        public string ClientUserID { get; set; }
        public string ClientEmail { get; set; }
        public string CustomerMessage { get; set; }
        public string RecentLogEntries { get; set; }

        public override string ToString()
        {
            string s = string.Empty;
            try
            {
                // CommSubType, CommMessageType and RecentLogEntries are left out of the text.
                s = string.Format("custID:{0} CircleID:{1} Username:{2} UserID:{3} Email:{4} CustomerMessage:{5}",
                CustomerID, CircleID,   ClientUsername, ClientUserID, ClientEmail, CustomerMessage);

            }
            catch (Exception ex)
            {
                s = string.Format("Error ToString {0} ", ex.Message);

            }
            return s;
        }
    }

    /// <summary>
    /// Holds a display string for an enum field. StringEnum.GetStringValue reads it by reflection,
    /// and the value cannot change after construction.
    /// </summary>
    public class StringValueAttribute : System.Attribute
    {
        private string _value;

        public StringValueAttribute(string value)
        {
            _value = value;
        }

        public string Value
        {
            get
            {
                return _value;
            }
        }
    }

    public static class StringEnum
    {
        /// <summary>
        /// Helper function to get string values as defined by Attribute. Allows me to incorporate spaces in Enum value
        /// </summary>
        public static string GetStringValue(Enum value)
        {
            // output starts as the enum name, so the name is returned when no attribute is
            // present. If a later step throws, the exception message is appended to that name.
            string output = string.Empty;
            try
            {
                if (value != null)
                {
                    output = value.ToString();
                }

                Type type = value.GetType();
                // GetField looks up the member by the value's name. For an undefined number the
                // name is digits, no field matches, and the digits are returned.
                FieldInfo fi = type.GetField(value.ToString());
                if (fi != null)
                {
                    StringValueAttribute[] attrs =
                       fi.GetCustomAttributes(typeof(StringValueAttribute), false) as StringValueAttribute[];
                    // The attribute's text replaces the name; a member tagged [StringValue("Topic
                    // Message")] yields "Topic Message".
                    if (attrs.Length > 0)
                    {
                        output = attrs[0].Value;
                    }
                }
            }
            catch (Exception ex)
            {
                output = output + "  --> (" + ex.Message + ")";
            }

            return output;
        }

        /// <summary>
        /// Parses case-insensitively, so GetEnumStringEnumType&lt;MessageTypes&gt;("fileadd") gives
        /// FileAdd. Unrecognized text, or anything that throws, leaves default(TEnum), the zero
        /// value. Enum.TryParse also accepts numeric strings, even ones with no named member.
        /// </summary>
        public static TEnum GetEnumStringEnumType<TEnum>(string enumString)
            where TEnum : struct
        {
            TEnum result = new TEnum();
            try
            {
                bool bRes = Enum.TryParse<TEnum>(enumString, true, out result);
                if (!bRes)
                {
                    result = new TEnum();
                }
            }
            catch (Exception)
            {
            }

            return result;
        }

    }


    public class CircleSAS
    {
        public string CircleName { get; set; }
        public string StorageSAS { get; set; }
        public string TopicKeyName { get; set; }
        public string TopicKeyValue { get; set; }
        public string TableSAS { get; set; }
        public DateTime Expiry { get; set; }

        public override string ToString()
        {
            // Only CircleName and TopicKeyName are printed; the SAS strings, TopicKeyValue and
            // Expiry stay out of the text.
            return string.Format("CircleName:{0} TopicKeyName:{1}",
                CircleName, TopicKeyName);
        }

    }


    /// <summary>
    /// Per-circle client settings: strings start empty, dates at DateTime.MinValue, and every flag
    /// false.
    /// </summary>
    public class ClientCircleConfig
    {
        public string CircleID = string.Empty;
        public string CustomerID = string.Empty;
        public string MasterID = string.Empty;
        public DateTime DateLastAccessed = DateTime.MinValue;
        public DateTime DateCircleCreatedJoinedUTC = DateTime.MinValue;
        public bool DeviceInRejoinMode = false;
        public bool HasCompletedInitialSync2 = false;
        public bool HasCompletedPvmSyncEver = false;  // for use in pre-sync validation to allow through wathever is in client store in case client has been dormant forever.

        public bool CircleDisabled = false;

        public bool RebuildPaIndex = false;
    }
}
