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
        private CircleModel _circle;

        public List<DeviceModel> Devices { get; private set; } = new List<DeviceModel>();

        public DeviceDataStore(CircleModel circle)
        {
            _circle = circle;
        }

        public void SetCurrentHost(PrivAppHost host)
        {
            _circle = new CircleModel(host);
            Devices = new[] { new DeviceModel(true, _circle.Name, null, host) }
                .Concat(host.MasterProfile().MasterProfileDeviceProfiles.Select(d => new DeviceModel(false, d.DeviceProfileID, d.DeviceProfileID, host)))
                .ToList();
        }
    }
}
