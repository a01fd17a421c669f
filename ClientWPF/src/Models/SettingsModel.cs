/*
 * Notification preferences, one set for all computers and one for all mobile devices.
 */
using ClientWPF.Base;
using PAClientShared;
using static ClientWPF.eNums;

namespace ClientWPF.Models
{
    public class SettingsModel
    {
        public NotificationSettings ComputerNotificationSettings { get; set; }
        public NotificationSettings MobileNotificationSettings { get; set; }

        /// <summary>
        /// Only TypeDevice is set; the flags start false and Keyword starts null.
        /// </summary>
        public SettingsModel() {
            ComputerNotificationSettings = new NotificationSettings() { TypeDevice = eNums.TypeDevice.AllComputer  };
            MobileNotificationSettings = new NotificationSettings() { TypeDevice = eNums.TypeDevice.AllMobile };
        }
    }

    public class NotificationSettings
    {
        public eNums.TypeNotification TypeNotification { get; set; }
        public eNums.TypeDevice TypeDevice { get; set; }
        public bool Notification { get; set; }
        public bool PlaySound { get; set; }
        public string Keyword { get; set; }
    }
}
