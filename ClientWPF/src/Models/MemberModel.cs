/*
 * Display model for one circle member or pending invite. It derives permission flags, action
 * labels and last-seen text from the Profile, the optional InviteModel and the current user's
 * profile.
 */
using ClientWPF.Base;
using PAClientShared;
using System;

namespace ClientWPF.Models
{
    public class MemberModel
    {
        public Profile Profile { get; set; }
        public string Name { get { return Profile?.Name??""; } }
        public string Status { get; set; } = "";
        public string Permissions { get; set; } = "";
        public bool IsInvite { get; set; }
        public InviteModel InviteModel { get; set; }
        public DateTime LastSeenDateTimeInDate { get; set; } = DateTime.Now;
        public bool AmICircleOwner { get { return BaseValues.MyProfile.AmICircleOwner; } }

        bool? _CanLeaveRemoveFromCircle = null;
        public bool CanLeaveRemoveFromCircle
        {
            get {
                if(this._CanLeaveRemoveFromCircle==null) {
                    this._CanLeaveRemoveFromCircle = this.AmICircleOwner || BaseProfile.IsThisOneOfMyDevices(this.Profile.ProfileId) ||
                                                     (this.InviteModel != null && this.InviteModel.DtoInvite != null && BaseProfile.IsThisOneOfMyDevices(this.InviteModel.DtoInvite.InviterID));
                }
                return (bool)this._CanLeaveRemoveFromCircle;
            }
        }
        public bool CanLeaveRemoveFromTopic {
            // Pending invites, which have an InviteModel, cannot be removed from a topic.
            get { return this.InviteModel == null; }
        }

        public string LabelRemoveFromTopic {
            get {
                return BaseProfile.IsThisOneOfMyDevices(this.Profile.ProfileId)?"Leave Topic": "Remove from Topic";
            }
        }
        public string LabelRemoveFromCircle
        {
            get {
                // An invite with its dto takes precedence and gets "Revoke Invite".
                if(this.InviteModel!=null && this.InviteModel.DtoInvite!=null) {
                    return "Revoke Invite";
                }
                return BaseProfile.IsThisOneOfMyDevices(this.Profile.ProfileId) ? "Leave Circle" : "Remove from Circle";
            }
        }
        /// <summary>
        /// A year before 2000 shows the current time. While the member is online,
        /// LastSeenDateTimeInDate is refreshed to now, so after going offline it shows the last
        /// read at which they were online. The setter ignores values.
        /// </summary>
        public string LastSeenDateTime {
            get {
                if (this.LastSeenDateTimeInDate.Year < 2000) {
                    return BaseUtils.GetDayMessages(DateTime.Now);
                }
                if (this.Profile.IsOnline) {
                    this.LastSeenDateTimeInDate = DateTime.Now;
                    return "Online Now";
                }
                return BaseUtils.GetDayMessages(LastSeenDateTimeInDate);
            }
            set { }
        }
        public string RemoveOrLeaveTitle
        {
            get {
                return BaseProfile.IsThisOneOfMyDevices(this.Profile.ProfileId) ? "Leave Circle" : "Remove from Circle";
            }
        }
    }
}
