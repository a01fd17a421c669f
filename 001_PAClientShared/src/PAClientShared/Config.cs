using System.Collections.Generic;

namespace PAClientShared
{
    public class StringPair
    {
        public string String1 { get; set; }
        public string String2 { get; set; }
    }

    /// <summary>
    /// Where the client finds the cloud services, and the customer codes and tokens it holds.
    /// </summary>
    public class ClientSettings
    {
        public string CloudWebsiteHost_v3 { get; set; }
        public string CloudServiceBus_v3 { get; set; }
        public List<StringPair> CodesAndTokens { get; set; } = new List<StringPair>();
    }

    public static class PrivAppConfig
    {
        public static string BaseFolder { get; set; }
        public static string DeviceProfileID { get; set; }
        public static ClientSettings Settings { get; set; } = new ClientSettings();
    }
}
