/*
 * Adapts the member dialog to the circle. Removal uses the circle's label, rule and dialog, and
 * Role lists the permissions and writes a changed role to the current host.
 */
using ClientWPF.Base;
using ClientWPF.Models;
using Prism.Services.Dialogs;
using System.Collections.Generic;

namespace ClientWPF.ViewModels.Members
{
    /// <summary>
    /// A member or pending invite of the circle: its role, set by the circle's owner, and its
    /// removal from the circle.
    /// </summary>
    public class CircleMemberDetailsViewModel : MemberDetailsViewModel
    {
        public List<PermissionsModel> Roles { get; } = new PermissionsModel().GetPermissions();
        /// <summary>
        /// Invites have no role to change, and only the circle's owner may set roles.
        /// </summary>
        public bool CanChangeRole => !Member.IsInvite && BaseValues.MyProfile.AmICircleOwner;
        /// <summary>
        /// Pending invites cannot be removed here, even when the member allows removal from the
        /// circle.
        /// </summary>
        public override bool CanRemove => Member.CanLeaveRemoveFromCircle && !Member.IsInvite;
        public override string RemoveLabel => Member.LabelRemoveFromCircle;
        protected override string RemoveDialog => BaseNavigation.Dialogs.MemberRemoveFromCircleView;

        public CircleMemberDetailsViewModel(IDialogService dialogService) : base(dialogService)
        {
        }

        public BaseRoles.RoleType Role
        {
            get => Member.Profile.RoleType;
            set
            {
                // Only a real change is written. When the host accepts it, the circle members are
                // loaded again.
                if (value != Member.Profile.RoleType && BaseRoles.SetRoleOnCurrentHostForProfile(Member.Profile, value))
                    BaseProfile.LoadCircleMembers();
                // Raised every time, so a refused choice makes the box show the profile's role
                // again.
                RaisePropertyChanged();
            }
        }
    }
}
