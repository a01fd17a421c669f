using MessagesPCL;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace PAClientShared
{
    public partial class PrivAppHost
    {
        /// <summary>
        /// The members on the roster of the circle's shared settings.
        /// </summary>
        public List<string> GetActiveCircleMembersMasterProfileIDs()
        {
            return LocalCircleSettings().MemberRoster.Select(m => m.MJS_MasterProfileID).ToList();
        }

        /// <summary>
        /// The circle's members in the topic; every member is in the default topic.
        /// </summary>
        public List<string> GetMemberMasterProfileIDs(TopicPublicSettings topic)
        {
            var active = GetActiveCircleMembersMasterProfileIDs();
            return topic.IsDefaultChannel ? active : topic.MembersMasterProfileIDs.Where(id => active.Contains(id, StringComparer.OrdinalIgnoreCase)).ToList();
        }

        /// <summary>
        /// True when the topic is open to the member: a public topic, the default topic or one
        /// whose members include it.
        /// </summary>
        internal static bool IsOpenTo(TopicPublicSettings topic, string masterProfileID)
        {
            return topic.IsPublic || topic.IsDefaultChannel || topic.MembersMasterProfileIDs.Contains(masterProfileID, StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// True when the message may be taken in: its sender, when known here, was on the circle's
        /// roster and its topic open to it when it was sent (it is now, or it left after).
        /// </summary>
        bool IsFromMember(MessageWithUserID msg)
        {
            var mp = PeerCache.GetMasterProfileForDeviceID(msg.UserID);
            var topic = GetMergedTopicByID(msg.ChannelID);
            if (mp == null || topic == null)
            {
                return mp == null;
            }
            string id = mp.MasterProfileID;
            return (GetActiveCircleMembersMasterProfileIDs().Contains(id, StringComparer.OrdinalIgnoreCase) || msg.MsgTime < LeftAt(LocalCircleSettings().MembersLeft, id))
                && (IsOpenTo(topic.PublicSettings, id) || msg.MsgTime < LeftAt(topic.PublicSettings.MembersLeft, id));
        }

        /// <summary>
        /// When the member left, or DateTime.MinValue when that is not known.
        /// </summary>
        static DateTime LeftAt(Dictionary<string, DateTime> membersLeft, string masterProfileID)
        {
            return membersLeft.FirstOrDefault(l => l.Key.EqualsInsensitive(masterProfileID)).Value;
        }

        /// <summary>
        /// Takes the member off the circle's roster, for every member, noting when it left.
        /// </summary>
        public Task<bool> RemoveMember(string masterProfileID)
        {
            DateTime left = G.TimeFix.UtcNow;
            return Task.Run(() => ChangeCircleSettings(cs =>
            {
                if (cs.MemberRoster.RemoveAll(m => m.MJS_MasterProfileID.EqualsInsensitive(masterProfileID)) == 0)
                {
                    return false;
                }
                cs.MembersLeft[masterProfileID] = left;
                return true;
            }));
        }
    }

    public partial class PaConverters
    {
        public static string GetUserNameForDeviceProfileID(PrivAppHost host, string deviceProfileID)
        {
            MasterProfileSettings mp = host.PeerCache.GetMasterProfileForDeviceID(deviceProfileID);
            return mp == null ? string.Empty : mp.MasterProfileUserName.IsNullEmpty() ? mp.MasterProfileDisplayName : mp.MasterProfileUserName;
        }
    }

    public static partial class UserInterfaceShared
    {
        /// <summary>
        /// Sets the current user's name, user name, email, phone and picture from the profile
        /// form's keys and shares the master profile with the circle.
        /// </summary>
        public static dtoResult SetCurrentUserProfileProperties(PrivAppHost host, Dictionary<string, object> props)
        {
            var r = new dtoResult();
            MasterProfileSettings mp = host.MasterProfile();
            string Prop(string key, string current) => props.TryGetValue(key, out object v) ? v as string : current;
            mp.MasterProfileDisplayName = Prop("builtin-fullname", mp.MasterProfileDisplayName);
            mp.MasterProfileUserName = Prop("builtin-username", mp.MasterProfileUserName);
            mp.MasterProfileEmail = Prop("builtin-email", mp.MasterProfileEmail);
            mp.MasterProfilePhone = Prop("builtin-phone", mp.MasterProfilePhone);
            mp.MasterProfileImageThumbnailBase64 = Prop("UserProfileImgCropped", mp.MasterProfileImageThumbnailBase64);
            if (host.CloudFS == null)
            {
                host.PeerCache.SaveMasterProfile(mp);
            }
            else if (!host.UploadMasterProfile(mp))
            {
                r.Failed("The profile could not be shared with the circle.");
                return r;
            }
            r.Succeeded();
            return r;
        }
    }
}
