using System.Collections.Generic;
using System.IO;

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
        public int LocalServerPort { get; set; }
    }

    public static class PrivAppConfig
    {
        public static string BaseFolder { get; set; }
        public static string DeviceProfileID { get; set; }
        public static ClientSettings Settings { get; set; } = new ClientSettings();

        /// <summary>
        /// Remembers the circle the user chose last, in the base folder.
        /// </summary>
        public static void SaveSelectedCircle(string appID)
        {
            Directory.CreateDirectory(BaseFolder);
            File.WriteAllText(Path.Combine(BaseFolder, "selected-circle.txt"), appID);
        }

        public static string GetSelectedCircle()
        {
            string path = Path.Combine(BaseFolder, "selected-circle.txt");
            return File.Exists(path) ? File.ReadAllText(path) : null;
        }
    }
}
