using ClientWPF.Base;
using PAClientShared;
using Prism.Events;
using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ClientWPF.Tests
{
    /// <summary>
    /// A base folder of its own and one circle made on this device only, shown as the current
    /// circle.
    /// </summary>
    static class TestCircle
    {
        public static readonly PrivAppHost Host;

        static TestCircle()
        {
            // BaseValues finds Images/ beside Circle.exe from its CodeBase with "file:///" taken off,
            // which on Linux leaves a path relative to the root.
            Directory.SetCurrentDirectory("/");
            PrivAppConfig.BaseFolder = Path.Combine(Path.GetTempPath(), "clientwpf-tests-" + Guid.NewGuid().ToString("N"));
            PrivAppConfig.DeviceProfileID = Guid.NewGuid().ToString();
            Host = PrivAppHost.CreateLocal(Guid.NewGuid().ToString(), "Test circle", "", PrivAppConfig.DeviceProfileID);
            var me = Host.MasterProfile();
            me.MasterProfileDisplayName = "Ana Lee";
            me.MasterProfileImageThumbnailBase64 = Convert.ToBase64String(new byte[] { 1, 2, 3 });
            BaseValues.ExecutablePath = AppDomain.CurrentDomain.BaseDirectory;
            PrivAppConfig.Settings = BasePersistedJson.LoadJsonObject<ClientSettings>();
        }

        public static PrivAppHost Show()
        {
            BaseValues.CurrentHost = Host;
            BaseNotifications.EventAggregator = new EventAggregator();
            return Host;
        }
    }
}
