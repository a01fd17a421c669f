using ClientWPF.Models;
using PAClientShared;
using System.Collections.Generic;
using System.Linq;

namespace ClientWPF.DataStore
{
    /// <summary>
    /// This user's devices in the current circle, after a row naming the circle.
    /// </summary>
    public class DeviceDataStore
    {
        public List<DeviceModel> Devices { get; private set; } = new List<DeviceModel>();

        public DeviceDataStore(CircleModel circle)
        {
        }

        public void SetCurrentHost(PrivAppHost host)
        {
            Devices = new[] { new DeviceModel(true, host.Settings.DisplayName, null, host) }
                .Concat(host.MasterProfile().MasterProfileDeviceProfiles.Select(d => new DeviceModel(false, d.DeviceProfileID, d.DeviceProfileID, host)))
                .ToList();
        }
    }
}
