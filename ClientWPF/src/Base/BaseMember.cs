/*
 * Builds the member lists shown for a circle and for a topic, and removes members. LoadMembers
 * merges circle profiles that have a master profile in the host's peer cache with placeholder
 * members made from pending invites, which LoadPendingInvites converts from the host's invite
 * records. LoadCurrentTopicMembers does the same for the selected topic, but keeps profiles that
 * have no master profile. The static MemberModelToShow holds the selection that
 * RemoveCurrentSelectedMember acts on. GetMembersMentions turns profiles into script object
 * fragments, escaping each value through ScriptText.
 */
using ClientWPF.Models;
using MessagesPCL;
using Newtonsoft.Json;
using PAClientShared;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ClientWPF.Base
{
    public class BaseMember
    {
        /// <summary>
        /// The member chosen for display. RemoveCurrentSelectedMember removes this one, so it must
        /// be set before that call.
        /// </summary>
        public static MemberModel MemberModelToShow { get; set; }
        public static InviteModel InviteModelToShow { get; set; }

        /// <summary>
        /// The whole build sits in one try, so an exception stops it and returns the members added
        /// so far. For example, if LoadPendingInvites throws, the list holds all qualifying
        /// profiles but no invites.
        /// </summary>
        public static List<MemberModel> LoadMembers()
        {
            List<MemberModel> memberModelList = new List<MemberModel>();

            try
            {
                // ToList iterates a copy, so the loop does not enumerate the shared list itself.
                foreach (var profile in CircleMember.ProfilesMembersList.ToList())
                {
                    var member = new MemberModel { Profile = profile };
                    MasterProfileSettings memberMasterProfile = BaseValues.CurrentHost.PeerCache.GetMasterProfileByID(profile.ProfileId);

                    // Profiles with no master profile in the peer cache are left out entirely,
                    // unlike in LoadCurrentTopicMembers.
                    if (memberMasterProfile != null)
                    {
                        member.LastSeenDateTimeInDate = memberMasterProfile.DateLastWrittenUTC;
                        member.Status = "Active";
                        member.Permissions = profile.RoleType.ToString();
                        // Runs after LastSeenDateTimeInDate is assigned, so the profile receives
                        // whatever LastSeenDateTime reports for that date.
                        member.Profile.LastSeenDateTime = member.LastSeenDateTime;
                        memberModelList.Add(member);
                    }
                }

                foreach (var invite in LoadPendingInvites().ToList())
                {
                    // Each invite becomes a member with a placeholder profile. A null or empty
                    // invite name gives "Anonymous Invite", since null?.Length > 0 is false. A
                    // missing phone or email becomes an empty string.
                    var member = new MemberModel
                    {
                        Profile = new Profile
                        {
                            Name = invite.Name?.Length > 0 ? invite.Name : "Anonymous Invite",
                            Phone = invite.Phone ?? "",
                            Email = invite.Email ?? "",
                            DeviceIDs = null,
                            IsOnline = false,
                            ThumbnailString = BaseValues.UserImageDefaultBase64,
                            MasterProfileSettings = null,
                            LastSeenDateTime = " --- N/A ---"
                        },
                        IsInvite = true,
                        InviteModel = invite,
                        Status = "Invite Sent",
                        Permissions = " --- N/A ---"
                    };
                    memberModelList.Add(member);
                }
            }
            catch (Exception ex)
            {
                App.log.Error(EH.MethodName() + " - " + ex.Message);
                EH.StdLogException(App.log, ex);
            }

            return memberModelList;
        }

        public static List<MemberModel> LoadCurrentTopicMembers()
        {
            var memberModelList = new List<MemberModel>();

            // With no current topic, or a topic without its Topic object, an empty topic ID is
            // passed.
            var membersProfile = CircleMember.LoadTopicMembersByTopicID(BaseValues.CurrentTopic?.Topic?.TopicID ?? "");
            foreach (var profile in membersProfile)
            {
                var member = new MemberModel { Profile = profile };
                MasterProfileSettings memberMasterProfile = BaseValues.CurrentHost.PeerCache.GetMasterProfileByID(profile.ProfileId);

                // Without a master profile the member is still added, with Status and Permissions
                // left unset.
                if (memberMasterProfile != null)
                {
                    member.LastSeenDateTimeInDate = memberMasterProfile.DateLastWrittenUTC;
                    member.Status = "Active";
                    member.Permissions = profile.RoleType.ToString();
                }
                memberModelList.Add(member);
            }

            return memberModelList;
        }

        /// <summary>
        /// Returns false when there is no selected member or its profile ID is null. Otherwise it
        /// blocks until the host's RemoveMember result is available and returns it.
        /// </summary>
        public static bool RemoveCurrentSelectedMember()
        {
            if (MemberModelToShow?.Profile?.ProfileId == null)
                return false;

            return BaseValues.CurrentHost.RemoveMember(MemberModelToShow.Profile.ProfileId).Result;
        }

        public static bool RemoveMemberFromTopic(MemberModel memberModel, TopicModel topicModel)
        {
            bool result = false;
            try
            {
                // The value is discarded. If there is no current-user master profile, this line
                // throws and the method returns false.
                _ = BaseValues.CurrentHost.PeerCache.GetMasterProfileCurrentUser().MasterProfileID;

                var listToSend = new List<MemberManageTopic>();
                var dto = new MemberManageTopic
                {
                    Action = MemberManageAction.RemoveMember,
                    MemberMpfId = memberModel.Profile.ProfileId,
                    TopicId = topicModel.Topic.TopicID
                };

                listToSend.Add(dto);

                // The host takes a list of actions; here the list holds only the single
                // RemoveMember action for this member and topic.
                dtoResult manageResult = BaseValues.CurrentHost.TopicMembershipManage(listToSend);
                Logging.GetClassLogger("App").InfoFormat("{0} about to {1} for topic {2} - Result: {3}", EH.MethodName(), dto.Action, topicModel.Topic.DisplayName, manageResult.MessageText);
                // Any exception, including a null topic or profile, is logged and leaves result
                // false.
                result = manageResult.Result;
            }
            catch (Exception ex)
            {
                EH.StdLogException(Logging.GetClassLogger("App"), ex);
            }

            return result;
        }

        public static List<InviteModel> LoadPendingInvites()
        {
            List<InviteModel> invitesModelList = new List<InviteModel>();

            // There is no try here, so errors propagate to the caller; in LoadMembers they are
            // caught there.
            var pendingInvites = BaseValues.CurrentHost.GetPendingInvites();
            foreach (var invt in pendingInvites)
            {
                var invite = InviteModel.FromDtoInvite(invt);
                invitesModelList.Add(invite);
            }
            return invitesModelList;
        }

        /// <summary>
        /// Each profile becomes a "{...}," fragment, including a trailing comma after the last one.
        /// An empty list gives an empty string. Each value is escaped for its single-quoted script
        /// literal.
        /// </summary>
        public static string GetMembersMentions(List<Profile> membersProfile)
        {
            var stringBuilder = new StringBuilder();

            foreach (Profile item in membersProfile)
            {
                // Example: a profile ID "ab-12-cd" yields profileIdLucene "ab12cd", while
                // profileId keeps the dashes.
                var profileId = item.ProfileId.Replace("-", "");
                // Apostrophes become backticks before escaping, so "O'Neil" is emitted as O`Neil,
                // and its upper form as O`NEIL.
                var name = item.Name.Replace("'", "`");
                var picture = BaseImages.GetAvatarPath(item.ThumbnailString, item.ProfileId);
                stringBuilder.Append("{profileId:'")
                .Append(ScriptText(item.ProfileId))
                .Append("', profileIdLucene:'")
                .Append(ScriptText(profileId))
                .Append("', profileName:'")
                .Append(ScriptText(name))
                .Append("', profileNameUpper:'")
                .Append(ScriptText(name.ToUpper()))
                .Append("', profileImageUrl:'")
                .Append(ScriptText(picture))
                .Append("'}")
                .Append(",");
            }
            return stringBuilder.ToString();
        }

        /// <summary>
        /// The text escaped for a single-quoted script literal, without the quotes.
        /// </summary>
        private static string ScriptText(string text)
        {
            string quoted = JsonConvert.ToString(text, '\'', StringEscapeHandling.EscapeHtml);
            return quoted.Substring(1, quoted.Length - 2);
        }
    }
}
