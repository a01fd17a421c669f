/*
 * Profile models a person or chat group for the WPF client. It can be built by copying another
 * Profile, from MasterProfileSettings, or empty with the default user image. The
 * MasterProfileSettings constructor fills the display fields, falls back to a generated identicon
 * when no thumbnail is supplied, and turns the last-write time into a last-seen label. Devices are
 * kept both as a list and as a dictionary keyed by device profile ID, and role properties are
 * worked out again on every read from ProfileId through BaseRoles.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ClientWPF.Base;
using PAClientShared;

namespace ClientWPF.Models
{
    public class Profile : BaseModel
    {

        private string _thumbnailString;
        private List<DeviceProfileInfo> _deviceIDs;
        public bool IsTypeChatGroup { get; set; } = false;




        public event PropertyChangedEventHandler PropertyChanged;


        public string ProfileId    { get; set; } = ""; //this is the master profile ID
        public string Name         { get; set; } = ""; //this is display name.
        public string Username     { get; set; } = "";
        public string Email        { get; set; } = "";
        public string Phone        { get; set; } = "";


        /// <summary>
        /// A null argument leaves every field at its default, so ThumbnailString stays null here.
        /// The DeviceIDs list reference is shared with the source, but assigning it rebuilds this
        /// instance's own dictionary.
        /// </summary>
        public Profile(Profile profile)
        {
            if (profile != null)
            {

                IsOnline           = profile.IsOnline;
                ProfileId          = profile.ProfileId;
                Name               = profile.Name;
                Username           = profile.Username;
                Email              = profile.Email;
                Phone              = profile.Phone;
                LastSeenDateTime   = profile.LastSeenDateTime;
                ThumbnailString    = profile.ThumbnailString;
                DeviceIDs          = profile.DeviceIDs;
                MasterProfileSettings = profile.MasterProfileSettings;
            }
        }

        public Profile(MasterProfileSettings mpf)
        {
            Name        = mpf.MasterProfileDisplayName;
            Username    = mpf.MasterProfileUserName;
            Email       = mpf.MasterProfileEmail;
            Phone       = mpf.MasterProfilePhone;
            ProfileId   = mpf.MasterProfileID;

            IsOnline    = mpf.Online;
            MasterProfileSettings = mpf;
            // This assignment goes through the DeviceIDs setter, so DeviceIDsDict is built here
            // too.
            DeviceIDs   = MasterProfileSettings.MasterProfileDeviceProfiles;

            if (mpf.MasterProfileImageThumbnailBase64.IsNullEmpty())
                ThumbnailString = BaseUtils.ImageToBase64(BaseProfile.GetGenerateIdentIcon(mpf.MasterProfileDisplayName));
            else
                ThumbnailString = mpf.MasterProfileImageThumbnailBase64;

            // Every branch below overwrites this raw string. Online wins and shows "Online Now". A
            // year before 2000 is treated as never written, so the label is built from the current
            // time instead of the stored date.
            LastSeenDateTime = mpf.DateLastWrittenUTC.ToString();
            if (IsOnline)
                LastSeenDateTime = "Online Now";
            else
            if (mpf.DateLastWrittenUTC.Year < 2000)
                LastSeenDateTime = BaseUtils.GetDayMessages(DateTime.Now);
            else
                LastSeenDateTime = BaseUtils.GetDayMessages(mpf.DateLastWrittenUTC);
        }
        
        public Profile()
        {
            ThumbnailString = BaseValues.UserImageDefaultBase64;
        }


        public string UserID
        {
            // This is the first device profile's ID. It is an empty string when there are no
            // settings or no device profiles.
            get => MasterProfileSettings?.MasterProfileDeviceProfiles?.FirstOrDefault()?.DeviceProfileID ?? "";
        }

        public bool IsOnline   { get; set; }
        public string LastSeenDateTime   { get; set; }
        
        public string ThumbnailString
        {
            get => _thumbnailString;
            set
            {
                _thumbnailString = value;
                RaisePropertyChanged("ThumbnailString");
            }
        }

        public List<DeviceProfileInfo> DeviceIDs
        {
            get => _deviceIDs;
            set
            {
                _deviceIDs = value;
                // A null list leaves the dictionary null. Duplicate device profile IDs make
                // ToDictionary throw after _deviceIDs has already been replaced.
                DeviceIDsDict = value?.ToDictionary(d => d.DeviceProfileID);
            }
        }

        public IDictionary<string, DeviceProfileInfo> DeviceIDsDict { get; set; }
        
        /// <summary>
        /// True when any device profile in the settings has the same ID as the current user's
        /// UserID.
        /// </summary>
        public bool IsOwner => MasterProfileSettings?.MasterProfileDeviceProfiles?.FirstOrDefault(f => f.DeviceProfileID == BaseValues.MyProfile?.UserID) != null;
        public bool IsMember => RoleType == BaseRoles.RoleType.Member;
        public bool IsGuest => RoleType == BaseRoles.RoleType.Guest;

        public MasterProfileSettings MasterProfileSettings { get; set; }
        /// <summary>
        /// An empty ProfileId counts as Member without a BaseRoles lookup.
        /// </summary>
        public BaseRoles.RoleType RoleType => 
            ProfileId == "" 
                ? BaseRoles.RoleType.Member 
                : BaseRoles.GetRoleOnCurrentHostForProfileID(ProfileId);

        public bool AmICircleOwner => RoleType == BaseRoles.RoleType.Owner;


        /// <summary>
        /// Matching the master profile ID itself counts as a match. When DeviceIDs is null, it is
        /// filled lazily from the settings, which also builds DeviceIDsDict. Otherwise the list is
        /// scanned in order and the scan stops at the first match.
        /// </summary>
        public bool IsThisOneOfMyDevices(string deviceID)
        {
            var b = false;

            if (deviceID == ProfileId)
                return true;

            if (DeviceIDs == null)
            {
                if (MasterProfileSettings != null && MasterProfileSettings.MasterProfileDeviceProfiles != null)
                    DeviceIDs = MasterProfileSettings.MasterProfileDeviceProfiles;
                else 
                    return false;
            }

            foreach (var d in DeviceIDs)
            {
                if (d.DeviceProfileID == deviceID)
                {
                    b = true;
                    break;
                }
            }
            return b;
        }

    }
}
