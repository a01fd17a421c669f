/*
 * Reads and writes a profile's role on a circle host. The role is kept as a tag of the form
 * <C!role!!Name!C> among the profile's tags. GetRoleForProfile answers from RoleDic first, then
 * treats a profile holding the host's publisher device as Owner, then takes the last role tag,
 * defaulting to Member. The convenience overloads all funnel into it. SetRoleForProfile replaces
 * every role tag with one new tag and caches the role only when the host accepts the write;
 * CleanRoleDic empties the cache.
 */
using ClientWPF.Models;
using PAClientShared;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ClientWPF.Base
{
    /// <summary>
    /// Roles are stored as tags on each profile and cached per host and profile ID in RoleDic.
    /// </summary>
    public static class BaseRoles
    {
        #region Members & Properties

        /// <summary>
        /// Keyed "AppID|ProfileId"; with a null host the key becomes "|ProfileId". Entries stay
        /// until CleanRoleDic runs or the role is set again.
        /// </summary>
        private static Dictionary<string, RoleType> RoleDic { get; set; } = new Dictionary<string, RoleType>();

        public enum RoleType
        {
            Owner = 999,
            Member = 950,
            Guest = 900
        }

        #endregion

        #region Functions
        public static void CleanRoleDic() => RoleDic.Clear();

        public static RoleType GetRoleOnCurrentHostForProfileID(string profileID)
        {
            return GetRoleOnHostForProfileID(BaseValues.CurrentHost, profileID);
        }

        public static RoleType GetRoleOnHostForProfileID(PrivAppHost host, string profileID)
        {
            // Loads the profile by ID first, so the cache key uses the loaded profile's ID.
            Profile profile = BaseProfile.LoadProfileFromID(profileID);
            return GetRoleForProfile(host, profile);
        }

        public static RoleType GetRoleOnCurrentHostForProfile(Profile userProfile)
        {
            return GetRoleForProfile(BaseValues.CurrentHost, userProfile);
        }

        public static RoleType GetRoleForProfile(PrivAppHost host, Profile userProfile)
        {
            var roleKey = host?.AppID + "|" + userProfile.ProfileId;

            if (RoleDic.ContainsKey(roleKey) && RoleDic.TryGetValue(roleKey, out RoleType roleTypeTemp))
            {
                return roleTypeTemp;
            }

            // An Owner result is cached and skips reading tags.
            if (host != null && userProfile.IsThisOneOfMyDevices(host.Settings.PublisherUID))
            {
                RoleDic[roleKey] = RoleType.Owner;
                return RoleType.Owner;
            }

            var role = RoleType.Member;
            try
            {
                if (host != null)
                {
                    var profileTags = host.GetTags(userProfile.ProfileId);
                    if (profileTags != null && profileTags.Count > 0)
                    {
                        // When there are several role tags, the last one in tag order decides.
                        var roleTag = profileTags.Where(x => IsRoleElement(x)).LastOrDefault();
                        if (roleTag != null)
                        {
                            role = GetTheRoleFromTag(roleTag);
                        }
                    }
                }
                // Add throws when the key is already present. That exception is swallowed, and the
                // role computed here is still returned.
                try
                {
                    RoleDic.Add(roleKey, role);
                }
                catch (Exception)
                {
                }
            }
            catch (Exception ex)
            {
                // If GetTags throws, the role stays Member and nothing is cached, so the next call
                // asks the host again.
                Logging.GetClassLogger("App").Error(EH.MethodName() + " - " + ex.Message);
                EH.StdLogException(Logging.GetClassLogger("App"), ex);
            }

            return role;
        }

        public static bool SetRoleOnCurrentHostForProfile(Profile userProfile, RoleType roleType)
        {
            return SetRoleForProfile(BaseValues.CurrentHost, userProfile, roleType);
        }

        public static bool SetRoleForProfile(PrivAppHost host, Profile userProfile, RoleType roleType)
        {
            //only owners can change roles of members
            if (BaseValues.MyProfile.RoleType != RoleType.Owner)
            {
                //raise alert message
                BaseUtils.ShowAlert("Only Circle owners can change roles", "Not allowed");
                return false;
            }

            // The cache entry is removed before writing. A failed write then leaves no old role
            // cached, and the next read goes back to the tags.
            var roleKey = host?.AppID + "|" + userProfile.ProfileId;
            if (RoleDic.ContainsKey(roleKey))
            {
                RoleDic.Remove(roleKey);
            }

            bool success = false;
            if (host != null)
            {
                var profileTags = host.GetTags(userProfile.ProfileId);
                if (profileTags != null && profileTags.Count > 0)
                {
                    // Removing every role tag before adding one leaves a single role tag on the
                    // profile.
                    profileTags.RemoveAll(x => IsRoleElement(x));
                }
                if (profileTags == null)
                {
                    profileTags = new List<string>();
                }

                //add role tag
                profileTags.Add(GetTagForRole(roleType));

                //get roles topic
                var rolesTopic = "87654321-a314-4202-b959-c981a6bc3c24";

                //set profile tags
                success = (host.SetTags(rolesTopic, userProfile.ProfileId, profileTags.ToArray()) != null);
            }

            // Success means SetTags returned non-null, and only then is the new role cached. A
            // null host always yields false.
            if (success)
            {
                RoleDic[roleKey] = roleType;
            }

            return success;
        }

        private static string GetTagForRole(RoleType roleType)
        {
            return "<C!role!!" + roleType.ToString() + "!C>";
        }

        private static bool IsRoleElement(string s)
        {
            return (s.StartsWith("<C!role!!"));
        }

        private static RoleType GetTheRoleFromTag(string s)
        {
            // Strips the prefix and, through ChopLastChars(3), the trailing characters, so
            // <C!role!!Guest!C> gives Guest. A tag that fails to parse leaves roleType at its
            // default 0, which is none of the named roles.
            Enum.TryParse(s.Substring("<C!role!!".Length).ChopLastChars(3), out RoleType roleType);
            return roleType;
        }
        #endregion
    }
}
