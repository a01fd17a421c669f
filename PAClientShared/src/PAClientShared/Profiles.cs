/*
 * Holds a circle's master profiles in a case-insensitive dictionary filled from the mpf-*.json
 * files in the host's app folder. Each saved profile is written to its own file before its cached
 * entry is replaced. Lookups by master ID also set Online from last access times fetched from the
 * host's MessagePushPop in the background, at most once a minute. The dictionary doubles as the
 * lock for reloads, lookups and saves.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace PAClientShared
{
    public class DeviceProfileInfo
    {
        public string DeviceProfileID { get; set; }
        public string PublicKey { get; set; }
    }

    /// <summary>
    /// One member of a circle: the person behind one or more device profiles.
    /// </summary>
    public class MasterProfileSettings
    {
        public string MasterProfileID { get; set; }
        public string MasterProfileDisplayName { get; set; }
        public string MasterProfileUserName { get; set; }
        public string MasterProfileEmail { get; set; }
        public string MasterProfilePhone { get; set; }
        public string MasterProfileImageThumbnailBase64 { get; set; }
        /// <summary>
        /// Starts empty so the device scans and MarkOnline can enumerate it without a null check.
        /// </summary>
        public List<DeviceProfileInfo> MasterProfileDeviceProfiles { get; set; } = new List<DeviceProfileInfo>();
        /// <summary>
        /// Stamped by SaveMasterProfile just before the file is written, so the stored copy carries
        /// its own write time.
        /// </summary>
        public DateTime DateLastWrittenUTC { get; set; }

        /// <summary>
        /// Seen by the circle's service in the last five minutes; not stored.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public bool Online { get; set; }

        public static string GetMasterProfileFileName(string masterProfileID)
        {
            // Passed "*", this yields the pattern mpf-*.json that Reload hands to
            // Directory.GetFiles; for ID abc it yields mpf-abc.json.
            return "mpf-" + masterProfileID + ".json";
        }
    }

    /// <summary>
    /// The master profiles of a circle's members, one file each in the host's app folder.
    /// </summary>
    public class PeerCache
    {
        readonly PrivAppHost m_host;
        /// <summary>
        /// Replaced whole by the fetch continuation and never changed in place, so a reader that
        /// copied the reference sees one consistent map.
        /// </summary>
        Dictionary<string, DateTime> m_lastAccess = new Dictionary<string, DateTime>();
        /// <summary>
        /// MinValue makes the first MarkOnline start a fetch.
        /// </summary>
        DateTime m_lastAccessRead = DateTime.MinValue;
        /// <summary>
        /// Keyed ignoring case, and also the lock object for every access.
        /// </summary>
        readonly Dictionary<string, MasterProfileSettings> m_profiles = new Dictionary<string, MasterProfileSettings>(StringComparer.OrdinalIgnoreCase);

        public PeerCache(PrivAppHost host)
        {
            m_host = host;
            Reload();
        }

        public void Reload()
        {
            lock (m_profiles)
            {
                // Clearing first drops profiles whose files are gone; two files whose IDs differ
                // only in case leave whichever is read last.
                m_profiles.Clear();
                foreach (string f in Directory.GetFiles(m_host.GetAppFolder(), MasterProfileSettings.GetMasterProfileFileName("*")))
                {
                    var mp = PrivAppHost.LoadJson<MasterProfileSettings>(f);
                    m_profiles[mp.MasterProfileID] = mp;
                }
            }
        }

        public MasterProfileSettings GetMasterProfileByID(string masterProfileID)
        {
            lock (m_profiles)
            {
                // A null ID becomes the empty string because Dictionary throws on a null key.
                m_profiles.TryGetValue(masterProfileID ?? string.Empty, out MasterProfileSettings mp);
                if (mp != null)
                {
                    MarkOnline(mp);
                }
                return mp;
            }
        }

        /// <summary>
        /// Sets Online from the members' last access times, read again in the background at most once a minute.
        /// </summary>
        void MarkOnline(MasterProfileSettings mp)
        {
            DateTime now = G.TimeFix.UtcNow;
            // The stamp is set before the call, so lookups in the next minute keep the old map
            // instead of starting more fetches.
            if (m_host.MessagePushPop != null && now - m_lastAccessRead > TimeSpan.FromMinutes(1))
            {
                m_lastAccessRead = now;
                // Not awaited, so this lookup still uses the previous times; a faulted or
                // cancelled fetch or a null result keeps the old map.
                m_host.MessagePushPop.GetLastAccessTimes().ContinueWith(t =>
                {
                    if (t.Status == TaskStatus.RanToCompletion && t.Result != null)
                    {
                        m_lastAccess = new Dictionary<string, DateTime>(t.Result, StringComparer.OrdinalIgnoreCase);
                    }
                });
            }
            var lastAccess = m_lastAccess;
            // For example, a device seen 3 minutes ago makes the profile online; if every ID is
            // unseen or older than 5 minutes, it is offline. Null IDs are skipped.
            mp.Online = mp.MasterProfileDeviceProfiles.Select(d => d.DeviceProfileID).Concat(new[] { mp.MasterProfileID })
                .Any(id => id != null && lastAccess.TryGetValue(id, out DateTime t) && now - t < TimeSpan.FromMinutes(5));
        }

        public MasterProfileSettings GetMasterProfileForDeviceID(string deviceProfileID)
        {
            lock (m_profiles)
            {
                return m_profiles.Values.FirstOrDefault(mp => mp.MasterProfileDeviceProfiles.Any(d => d.DeviceProfileID.EqualsInsensitive(deviceProfileID)));
            }
        }

        public MasterProfileSettings GetMasterProfileCurrentUser()
        {
            return GetMasterProfileByID(m_host.Settings.MasterProfileID);
        }

        public void SaveMasterProfile(MasterProfileSettings mp)
        {
            mp.DateLastWrittenUTC = G.TimeFix.UtcNow;
            PrivAppHost.SaveJson(PaConverters.GetLocalSysFilePathStatic(MasterProfileSettings.GetMasterProfileFileName(mp.MasterProfileID), m_host.GetAppFolder()), mp);
            lock (m_profiles)
            {
                m_profiles[mp.MasterProfileID] = mp;
            }
        }

        /// <summary>
        /// True for the current user's master profile ID or one of its device profile IDs.
        /// </summary>
        public bool IsCurrentUser(string id)
        {
            MasterProfileSettings me = GetMasterProfileCurrentUser();
            // The settings checks hold even when no profile of the current user is cached; the
            // device list adds the user's other devices.
            return id.EqualsInsensitive(m_host.Settings.DeviceProfileID) || id.EqualsInsensitive(m_host.Settings.MasterProfileID)
                || (me != null && me.MasterProfileDeviceProfiles.Any(d => d.DeviceProfileID.EqualsInsensitive(id)));
        }
    }
}
