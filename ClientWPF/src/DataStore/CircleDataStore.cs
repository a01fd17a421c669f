using ClientWPF.Models;
using PAClientShared;
using System.Collections.Generic;

namespace ClientWPF.DataStore
{
    /// <summary>
    /// The circles of this device, as listed in the views.
    /// </summary>
    public class CircleDataStore
    {
        public List<CircleModel> AllListLicenseCirclesForView { get; private set; } = new List<CircleModel>();

        public void SetListCircles(List<PrivAppHost> hosts)
        {
            AllListLicenseCirclesForView = BaseCircle.GetCirclesFromAppHost(hosts);
        }
    }
}
