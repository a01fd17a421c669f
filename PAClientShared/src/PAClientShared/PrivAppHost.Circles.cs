using AzureCommsCommon;
using MessagesPCL;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;

namespace PAClientShared
{
    public class CircleMemberEntry
    {
        public string MJS_MasterProfileID { get; set; }
    }

    /// <summary>
    /// The circle's settings all its members share (CircleSettings.json): name, owner, members,
    /// open invites and when members left.
    /// </summary>
    public class CircleSettings
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public string PublisherUID { get; set; }
        public Dictionary<string, string> StrValuePairs { get; set; } = new Dictionary<string, string>();
        public List<CircleMemberEntry> MemberRoster { get; set; } = new List<CircleMemberEntry>();
        public List<dtoInvite> InviteRegistry { get; set; } = new List<dtoInvite>();
        /// <summary>
        /// When each member taken off the roster left (UTC).
        /// </summary>
        public Dictionary<string, DateTime> MembersLeft { get; set; } = new Dictionary<string, DateTime>();
    }

    /// <summary>
    /// A circle kept in the cloud: circle-config.json names its circle and customer. Its shared
    /// files are synced from the circle's storage when it starts and whenever a member says they
    /// changed; this device's messages are kept there too (msgs/&lt;topicID&gt;/&lt;msgID&gt;, sealed
    /// with the topic's key) so that members who join later can read them.
    /// </summary>
    public partial class PrivAppHost
    {
        internal const string CONFIG_FILE = "circle-config.json";
        readonly object m_syncLock = new object();
        ClientCircleConfig m_config;
        CircleSettings m_circleSettings;
        RSA m_deviceKey;
        bool m_started, m_dropped;
        ClientShared m_owner;

        public bool StartComplete { get; private set; }

        ClientCircleConfig Config
        {
            get
            {
                if (m_config == null && File.Exists(FilePath(CONFIG_FILE)))
                {
                    m_config = LoadJson<ClientCircleConfig>(FilePath(CONFIG_FILE));
                }
                return m_config;
            }
        }

        /// <summary>
        /// Has the service provision a new circle, then makes it on this device with its shared
        /// settings, this user's master profile and the default topic in the circle's storage, and
        /// starts it. A refusal by the service is returned and nothing is made.
        /// </summary>
        public static dtoResult CreateNewCircle(string name, string description, string deviceProfileID, string customerCode, string customerToken, out PrivAppHost host)
        {
            dtoResult r = Task.Run(() => Create(name, description, deviceProfileID, customerCode, customerToken)).Result;
            host = r.ObjectData1 as PrivAppHost;
            return r;
        }

        static dtoResult Create(string name, string description, string deviceProfileID, string customerCode, string customerToken)
        {
            string circleID = Guid.NewGuid().ToString();
            var xfer = new AzureFileXferAndTopicSubMobile();
            xfer.Initialize(Path.Combine(ClientShared.CirclesFolder, circleID), deviceProfileID, circleID, string.Empty, string.Empty, customerCode, customerToken, false).Wait();
            dtoResult r = xfer.ProvisionAzureNewCircle(null, ClientShared.CircleSupport());
            if (!r.Result)
            {
                return r;
            }
            // Loaded first, so that the first load does not find the new folder and start a second host for it.
            ClientShared.Instance.LoadCirclesFromConfiguration(false);
            var host = CreateLocal(circleID, name, description, deviceProfileID);
            host.m_started = true;
            host.m_owner = ClientShared.Instance;
            SaveJson(host.FilePath(CONFIG_FILE), new ClientCircleConfig() { CircleID = circleID, CustomerID = customerCode, MasterID = deviceProfileID, DateCircleCreatedJoinedUTC = G.TimeFix.UtcNow, HasCompletedPvmSyncEver = true });
            host.StartTransport();
            var roster = new List<CircleMemberEntry>() { new CircleMemberEntry() { MJS_MasterProfileID = deviceProfileID } };
            host.m_circleSettings = new CircleSettings() { Name = name, Description = description, PublisherUID = deviceProfileID, MemberRoster = roster };
            new SoLockCloudFile<CircleSettings>(host, CloudFileType.CFT_CIRCLE_SETTINGS, string.Empty).UploadSharedCloudFile(host.m_circleSettings);
            host.EnsureOwnProfile();
            foreach (var t in host.GetTopicsUserIsJoinedTo())
            {
                host.UploadTopicSettings(t.PublicSettings.ID);
            }
            host.StartComplete = true;
            ClientShared.Instance.StartBackgroundTasks();
            r.ObjectData1 = host;
            return r;
        }

        /// <summary>
        /// Starts a circle found on this device once: its transport, a sync from the cloud and, the
        /// first time, of its files. A circle kept only on this device has nothing to start.
        /// </summary>
        internal void StartInBackground(ClientShared owner)
        {
            lock (m_syncLock)
            {
                if (m_started)
                {
                    return;
                }
                m_started = true;
                m_owner = owner;
            }
            Task.Run(() =>
            {
                try
                {
                    if (Config != null)
                    {
                        StartTransport();
                        SyncFromCloud();
                        if (m_dropped)
                        {
                            return;
                        }
                        EnsureOwnProfile();
                        if (!Config.HasCompletedPvmSyncEver)
                        {
                            FileMapManager.SyncAsync().Wait();
                            Config.HasCompletedPvmSyncEver = true;
                            SaveJson(FilePath(CONFIG_FILE), Config);
                        }
                        owner.StartBackgroundTasks();
                    }
                }
                catch (Exception ex)
                {
                    EH.StdLogException(log, ex, AppID);
                }
                StartComplete = true;
            });
        }

        void StartTransport()
        {
            string token = PrivAppConfig.Settings.CodesAndTokens.FirstOrDefault(c => c.String1 == Config.CustomerID)?.String2 ?? string.Empty;
            var xfer = new AzureFileXferAndTopicSubMobile();
            xfer.Initialize(m_appFolder, Settings.DeviceProfileID, AppID, string.Empty, string.Empty, Config.CustomerID, token, true).Wait();
            ((IMessagePushPop)xfer).Initialize(m_appFolder, Settings.DeviceProfileID, AppID);
            CloudFS = xfer;
            MessagePushPop = xfer;
            MessageChanged += OnMessageStored;
            MembersChanged += (s, topicID) =>
            {
                if (!topicID.IsNullEmpty())
                {
                    Task.Run(() =>
                    {
                        lock (m_syncLock)
                        {
                            // One upload takes all the topic's queued changes; the later ones find none.
                            if (TopicChangesToUpload(topicID).Count > 0)
                            {
                                UploadTopicSettings(topicID);
                            }
                        }
                    });
                }
            };
            FileChanged += (s, localPath) =>
            {
                if (localPath == null)
                {
                    Task.Run(() =>
                    {
                        try
                        {
                            SyncFromCloud();
                        }
                        catch (Exception ex)
                        {
                            EH.StdLogException(log, ex, AppID);
                        }
                    });
                }
            };
        }

        /// <summary>
        /// Takes the circle's settings, the members' master profiles, the topics' settings and the
        /// messages of the topics this device has keys for from the circle's storage. A topic's
        /// private settings sealed for this device are kept; those it holds are sealed for the
        /// member devices that lack them. A device whose member is no longer on the roster drops the
        /// circle; one taken off a topic drops the topic's key.
        /// </summary>
        void SyncFromCloud()
        {
            lock (m_syncLock)
            {
                if (m_dropped)
                {
                    return;
                }
                if (new SoLockCloudFile<CircleSettings>(this, CloudFileType.CFT_CIRCLE_SETTINGS, string.Empty).DownloadCloudFile(false, out CircleSettings cs, out bool missing, true))
                {
                    m_circleSettings = cs;
                    Settings.DisplayName = cs.Name;
                    Settings.Description = cs.Description;
                    Settings.StrValuePairs = cs.StrValuePairs;
                    Settings.PublisherUID = cs.PublisherUID;
                    SaveJson(FilePath("settings.json"), Settings);
                    if (!cs.MemberRoster.Any(m => m.MJS_MasterProfileID.EqualsInsensitive(Settings.MasterProfileID)))
                    {
                        Drop();
                        return;
                    }
                }
                foreach (string id in CloudIDs("mpf-"))
                {
                    new SoLockCloudFile<MasterProfileSettings>(this, CloudFileType.CFT_MASTER_PROFILE, id).DownloadCloudFile(false, out _, out _, true);
                }
                foreach (string id in CloudIDs("TopicSettings-"))
                {
                    new SoLockCloudFile<TopicPublicSettings>(this, CloudFileType.CFT_CHANNEL_SETTINGS, id).DownloadCloudFile(false, out _, out _, true);
                }
                List<string> topicIDs;
                lock (m_lock)
                {
                    topicIDs = m_topics.Keys.ToList();
                }
                foreach (string id in topicIDs)
                {
                    var t = GetMergedTopicByID(id);
                    if (!IsOpenTo(t.PublicSettings, Settings.MasterProfileID))
                    {
                        if (!t.PrivateSettings.AESKey.IsNullEmpty())
                        {
                            log.InfoFormat("{0} leaves topic {1}: its member was taken off it", AppID, id);
                            ChangeTopic(id, c => c.PrivateSettings.AESKey = null, false);
                        }
                    }
                    else if (t.PrivateSettings.AESKey.IsNullEmpty() && t.PublicSettings.DeviceAESKeys.TryGetValue(Settings.DeviceProfileID, out string[] s))
                    {
                        SoMgr.SCU_ChannelAddUpdatePrivate(JsonConvert.DeserializeObject<TopicPrivateSettings>(InviteKeys.Open(DeviceKey(), s[0], s[1])));
                    }
                    if (SealForReaders(t))
                    {
                        UploadTopicSettings(id);
                    }
                }
                foreach (string topicID in topicIDs.Where(id => GetTopicKey(id) != null))
                {
                    foreach (var f in CloudFS.GetFileList("msgs/" + topicID + "/").Result)
                    {
                        bool known;
                        lock (m_lock)
                        {
                            known = TopicMessages(topicID).Any(m => m.MsgID.EqualsInsensitive(Path.GetFileName(f.FileName)));
                        }
                        dtoResult r = known ? null : CloudFS.DownloadFileWithCancelSupport(f.FileName, string.Empty, new CancellationTokenSource()).Result;
                        if (r?.Result == true)
                        {
                            OnCloudMessage(MessageWithUserID.MessageName, File.ReadAllText(r.StringData1));
                            Paths.SafeDelete(r.StringData1);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The IDs in the names of the cloud files named prefix + ID + ".json".
        /// </summary>
        IEnumerable<string> CloudIDs(string prefix)
        {
            return CloudFS.GetFileList(prefix).Result.Select(f => f.FileName.Substring(prefix.Length, f.FileName.Length - prefix.Length - 5)).ToList();
        }

        /// <summary>
        /// Keeps a message this device sent in the circle's storage, sealed with its topic's key.
        /// </summary>
        void OnMessageStored(object sender, NewMessageEventArgs e)
        {
            var msg = e.Msg;
            if (msg.IsRealTimeMessage || !msg.UserID.EqualsInsensitive(Settings.DeviceProfileID))
            {
                return;
            }
            Task.Run(async () =>
            {
                try
                {
                    using (var tmp = new CircleTempfile(m_appFolder))
                    {
                        File.WriteAllText(tmp.FilePath, JsonConvert.SerializeObject(Sealed(msg)));
                        await CloudFS.UploadFile(tmp.FilePath, "msgs/" + msg.ChannelID + "/" + msg.MsgID, new CancellationTokenSource());
                    }
                }
                catch (Exception ex)
                {
                    EH.StdLogException(log, ex, msg.MsgID);
                }
            });
        }

        /// <summary>
        /// Changes the topic's shared settings as ChangeCircleSettings changes the circle's: takes
        /// them under their lease, makes on them this device's changes queued for the topic, seals
        /// its key for the readers that lack it and uploads them; the topic here becomes what was
        /// uploaded, with the changes queued since. A topic not yet in the cloud is uploaded as it
        /// is here. Uploads run one at a time, and not during a sync. The changes leave the queue
        /// whatever happens; a failure is logged.
        /// </summary>
        bool UploadTopicSettings(string topicID)
        {
            lock (m_syncLock)
            {
                if (m_dropped)
                {
                    return false;
                }
                List<Action<TopicMergedSettings>> changes;
                lock (m_lock)
                {
                    changes = TopicChangesToUpload(topicID);
                    m_topicsToUpload.RemoveAll(c => c.Key.EqualsInsensitive(topicID));
                }
                try
                {
                    var file = new SoLockCloudFile<TopicPublicSettings>(this, CloudFileType.CFT_CHANNEL_SETTINGS, topicID);
                    if (!file.DownloadCloudFile(true, out TopicPublicSettings cloud, out bool missing) && !missing)
                    {
                        file.ReleaseLock();
                        return false;
                    }
                    var sent = new TopicMergedSettings() { PublicSettings = cloud };
                    lock (m_lock)
                    {
                        var here = GetOrAddTopic(topicID);
                        sent.PrivateSettings = here.PrivateSettings;
                        if (cloud == null)
                        {
                            sent.PublicSettings = JsonConvert.DeserializeObject<TopicPublicSettings>(JsonConvert.SerializeObject(here.PublicSettings));
                        }
                        else
                        {
                            changes.ForEach(c => c(sent));
                        }
                        SealForReaders(sent);
                    }
                    if (!file.UploadSharedCloudFile(sent.PublicSettings))
                    {
                        return false;
                    }
                    lock (m_lock)
                    {
                        var here = GetOrAddTopic(topicID);
                        here.PublicSettings = sent.PublicSettings;
                        TopicChangesToUpload(topicID).ForEach(c => c(here));
                        SaveTopics(topicID);
                    }
                    return true;
                }
                catch (Exception ex)
                {
                    EH.StdLogException(log, ex, topicID);
                    return false;
                }
            }
        }

        List<Action<TopicMergedSettings>> TopicChangesToUpload(string topicID)
        {
            lock (m_lock)
            {
                return m_topicsToUpload.Where(c => c.Key.EqualsInsensitive(topicID)).Select(c => c.Value).ToList();
            }
        }

        /// <summary>
        /// Seals the topic's private settings, when this device holds its key, for each device that
        /// may read it and has none yet: every member's for a public topic, its members' for another.
        /// True when it sealed any.
        /// </summary>
        bool SealForReaders(TopicMergedSettings t)
        {
            var p = t.PublicSettings;
            if (t.PrivateSettings.AESKey.IsNullEmpty())
            {
                return false;
            }
            lock (m_lock)
            {
                var devices = (p.IsPublic ? GetActiveCircleMembersMasterProfileIDs() : GetMemberMasterProfileIDs(p))
                    .SelectMany(id => PeerCache.GetMasterProfileByID(id)?.MasterProfileDeviceProfiles ?? new List<DeviceProfileInfo>())
                    .Where(d => !d.PublicKey.IsNullEmpty() && !p.DeviceAESKeys.ContainsKey(d.DeviceProfileID)).ToList();
                foreach (var d in devices)
                {
                    InviteKeys.Seal(d.PublicKey, JsonConvert.SerializeObject(t.PrivateSettings), out string key, out string text);
                    p.DeviceAESKeys[d.DeviceProfileID] = new[] { key, text };
                }
                return devices.Count > 0;
            }
        }

        /// <summary>
        /// Stops the circle, whose roster no longer has this device's member, and drops it from
        /// this device: its host and its folder. settings.json, which makes a folder a circle, goes
        /// first; what writes still under way leave is not loaded again.
        /// </summary>
        void Drop()
        {
            log.InfoFormat("{0} was taken off circle {1}: the circle stops and is dropped here", Settings.MasterProfileID, AppID);
            m_dropped = true;
            m_pushPop?.Shutdown();
            MessagePushPop = null;
            m_owner?.RemoveHost(this);
            lock (m_lock)
            {
                Paths.SafeDelete(FilePath("settings.json"));
                Directory.Delete(m_appFolder, true);
            }
        }

        /// <summary>
        /// This device's key pair for this circle, made once and kept in the app folder.
        /// </summary>
        RSA DeviceKey()
        {
            lock (m_lock)
            {
                if (m_deviceKey == null)
                {
                    m_deviceKey = RSA.Create();
                    m_deviceKey.KeySize = 2048;
                    if (File.Exists(FilePath("device-key.xml")))
                    {
                        m_deviceKey.FromXmlString(File.ReadAllText(FilePath("device-key.xml")));
                    }
                    else
                    {
                        File.WriteAllText(FilePath("device-key.xml"), m_deviceKey.ToXmlString(true));
                    }
                }
                return m_deviceKey;
            }
        }

        internal bool UploadMasterProfile(MasterProfileSettings mp)
        {
            PeerCache.SaveMasterProfile(mp);
            return new SoLockCloudFile<MasterProfileSettings>(this, CloudFileType.CFT_MASTER_PROFILE, mp.MasterProfileID).UploadSharedCloudFile(mp);
        }

        /// <summary>
        /// A device that joined as a new member makes its master profile; one that joined an
        /// existing member adds itself to that member's devices. Its entry carries its public key.
        /// </summary>
        void EnsureOwnProfile()
        {
            var me = MasterProfile() ?? new MasterProfileSettings() { MasterProfileID = Settings.MasterProfileID, MasterProfileDisplayName = PaConstants.Client.UNNAMED };
            if (!me.MasterProfileDeviceProfiles.Any(d => d.DeviceProfileID.EqualsInsensitive(Settings.DeviceProfileID) && d.PublicKey != null))
            {
                me.MasterProfileDeviceProfiles.RemoveAll(d => d.DeviceProfileID.EqualsInsensitive(Settings.DeviceProfileID));
                me.MasterProfileDeviceProfiles.Add(new DeviceProfileInfo() { DeviceProfileID = Settings.DeviceProfileID, PublicKey = DeviceKey().ToXmlString(false) });
                UploadMasterProfile(me);
            }
        }

        /// <summary>
        /// The circle's settings as last synced or changed here, read from the local copy once.
        /// </summary>
        internal CircleSettings LocalCircleSettings()
        {
            return m_circleSettings ?? (m_circleSettings = LoadJson<CircleSettings>(PaConverters.GetLocalSysFilePathStatic(SharedSettingManager.GetSharedSettingsFileName(string.Empty), m_appFolder)));
        }

        /// <summary>
        /// Changes the shared circle settings under their lease. change says whether it changed
        /// them; false, and unreadable settings, upload nothing.
        /// </summary>
        internal bool ChangeCircleSettings(Func<CircleSettings, bool> change)
        {
            var file = new SoLockCloudFile<CircleSettings>(this, CloudFileType.CFT_CIRCLE_SETTINGS, string.Empty);
            if (!file.DownloadCloudFile(true, out CircleSettings cs, out bool missing) || !change(cs))
            {
                file.ReleaseLock();
                return false;
            }
            if (!file.UploadSharedCloudFile(cs))
            {
                return false;
            }
            m_circleSettings = cs;
            return true;
        }

        /// <summary>
        /// Renames the circle and sets its values (such as "imageB64") here and for every member;
        /// a circle dropped here is left as it is.
        /// </summary>
        public void UpdateCircle(string appID, string name, string description, Dictionary<string, string> strValuePairs)
        {
            if (m_dropped)
            {
                return;
            }
            Settings.DisplayName = name;
            Settings.Description = description;
            foreach (var kv in strValuePairs ?? new Dictionary<string, string>())
            {
                Settings.StrValuePairs[kv.Key] = kv.Value;
            }
            SaveJson(FilePath("settings.json"), Settings);
            if (CloudFS != null)
            {
                Task.Run(() => ChangeCircleSettings(cs =>
                {
                    cs.Name = name;
                    cs.Description = description;
                    cs.StrValuePairs = Settings.StrValuePairs;
                    return true;
                }));
            }
        }

        public void SetSyncPriority(SyncRelated.SyncPriority priority)
        {
            MessagePushPop?.SetPriority(priority);
        }

        /// <summary>
        /// True once this device has taken the whole circle from the cloud; always for a circle it
        /// made or keeps only here.
        /// </summary>
        public bool GetHasCompletedPvmSyncEver()
        {
            return Config == null || Config.HasCompletedPvmSyncEver;
        }
    }
}
