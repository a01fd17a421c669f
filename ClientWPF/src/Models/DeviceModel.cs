/*
 * Holds one device entry, its name, ID, owning PrivAppHost and IsCircle flag, all set together by
 * the constructor.
 */
using PAClientShared;

namespace ClientWPF.Models
{
    public class DeviceModel
    {
        public bool IsCircle { get; set; }
        public string Name { get; set; }
        public string DeviceID { get; set; }
        public PrivAppHost Host { get; set; }
        public DeviceModel(bool isCircle, string name, string deviceID, PrivAppHost host) {
            IsCircle = isCircle;
            Name = name;
            DeviceID = deviceID;
            Host = host;
        }
    }
}
