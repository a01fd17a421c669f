/*
 * Supplies role options with their labels. GetPermissions lists Guest, Member and Owner in that
 * order, each labelled by GetPermissionByType.
 */
using ClientWPF.Base;
using System.Collections.Generic;

namespace ClientWPF.Models
{
    public class PermissionsModel
    {
        public BaseRoles.RoleType TypePermissions { get; set; }
        public string Permission { get; set; }

        public List<PermissionsModel> GetPermissions() {
            return new List<PermissionsModel>() {
                new PermissionsModel() {TypePermissions = BaseRoles.RoleType.Guest, Permission = GetPermissionByType(BaseRoles.RoleType.Guest), },
                new PermissionsModel() {TypePermissions = BaseRoles.RoleType.Member, Permission = GetPermissionByType(BaseRoles.RoleType.Member), },
                new PermissionsModel() {TypePermissions = BaseRoles.RoleType.Owner, Permission = GetPermissionByType(BaseRoles.RoleType.Owner), },
            };
        }

        public string GetPermissionByType(BaseRoles.RoleType type)
        {
            switch (type) {
                case BaseRoles.RoleType.Member:
                    return "Member (cannot manage members)";
                case BaseRoles.RoleType.Guest:
                    return "Guest (cannot download or edit files)";
                case BaseRoles.RoleType.Owner:
                    return "Owner (full control)";
            }
            // Any other RoleType value falls back to the Guest label.
            return "Guest (cannot download or edit files)";
        }
    }
}
