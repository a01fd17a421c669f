using MessagesPCL;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;

namespace PAClientShared
{
    /// <summary>
    /// The part of a topic every member of the circle shares. DeviceAESKeys holds its private
    /// settings sealed for each device that may read it (device ID: sealed key, sealed text).
    /// </summary>
    public class TopicPublicSettings
    {
        public string ID { get; set; }
        public string CreatorID { get; set; }
        public List<string> MembersMasterProfileIDs { get; set; } = new List<string>();
        public string AdditionalDataJson { get; set; }
        public bool IsPublic { get; set; }
        public bool IsDefaultChannel { get; set; }
        public DateTime DateCreated { get; set; }
        public Dictionary<string, string[]> DeviceAESKeys { get; set; } = new Dictionary<string, string[]>();
        /// <summary>
        /// When each member that left the topic or was taken off it left (UTC).
        /// </summary>
        public Dictionary<string, DateTime> MembersLeft { get; set; } = new Dictionary<string, DateTime>();
    }

    /// <summary>
    /// This device's part of a topic, with the topic's message key (AES, base64).
    /// </summary>
    public class TopicPrivateSettings
    {
        public string ID { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string AESKey { get; set; }
    }

    public class TopicMergedSettings
    {
        public TopicPublicSettings PublicSettings { get; set; }
        public TopicPrivateSettings PrivateSettings { get; set; }
    }

    public class TopicForJS
    {
        public string TopicID { get; set; }
        public string DisplayName { get; set; }
        public string Description { get; set; }
        public bool IsPublicTopic { get; set; }
        public bool IsDefaultChannel { get; set; }
        public int UnreadCount { get; set; }
        public int MsgCount { get; set; }
        public int MemberCount { get; set; }
        public string DateCreated { get; set; }
        public string CreatedByUsername { get; set; }
    }

    public class PaUiTopicInfo
    {
        public TopicForJS TopicForJSInfo { get; set; }
        public bool isJoined { get; set; }
    }

    public enum MemberManageAction
    {
        Join,
        Leave,
        RemoveMember,
    }

    public class MemberManageTopic
    {
        public MemberManageAction Action { get; set; }
        public string MemberMpfId { get; set; }
        public string TopicId { get; set; }
    }

    /// <summary>
    /// Adds or updates a host's topic settings. An update takes the members of the given settings
    /// that are set (not null, false or zero) and keeps the others.
    /// </summary>
    public class SoManager
    {
        static readonly JsonSerializerSettings s_setOnly = new JsonSerializerSettings() { DefaultValueHandling = DefaultValueHandling.Ignore };
        static readonly JsonSerializerSettings s_replace = new JsonSerializerSettings() { ObjectCreationHandling = ObjectCreationHandling.Replace };
        readonly PrivAppHost m_host;

        public SoManager(PrivAppHost host)
        {
            m_host = host;
        }

        static void Merge(object from, object into)
        {
            JsonConvert.PopulateObject(JsonConvert.SerializeObject(from, s_setOnly), into, s_replace);
        }

        /// <summary>
        /// A member the settings take off the list the change is made on (the one downloaded, when
        /// it is made again for the upload) leaves now, as TopicMembershipManage notes it.
        /// </summary>
        public bool SCU_ChannelAddUpdatePublicSettings(TopicPublicSettings settings)
        {
            DateTime left = G.TimeFix.UtcNow;
            m_host.ChangeTopic(settings.ID, t =>
            {
                var before = t.PublicSettings.MembersMasterProfileIDs?.ToList() ?? new List<string>();
                Merge(settings, t.PublicSettings);
                foreach (string id in before.Where(m => !PrivAppHost.IsOpenTo(t.PublicSettings, m)))
                {
                    t.PublicSettings.MembersLeft[id] = left;
                }
            }, true);
            return true;
        }

        public bool SCU_ChannelAddUpdatePrivate(TopicPrivateSettings settings)
        {
            m_host.ChangeTopic(settings.ID, t => Merge(settings, t.PrivateSettings), false);
            return true;
        }
    }

