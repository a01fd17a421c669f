using MessagesPCL;
using Newtonsoft.Json;
using System;

namespace PAClientShared
{
    public class CircleCreate
    {
        /// <summary>
        /// Has the service create the circle (its storage and topic) with the given ID, or with a new
        /// one when circleID is empty. The service's JSON answer is returned; a licence the service
        /// refuses gives Result false.
        /// </summary>
        public static dtoResult ProvisionAzureNewCircle_Shared(string settingsFile, IPAWebService ws, string userID, string circleID, string userPubKey, string circlePubKey, string customerID, string customerAuthToken, CircleSAS csas)
        {
            string json = circleID.IsNullEmpty()
                ? ws.CreateCircle(userID, userPubKey, circlePubKey, customerID, customerAuthToken)
                : ws.CreateCircleWithID(userID, circleID, userPubKey, circlePubKey, customerID, customerAuthToken);
            return JsonConvert.DeserializeObject<dtoResult>(json);
        }
    }

    /// <summary>
    /// After a failed network call the device counts as offline for a minute; then calls are tried again.
    /// </summary>
    public class OnlineStatusOracle
    {
        public static OnlineStatusOracle Instance { get; } = new OnlineStatusOracle();

        DateTime m_lastFailureUtc = DateTime.MinValue;

        public bool IsDeviceLikelyOnline()
        {
            return DateTime.UtcNow - m_lastFailureUtc > TimeSpan.FromMinutes(1);
        }

        public void NetCallReportSuccess(bool success)
        {
            m_lastFailureUtc = success ? DateTime.MinValue : DateTime.UtcNow;
        }
    }

    public static class FileMapManagerBandwidthTracker
    {
        public static void MonitorFileDownloadProgress(string tmpFile, string fmapID, string circleID)
        {
        }
    }
}
