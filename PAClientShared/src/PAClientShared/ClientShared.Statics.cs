using System;
using System.IO;
using System.Threading;

namespace PAClientShared
{
    public partial class ClientShared
    {
        public static ClientShared Instance { get; } = new ClientShared();

        public IPlatformSpecific PlatformSpecificHandler { get; set; }

        public IApplicationSpecific ApplicationSpecific { get; set; }

        public static bool ShuttingDown { get; set; }

        /// <summary>
        /// Sleeps in short steps so that a shutdown ends the wait.
        /// </summary>
        public static void SleepSafe(int milliseconds)
        {
            for (int slept = 0; slept < milliseconds && !ShuttingDown; slept += 100)
            {
                Thread.Sleep(Math.Min(100, milliseconds - slept));
            }
        }

        /// <summary>
        /// Logs a developer mistake when work meant for a background thread runs on the UI thread.
        /// </summary>
        public static void ValidateInvokeRequired(bool invokeRequired)
        {
            var platform = Instance.PlatformSpecificHandler;
            if (invokeRequired && platform != null && platform.IsMainThread())
            {
                EH.StdLog("DEV MISTAKE!! called on the UI thread", Logging.GetClassLogger("ClientShared"), 70000, null, true, null);
            }
        }

        public static string GetCircleTempFile(string circleID)
        {
            string folder = Path.Combine(Path.GetTempPath(), "circle-tmp", circleID ?? string.Empty);
            Directory.CreateDirectory(folder);
            return Path.Combine(folder, Guid.NewGuid().ToString("N") + ".tmp");
        }
    }
}
