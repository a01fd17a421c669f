/*
 * Display model for a pending invite, copied from a dtoInvite with the source kept in DtoInvite.
 * The date strings are computed on each read.
 */
namespace ClientWPF.Models
{
    public class InviteModel
    {
        public string Name { get; set; }
        public string Email { get; set; }
        public string Phone { get; set; }
        public string InviteID { get; set; }
        public string AuthCode { get; set; }
        public System.Drawing.Image QrCode { get; set; }
        public System.DateTime CreatedDate { get; set; }
        public string CreatedDateStr { get { return  BaseUtils.GetDayMessages(CreatedDate); } }
        public System.DateTime ExpireDate { get; set; }
        public string ExpireDateStr { get { return ExpireDate.ToShortDateString(); } }
        public PAClientShared.dtoInvite DtoInvite { get; set; }

        /// <summary>
        /// Phone takes the inviter's phone. Dates stay as the UTC values given, and QrCode is not
        /// set here.
        /// </summary>
        public static InviteModel FromDtoInvite(PAClientShared.dtoInvite dtoInvite) {
            return new InviteModel {
                Name = dtoInvite.InviteeName,
                Email = dtoInvite.EmailAddress,
                Phone = dtoInvite.InviterPhone,
                InviteID = dtoInvite.InviteID,
                AuthCode = dtoInvite.AuthCode,
                CreatedDate = dtoInvite.DateCreatedUTC,
                ExpireDate = dtoInvite.DateExpiresUTC,
                DtoInvite = dtoInvite
            }; 
        }
    }
}
