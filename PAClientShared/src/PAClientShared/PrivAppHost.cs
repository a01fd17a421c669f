/*
 * Holds one circle on this device: its settings, members through PeerCache, topics through SoMgr,
 * the file map and a tag store, all kept as JSON files in the circle's folder. The constructor
 * sets the folder and settings first, then builds the managers that receive this host, then loads
 * the topics. Messages from the real-time channel reach OnCloudMessage once MessagePushPop is set,
 * and changes are published through MessageChanged, MembersChanged and FileChanged. Tags and stars
 * are loaded on first use and saved whole under m_lock after each change.
 */
using MessagesPCL;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace PAClientShared
{
    /// <summary>
    /// This device's settings for one circle.
    /// </summary>
    public class PrivAppSettings
    {
        public string AppID { get; set; }
        public string DisplayName { get; set; }
        public string Description { get; set; }
        public Dictionary<string, string> StrValuePairs { get; set; } = new Dictionary<string, string>();
        public string PublisherUID { get; set; }
        public string DeviceProfileID { get; set; }
        public string MasterProfileID { get; set; }
    }

    public class NewMessageEventArgs : EventArgs
    {
        public PrivAppHost Host { get; set; }
        public MessageWithUserID Msg { get; set; }
    }

    /// <summary>
    /// User tags, shared tags and stars on objects of a circle.
    /// </summary>
    public class TagStore
    {
        public Dictionary<string, List<string>> UserTags { get; set; } = new Dictionary<string, List<string>>();
        public Dictionary<string, List<string>> Tags { get; set; } = new Dictionary<string, List<string>>();
        public Dictionary<string, int> Stars { get; set; } = new Dictionary<string, int>();
    }

    public interface IPrivAppHost
    {
        string AppID { get; }
    }

    /// <summary>
    /// One circle on this device. Its state lives in its app folder: settings.json, the members'
    /// master profiles, the topics' shared settings files, topics-private.json, messages/&lt;topicID&gt;.jsonl,
    /// tags.json.
    /// </summary>
    public partial class PrivAppHost : IPrivAppHost
    {
        /// <summary>
        /// Key pushed by BroadcastFileSyncNow, with the AppID as the pushed value.
        /// </summary>
        public const string FILE_SYNC_NOW = "FileSyncNow";

        static IPALog m_log;
        /// <summary>
        /// The logger is created on first use and then reused.
        /// </summary>
        static IPALog log { get { if (m_log == null) { m_log = Logging.GetClassLogger("PrivAppHost"); } return m_log; } }

        readonly string m_appFolder;
        readonly object m_lock = new object();
        IMessagePushPop m_pushPop;
        /// <summary>
        /// Null until TagsStore first reads tags.json.
        /// </summary>
        TagStore m_tags;

        public PrivAppSettings Settings { get; private set; }
        public PeerCache PeerCache { get; private set; }
        public SoManager SoMgr { get; private set; }
        /// <summary>
        /// May be null; uploads and downloads of shared files are then skipped.
        /// </summary>
        public IRemoteFileSystem CloudFS { get; set; }

        /// <summary>
        /// A message, member or file change that reached this host.
        /// </summary>
        public event EventHandler<NewMessageEventArgs> MessageChanged;
        public event EventHandler<string> MembersChanged;
        public event EventHandler<string> FileChanged;

        public string AppID { get { return Settings.AppID; } }

        /// <summary>
        /// The circle's real-time channel. Sent messages are pushed through it, encrypted; the ones
        /// it delivers are decrypted, stored and raised.
        /// </summary>
        public IMessagePushPop MessagePushPop
        {
            get { return m_pushPop; }
            // Setting a channel also registers OnCloudMessage as its callback for incoming
            // messages; null only clears the field.
            set
            {
                m_pushPop = value;
                m_pushPop?.SetNewCloudRealTimeMessageCallback(OnCloudMessage);
            }
        }

        /// <summary>
        /// Loads the circle kept in appFolder.
        /// </summary>
        public PrivAppHost(string appFolder)
        {
            m_appFolder = appFolder;
            // A missing settings.json gives default settings with null IDs.
            Settings = LoadJson<PrivAppSettings>(FilePath("settings.json"));
            PeerCache = new PeerCache(this);
            SoMgr = new SoManager(this);
            // FileMapManager subscribes to MessageChanged in its constructor, so it has to exist
            // before any message is raised.
            FileMapManager = new FileMapManager(this);
            LoadTopics();
        }

        /// <summary>
        /// Makes a circle on this device only: its folder under the base folder, settings, this
        /// user's master profile and the default topic. The host joins ClientShared.Instance.
        /// </summary>
        public static PrivAppHost CreateLocal(string appID, string name, string description, string deviceProfileID)
        {
            // The folder is named by appID; CreateDirectory does nothing when it exists, and an
            // existing settings.json is overwritten.
            string folder = Path.Combine(ClientShared.CirclesFolder, appID);
            Directory.CreateDirectory(folder);
            // With a single local user, the device profile ID serves as publisher, device profile
            // and master profile.
            SaveJson(Path.Combine(folder, "settings.json"), new PrivAppSettings()
            {
                AppID = appID,
                DisplayName = name,
                Description = description,
                PublisherUID = deviceProfileID,
                DeviceProfileID = deviceProfileID,
                MasterProfileID = deviceProfileID
            });
            var host = new PrivAppHost(folder);
            host.PeerCache.SaveMasterProfile(new MasterProfileSettings()
            {
                MasterProfileID = deviceProfileID,
                MasterProfileDisplayName = PaConstants.Client.UNNAMED,
                MasterProfileDeviceProfiles = new List<DeviceProfileInfo>() { new DeviceProfileInfo() { DeviceProfileID = deviceProfileID } }
            });
            // ObjectData1 of TopicCreate2's result is the new topic's public settings; it is
            // marked as the default channel and saved through SoMgr.
            var general = (TopicPublicSettings)host.TopicCreate2("General", string.Empty, deviceProfileID, true).ObjectData1;
            general.IsDefaultChannel = true;
            host.SoMgr.SCU_ChannelAddUpdatePublicSettings(general);
            // Added only once settings, profile and default topic are in place.
            ClientShared.Instance.AddHost(host);
            return host;
        }

        public string GetAppFolder()
        {
            return m_appFolder;
        }

        internal string FilePath(string name)
        {
            return Path.Combine(m_appFolder, name);
        }

        public MasterProfileSettings MasterProfile()
        {
            return PeerCache.GetMasterProfileCurrentUser();
        }

        /// <summary>
        /// A shared settings file was written to localPath: members and topics are read again and
        /// the change is raised.
        /// </summary>
        public void FireEvents(string localPath, string context)
        {
            // Members are read again before topics, and only then are both events raised.
            PeerCache.Reload();
            LoadTopics();
            MembersChanged?.Invoke(this, context);
            FileChanged?.Invoke(this, localPath);
        }

        /// <summary>
        /// Tells the other members' hosts that shared files changed.
        /// </summary>
        public void BroadcastFileSyncNow()
        {
            // Does nothing while no channel is set.
            m_pushPop?.PushObject(FILE_SYNC_NOW, AppID);
        }

        internal void RaiseMembersChanged(string topicID)
        {
            MembersChanged?.Invoke(this, topicID);
        }

        #region tags and stars
        TagStore TagsStore
        {
            get
            {
                // A missing tags.json gives an empty store.
                if (m_tags == null)
                {
                    m_tags = LoadJson<TagStore>(FilePath("tags.json"));
                }
                return m_tags;
            }
        }

        /// <summary>
        /// Replaces the whole list for objectID and rewrites all of tags.json; the result always
        /// reports success.
        /// </summary>
        dtoResult SaveTags(Dictionary<string, List<string>> dict, string objectID, string[] tags)
        {
            lock (m_lock)
            {
                dict[objectID] = tags.ToList();
                SaveJson(FilePath("tags.json"), TagsStore);
            }
            var r = new dtoResult();
            r.Succeeded();
            return r;
        }

        public IEnumerable<string> GetUserTags(string objectID)
        {
            lock (m_lock)
            {
                TagsStore.UserTags.TryGetValue(objectID, out List<string> tags);
                // Returns a copy, so callers cannot change the stored list.
                return tags?.ToList() ?? new List<string>();
            }
        }

        public dtoResult SetUserTags(string topicID, string objectID, string[] tags)
        {
            return SaveTags(TagsStore.UserTags, objectID, tags);
        }

        public List<string> GetTags(string objectID)
        {
            lock (m_lock)
            {
                TagsStore.Tags.TryGetValue(objectID, out List<string> tags);
                return tags?.ToList() ?? new List<string>();
            }
        }

        public dtoResult SetTags(string topicID, string objectID, string[] tags)
        {
            return SaveTags(TagsStore.Tags, objectID, tags);
        }

        public int GetUserStars(string objectID)
        {
            lock (m_lock)
            {
                // A null ID is looked up as the empty string; an object without stars gives 0.
                TagsStore.Stars.TryGetValue(objectID ?? string.Empty, out int stars);
                return stars;
            }
        }

        public void SetUserStars(string topicID, string objectID, int stars)
        {
            lock (m_lock)
            {
                TagsStore.Stars[objectID] = stars;
                SaveJson(FilePath("tags.json"), TagsStore);
            }
        }
        #endregion

        internal static T LoadJson<T>(string path) where T : new()
        {
            // A missing file gives a new T, so callers get defaults instead of an exception.
            return File.Exists(path) ? JsonConvert.DeserializeObject<T>(File.ReadAllText(path)) : new T();
        }

        internal static void SaveJson(string path, object obj)
        {
            // The indented JSON is written to the temporary path that Paths.ReplaceWhole supplies
            // for path.
            Paths.ReplaceWhole(path, tmp => File.WriteAllText(tmp, JsonConvert.SerializeObject(obj, Formatting.Indented)));
        }
    }
}