    public partial class PrivAppHost
    {
        Dictionary<string, TopicMergedSettings> m_topics;
        /// <summary>
        /// Each shared change of a topic's settings not yet uploaded, by topic ID, in the order made.
        /// </summary>
        readonly List<KeyValuePair<string, Action<TopicMergedSettings>>> m_topicsToUpload = new List<KeyValuePair<string, Action<TopicMergedSettings>>>();

        /// <summary>
        /// Reads the topics from their files; a topic with a change still to upload keeps the
        /// state held here, which is newer.
        /// </summary>
        void LoadTopics()
        {
            lock (m_lock)
            {
                var pub = Directory.GetFiles(m_appFolder, SharedSettingManager.GetSharedSettingsFileName("*")).Select(LoadJson<TopicPublicSettings>).ToList();
                var priv = LoadJson<List<TopicPrivateSettings>>(FilePath("topics-private.json"));
                var held = m_topics;
                m_topics = pub.ToDictionary(p => p.ID, p => new TopicMergedSettings()
                {
                    PublicSettings = p,
                    PrivateSettings = priv.FirstOrDefault(q => q.ID.EqualsInsensitive(p.ID)) ?? new TopicPrivateSettings() { ID = p.ID }
                }, StringComparer.OrdinalIgnoreCase);
                foreach (string id in m_topicsToUpload.Select(c => c.Key).Where(id => held.ContainsKey(id)))
                {
                    m_topics[id] = held[id];
                }
            }
        }

        /// <summary>
        /// Writes the topic's shared settings file and the private settings of all topics.
        /// </summary>
        internal void SaveTopics(string topicID)
        {
            lock (m_lock)
            {
                SaveJson(PaConverters.GetLocalSysFilePathStatic(SharedSettingManager.GetSharedSettingsFileName(topicID), m_appFolder), m_topics[topicID].PublicSettings);
                SaveJson(FilePath("topics-private.json"), m_topics.Values.Select(t => t.PrivateSettings));
            }
        }

        /// <summary>
        /// Changes the topic (added when not known) and saves it in one step; a shared change is
        /// queued, for a circle kept in the cloud, to be made again on the uploaded settings, and
        /// raised as a members change, which uploads it.
        /// </summary>
        internal void ChangeTopic(string topicID, Action<TopicMergedSettings> change, bool shared)
        {
            lock (m_lock)
            {
                change(GetOrAddTopic(topicID));
                SaveTopics(topicID);
                if (shared)
                {
                    if (CloudFS != null)
                    {
                        m_topicsToUpload.Add(new KeyValuePair<string, Action<TopicMergedSettings>>(topicID, change));
                    }
                    RaiseMembersChanged(topicID);
                }
            }
        }

        internal TopicMergedSettings GetOrAddTopic(string topicID)
        {
            lock (m_lock)
            {
                if (!m_topics.TryGetValue(topicID, out TopicMergedSettings t))
                {
                    t = new TopicMergedSettings()
                    {
                        PublicSettings = new TopicPublicSettings() { ID = topicID },
                        PrivateSettings = new TopicPrivateSettings() { ID = topicID }
                    };
                    m_topics[topicID] = t;
                }
                return t;
            }
        }

        /// <summary>
        /// The topic's message key, or null while this host has none.
        /// </summary>
        internal byte[] GetTopicKey(string topicID)
        {
            string key = GetMergedTopicByID(topicID)?.PrivateSettings.AESKey;
            return key.IsNullEmpty() ? null : Convert.FromBase64String(key);
        }

        public TopicMergedSettings GetMergedTopicByID(string topicID)
        {
            lock (m_lock)
            {
                m_topics.TryGetValue(topicID ?? string.Empty, out TopicMergedSettings t);
                return t;
            }
        }

        bool IsJoined(TopicMergedSettings t)
        {
            return t.PublicSettings.IsDefaultChannel || t.PublicSettings.MembersMasterProfileIDs.Any(id => id.EqualsInsensitive(Settings.MasterProfileID));
        }

        public List<TopicMergedSettings> GetTopicsUserIsJoinedTo()
        {
            lock (m_lock)
            {
                return m_topics.Values.Where(IsJoined).ToList();
            }
        }

