using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace PAClientShared
{
    public class DeviceProfileInfo
    {
        public string DeviceProfileID { get; set; }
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
        public List<DeviceProfileInfo> MasterProfileDeviceProfiles { get; set; } = new List<DeviceProfileInfo>();
        public DateTime DateLastWrittenUTC { get; set; }

        public static string GetMasterProfileFileName(string masterProfileID)
        {
            return "mpf-" + masterProfileID + ".json";
        }
    }

    /// <summary>
    /// The master profiles of a circle's members, one file each in the host's app folder.
    /// </summary>
    public partial class PeerCache
    {
        readonly PrivAppHost m_host;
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
                m_profiles.TryGetValue(masterProfileID ?? string.Empty, out MasterProfileSettings mp);
                return mp;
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
            return id.EqualsInsensitive(m_host.Settings.DeviceProfileID) || id.EqualsInsensitive(m_host.Settings.MasterProfileID)
                || (me != null && me.MasterProfileDeviceProfiles.Any(d => d.DeviceProfileID.EqualsInsensitive(id)));
        }
    }
}
