using MessagesPCL;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace PAClientShared
{
    public partial class PrivAppHost
    {
        readonly Dictionary<string, List<MessageWithUserID>> m_messages = new Dictionary<string, List<MessageWithUserID>>(StringComparer.OrdinalIgnoreCase);

        string MessagesFile(string topicID)
        {
            return FilePath(Path.Combine("messages", topicID + ".jsonl"));
        }

        /// <summary>
        /// The topic's stored messages in the order they were stored, read once from its file.
        /// </summary>
        List<MessageWithUserID> TopicMessages(string topicID)
        {
            lock (m_lock)
            {
                if (!m_messages.TryGetValue(topicID, out List<MessageWithUserID> msgs))
                {
                    string file = MessagesFile(topicID);
                    msgs = File.Exists(file)
                        ? File.ReadAllLines(file).Where(l => l.Length > 0).Select(JsonConvert.DeserializeObject<MessageWithUserID>).ToList()
                        : new List<MessageWithUserID>();
                    m_messages[topicID] = msgs;
                }
                return msgs;
            }
        }

        internal void ClearMessageCache()
        {
            lock (m_lock)
            {
                m_messages.Clear();
            }
        }

        /// <summary>
        /// Stores a message once (by MsgID) and raises it. False when it was already stored, or the
        /// circle was dropped here.
        /// </summary>
        bool StoreMessage(MessageWithUserID msg)
        {
            lock (m_lock)
            {
                var msgs = TopicMessages(msg.ChannelID);
                if (m_dropped || msgs.Any(m => m.MsgID.EqualsInsensitive(msg.MsgID)))
                {
                    return false;
                }
                msgs.Add(msg);
                string file = MessagesFile(msg.ChannelID);
                Paths.EnsureFolderExistsForFile(file);
                File.AppendAllText(file, JsonConvert.SerializeObject(msg) + "\n");
            }
            MessageChanged?.Invoke(this, new NewMessageEventArgs() { Host = this, Msg = msg });
            return true;
        }

        /// <summary>
        /// The 7th argument becomes the message's AdditionalDataJson.
        /// </summary>
        public MessageWithUserID SaveMessageSendEncrypted(MessageTypes msgType, MessageSubTypes msgSubType, string markupText, string channelID, string context, string objectPath, string additionalDataJson)
        {
            return SaveMessageSendEncrypted(msgType, msgSubType, markupText, channelID, context, objectPath, string.Empty, additionalDataJson);
        }

        /// <summary>
        /// Stores the message from this user, then pushes it, encrypted with its topic's key, to
        /// the circle when the host has a real-time channel. Returns the stored message, or null,
        /// sending nothing, while the host has no key for the topic or once the circle was dropped.
        /// </summary>
        public MessageWithUserID SaveMessageSendEncrypted(MessageTypes msgType, MessageSubTypes msgSubType, string markupText, string channelID, string context, string objectPath, string base64Data, string additionalDataJson)
        {
            if (GetTopicKey(channelID) == null)
            {
                log.WarnFormat("No key for topic {0}: the message is not sent", channelID);
                return null;
            }
            var msg = new MessageWithUserID()
            {
                UserID = Settings.DeviceProfileID,
                AppID = AppID,
                MsgType = (int)msgType,
                MsgSubType = (int)msgSubType,
                MarkupText = markupText,
                ChannelID = channelID,
                Context = context,
                ObjectPath = objectPath,
                Base64Data = base64Data,
                AdditionalDataJson = additionalDataJson,
                MsgTime = G.TimeFix.UtcNow
            };
            if (!StoreMessage(msg))
            {
                return null;
            }
            m_pushPop?.PushObject(MessageWithUserID.MessageName, Sealed(msg));
            return msg;
        }

        /// <summary>
        /// The message as it leaves this device: its IDs, and itself encrypted with its topic's key.
        /// </summary>
        MessageWithUserID Sealed(MessageWithUserID msg)
        {
            return new MessageWithUserID()
            {
                UserID = msg.UserID,
                AppID = msg.AppID,
                ChannelID = msg.ChannelID,
                MsgID = msg.MsgID,
                Encrypted = true,
                Base64Data = PrivAppEncryption.EncryptAESStringToBase64(this, msg.ChannelID, JsonConvert.SerializeObject(msg))
            };
        }

        /// <summary>
        /// What the real-time channel delivers: a message sealed with its topic's key, or a request
        /// to sync files.
        /// </summary>
        void OnCloudMessage(string objName, string serializedJson)
        {
            try
            {
                if (objName == FILE_SYNC_NOW)
                {
                    FileChanged?.Invoke(this, null);
                }
                else if (objName == MessageWithUserID.MessageName)
                {
                    var sealedMsg = JsonConvert.DeserializeObject<MessageWithUserID>(serializedJson);
                    var msg = JsonConvert.DeserializeObject<MessageWithUserID>(PrivAppEncryption.DecryptWithAES(this, sealedMsg.ChannelID, sealedMsg.Base64Data));
                    msg.IsRealTimeMessage = true;
                    if (!IsFromMember(msg))
                    {
                        log.WarnFormat("{0} from {1} dropped: the sender is not a member of topic {2}", msg.MsgID, msg.UserID, msg.ChannelID);
                        return;
                    }
                    StoreMessage(msg);
                }
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex, objName);
            }
        }

        /// <summary>
        /// The topic's messages of the given types, oldest first. A null objectPath, context or
        /// subtype list does not filter.
        /// </summary>
        public List<MessageWithUserID> GetMessagesWithUserIdForObjectContext(string topicID, IEnumerable<MessageTypes> msgTypes, ElapsedTimer et, string objectPath = null, string context = null, List<MessageSubTypes> msgSubTypes = null)
        {
            List<MessageWithUserID> result;
            lock (m_lock)
            {
                result = TopicMessages(topicID).Where(m => msgTypes.Contains((MessageTypes)m.MsgType)
                    && (objectPath == null || m.ObjectPath == objectPath)
                    && (context == null || m.Context == context)
                    && (msgSubTypes == null || msgSubTypes.Contains((MessageSubTypes)m.MsgSubType))).OrderBy(m => m.MsgTime).ToList();
            }
            et?.ElapsedMs("{0} messages", result.Count);
            return result;
        }
    }

    /// <summary>
    /// AES with the topic's key; the random IV leads the base64 text.
    /// </summary>
    public static class PrivAppEncryption
    {
        static byte[] Key(PrivAppHost host, string topicID)
        {
            return host.GetTopicKey(topicID) ?? throw new CryptographicException("No key for topic " + topicID);
        }

        public static string EncryptAESStringToBase64(PrivAppHost host, string topicID, string data)
        {
            return Encrypt(Key(host, topicID), data);
        }

        public static string DecryptWithAES(PrivAppHost host, string topicID, string data)
        {
            return Decrypt(Key(host, topicID), data);
        }

        internal static string Encrypt(byte[] key, string data)
        {
            using (var aes = Aes.Create())
            {
                aes.Key = key;
                using (var enc = aes.CreateEncryptor())
                {
                    byte[] plain = Encoding.UTF8.GetBytes(data);
                    return Convert.ToBase64String(aes.IV.Concat(enc.TransformFinalBlock(plain, 0, plain.Length)).ToArray());
                }
            }
        }

        internal static string Decrypt(byte[] key, string data)
        {
            byte[] all = Convert.FromBase64String(data);
            using (var aes = Aes.Create())
            {
                aes.Key = key;
                aes.IV = all.Take(16).ToArray();
                using (var dec = aes.CreateDecryptor())
                {
                    return Encoding.UTF8.GetString(dec.TransformFinalBlock(all, 16, all.Length - 16));
                }
            }
        }
    }

    /// <summary>
    /// The UI's view of a host's stored messages.
    /// </summary>
    public class ClientSideMessageCache
    {
        public PrivAppHost Host { get; private set; }

        public ClientSideMessageCache(PrivAppHost host)
        {
            Host = host;
        }

        /// <summary>
        /// True for a known topic whose key has not reached this host yet.
        /// </summary>
        public bool IsWaitingForTopicKey(string topicID)
        {
            return Host.GetMergedTopicByID(topicID) != null && Host.GetTopicKey(topicID) == null;
        }

        /// <summary>
        /// Drops the messages held in memory; they are read again from storage.
        /// </summary>
        public void Clear()
        {
            Host.ClearMessageCache();
        }

        public dtoResult SaveEditedMessage(PrivAppHost host, string topicID, ChatHostType chatHostType, string commentThreadID, string markupText, string msgIDEdited)
        {
            var r = new dtoResult();
            r.ObjectData1 = host.SaveMessageSendEncrypted(MessageTypes.MessageMarkupTextEdited, UserInterfaceShared.GetMsgSubType(chatHostType), markupText, topicID, msgIDEdited, commentThreadID, string.Empty);
            if (r.ObjectData1 == null)
            {
                r.Failed("The topic's key has not arrived yet: the edit was not sent.");
                return r;
            }
            r.Succeeded();
            return r;
        }
    }

    public static partial class UserInterfaceShared
    {
        public static MessageSubTypes GetMsgSubType(ChatHostType chatHostType)
        {
            return chatHostType == ChatHostType.FileComment ? MessageSubTypes.FileLevelComment : MessageSubTypes.Standard;
        }

        /// <summary>
        /// Sends a text message; contextOrParentMsgID becomes the Context, objectPath (the edited
        /// message or the file) the ObjectPath and docCommentJson the AdditionalDataJson.
        /// </summary>
        public static MessageWithUserID SendMarkupTextMessage(MessageTypes msgType, MessageSubTypes msgSubType, PrivAppHost host, string markupText, string topicID, string contextOrParentMsgID, string objectPath, string docCommentJson)
        {
            return host.SaveMessageSendEncrypted(msgType, msgSubType, markupText, topicID, contextOrParentMsgID, objectPath, docCommentJson);
        }

        public static byte[] GenerateIdenticon()
        {
            return ClientShared.Instance.ImageRelated.GetDefaultAvatarBytes();
        }
    }

    /// <summary>
    /// A thread: a ThreadNewThread message of a topic, its posts (text messages whose Context is
    /// the thread), its followers, renames (THREAD with the thread or post as Context) and removals.
    /// </summary>
    public class PVThread : BaseMsgWithHostAndTopic
    {
        static readonly List<MessageTypes> s_types = new List<MessageTypes>() { MessageTypes.ThreadNewThread, MessageTypes.THREAD_REMOVE,
            MessageTypes.ThreadFollowerAdd, MessageTypes.ThreadFollowerRemove, MessageTypes.MarkupText };

        public List<MessageWithUserID> Messages { get; private set; } = new List<MessageWithUserID>();
        public List<string> Followers { get; private set; } = new List<string>();

        public PVThread(PrivAppHost host, string topicID, MessageWithUserID msg) : base(host, topicID)
        {
            if (msg != null)
            {
                LoadFromMsg(msg);
            }
        }

        public void LoadItUp()
        {
            var msgs = m_host.GetMessagesWithUserIdForObjectContext(TopicID, s_types, new ElapsedTimer(EH.MethodName()));
            var root = msgs.FirstOrDefault(m => m.MsgID == MsgID);
            if (root != null)
            {
                LoadFromMsg(root);
            }
            var renames = msgs.Where(m => m.MsgType == (int)MessageTypes.THREAD && !m.Context.IsNullEmpty()).ToList();
            var removed = msgs.Where(m => m.MsgType == (int)MessageTypes.THREAD_REMOVE).Select(m => m.Context).ToList();
            MarkupText = renames.LastOrDefault(m => m.Context == MsgID)?.MarkupText ?? MarkupText;
            Messages = msgs.Where(m => m.MsgType == (int)MessageTypes.MarkupText && m.Context == MsgID && !removed.Contains(m.MsgID)).Select(m =>
            {
                var post = m.GetClone();
                post.MarkupText = renames.LastOrDefault(e => e.Context == m.MsgID)?.MarkupText ?? m.MarkupText;
                return post;
            }).ToList();
            Followers = new List<string>();
            foreach (var f in msgs.Where(m => m.Context == MsgID && (m.MsgType == (int)MessageTypes.ThreadFollowerAdd || m.MsgType == (int)MessageTypes.ThreadFollowerRemove)))
            {
                Followers.Remove(f.MarkupText);
                if (f.MsgType == (int)MessageTypes.ThreadFollowerAdd)
                {
                    Followers.Add(f.MarkupText);
                }
            }
        }

        MessageWithUserID SendFollow(MessageTypes msgType)
        {
            string me = m_host.PeerCache.GetMasterProfileCurrentUser().MasterProfileID;
            var msg = m_host.SaveMessageSendEncrypted(msgType, MessageSubTypes.TEXT, me, TopicID, MsgID, string.Empty, string.Empty);
            Followers.Remove(me);
            if (msgType == MessageTypes.ThreadFollowerAdd)
            {
                Followers.Add(me);
            }
            return msg;
        }

        public MessageWithUserID Follow()
        {
            return SendFollow(MessageTypes.ThreadFollowerAdd);
        }

        public MessageWithUserID Unfollow()
        {
            return SendFollow(MessageTypes.ThreadFollowerRemove);
        }

        public MessageWithUserID AddMessaage(string markupText)
        {
            var msg = m_host.SaveMessageSendEncrypted(MessageTypes.MarkupText, MessageSubTypes.TEXT, markupText, TopicID, MsgID, string.Empty, string.Empty);
            Messages.Add(msg);
            return msg;
        }
    }

    public class PVThreads
    {
        public static PVThread NewThread(PrivAppHost host, string topicID, string markupText)
        {
            return new PVThread(host, topicID, host.SaveMessageSendEncrypted(MessageTypes.ThreadNewThread, MessageSubTypes.TEXT, markupText, topicID, string.Empty, string.Empty, string.Empty));
        }

        /// <summary>
        /// The topic's threads that were not removed, each loaded.
        /// </summary>
        public static List<PVThread> GetThreadsOnTopic(PrivAppHost host, string topicID)
        {
            var msgs = host.GetMessagesWithUserIdForObjectContext(topicID, new List<MessageTypes>() { MessageTypes.ThreadNewThread, MessageTypes.THREAD_REMOVE }, new ElapsedTimer(EH.MethodName()));
            var removed = msgs.Where(m => m.MsgType == (int)MessageTypes.THREAD_REMOVE).Select(m => m.Context).ToList();
            var threads = msgs.Where(m => m.MsgType == (int)MessageTypes.ThreadNewThread && m.Context.IsNullEmpty() && !removed.Contains(m.MsgID))
                .Select(m => new PVThread(host, topicID, m)).ToList();
            threads.ForEach(t => t.LoadItUp());
            return threads;
        }
    }
}