        /// <summary>
        /// The topics this user can see: public ones and the ones joined.
        /// </summary>
        public IEnumerable<PaUiTopicInfo> GetChannelsList()
        {
            List<TopicMergedSettings> topics;
            lock (m_lock)
            {
                topics = m_topics.Values.Where(t => t.PublicSettings.IsPublic || IsJoined(t)).ToList();
            }
            return topics.Select(t => new PaUiTopicInfo()
            {
                isJoined = IsJoined(t),
                TopicForJSInfo = new TopicForJS()
                {
                    TopicID = t.PublicSettings.ID,
                    DisplayName = t.PrivateSettings.Name,
                    Description = t.PrivateSettings.Description,
                    IsPublicTopic = t.PublicSettings.IsPublic,
                    IsDefaultChannel = t.PublicSettings.IsDefaultChannel,
                    MsgCount = TopicMessages(t.PublicSettings.ID).Count,
                    MemberCount = GetMemberMasterProfileIDs(t.PublicSettings).Count,
                    DateCreated = t.PublicSettings.DateCreated.ToLocalTime().ToString("g"),
                    CreatedByUsername = PeerCache.GetMasterProfileByID(t.PublicSettings.CreatorID)?.MasterProfileDisplayName
                }
            }).ToList();
        }

        /// <summary>
        /// Creates a topic with its own new message key. The creator, and the given members, are
        /// its members. ObjectData1 of the result is the topic's TopicPublicSettings. It is raised as
        /// a members change, which shares it.
        /// </summary>
        public dtoResult TopicCreate2(string name, string description, string creatorMasterProfileID, bool isPublic, int iVersion = 1, List<string> memberIDs = null, string additionalDataJson = null)
        {
            var r = new dtoResult();
            string id = Guid.NewGuid().ToString().ToLower();
            var members = new List<string>() { creatorMasterProfileID };
            members.AddRange((memberIDs ?? new List<string>()).Where(m => !members.Contains(m, StringComparer.OrdinalIgnoreCase)));
            var pub = new TopicPublicSettings()
            {
                ID = id,
                CreatorID = creatorMasterProfileID,
                MembersMasterProfileIDs = members,
                AdditionalDataJson = additionalDataJson,
                IsPublic = isPublic,
                DateCreated = G.TimeFix.UtcNow
            };
            byte[] key = new byte[32];
            using (var rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(key);
            }
            ChangeTopic(id, t =>
            {
                t.PublicSettings = pub;
                t.PrivateSettings = new TopicPrivateSettings() { ID = id, Name = name, Description = description, AESKey = Convert.ToBase64String(key) };
            }, true);
            r.ObjectData1 = pub;
            r.Succeeded(string.Format("Topic '{0}' created", name));
            return r;
        }

        /// <summary>
        /// Joins, leaves or removes members of topics. Fails on the first topic that is not
        /// known.
        /// </summary>
        public dtoResult TopicMembershipManage(List<MemberManageTopic> changes)
        {
            var r = new dtoResult();
            DateTime left = G.TimeFix.UtcNow;
            foreach (var change in changes)
            {
                if (GetMergedTopicByID(change.TopicId) == null)
                {
                    r.Failed(string.Format("Topic {0} not found", change.TopicId));
                    return r;
                }
                ChangeTopic(change.TopicId, topic =>
                {
                    var members = topic.PublicSettings.MembersMasterProfileIDs;
                    members.RemoveAll(m => m.EqualsInsensitive(change.MemberMpfId));
                    if (change.Action == MemberManageAction.Join)
                    {
                        members.Add(change.MemberMpfId);
                    }
                    else
                    {
                        topic.PublicSettings.MembersLeft[change.MemberMpfId] = left;
                        // The key sealed for the member's devices goes too, so they cannot open it again.
                        foreach (var d in PeerCache.GetMasterProfileByID(change.MemberMpfId)?.MasterProfileDeviceProfiles ?? new List<DeviceProfileInfo>())
                        {
                            topic.PublicSettings.DeviceAESKeys.Remove(d.DeviceProfileID);
                        }
                    }
                }, true);
            }
            r.Succeeded("Topic membership changed");
            return r;
        }
    }
}
