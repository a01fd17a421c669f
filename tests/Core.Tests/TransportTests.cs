/*
 * Exercises AzureFileXferAndTopicSubMobile against running service endpoints. The static
 * constructor loads ClientSettings.json from the test output folder into PrivAppConfig.Settings
 * once, before any test runs. NewCircle has an owner transport provision a fresh circle through
 * the circle-support web service, and Join builds a member transport for that circle. The tests
 * check key download and caching, the unknown-circle case, real-time push between members, last
 * access times, lease-guarded shared settings and file delete and list.
 */
using AzureCommsCommon;
using AzureCommsStandard;
using MessagesPCL;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PAClientShared;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace Core.Tests
{
    /// <summary>
    /// The Azure transport against the running stand-ins (stubs/start.sh).
    /// </summary>
    public class TransportTests
    {
        public class RosterEntry { public string MJS_MasterProfileID; public string Nick; }
        /// <summary>
        /// These classes lack fields that the settings test's JSON has, so that test can check the
        /// unknown fields survive a download and upload; t_Scratch is expected to be left out of
        /// the uploaded file.
        /// </summary>
        public class SettingsV1 { public string Name; public List<RosterEntry> MemberRoster; public string t_Scratch; }

        static TransportTests()
        {
            PrivAppConfig.Settings = JsonConvert.DeserializeObject<ClientSettings>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "ClientSettings.json")));
        }

        static string NewFolder()
        {
            // Returns the full path of a new, GUID-named directory.
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "transport-" + Guid.NewGuid().ToString("N"))).FullName;
        }

        /// <summary>
        /// The owner's transport has the service create the circle.
        /// </summary>
        internal static string NewCircle()
        {
            string circleID = Guid.NewGuid().ToString("N");
            var owner = new AzureFileXferAndTopicSubMobile();
            // Blocks on Initialize because NewCircle is synchronous; the final false differs from
            // the true that Join passes.
            owner.Initialize(NewFolder(), "owner", circleID, "owner-pub", "circle-pub", "PRV1", "", false).Wait();
            IPAWebService ws = WebServiceForPlatform.GetCircleSupportWS();
            // The web service is pointed at the same service URI the owner transport uses.
            ws.SetURI(owner.SERVICEURI);
            // Provisioning must succeed, or every test that builds on this circle would fail later
            // for a less obvious reason.
            Assert.True(owner.ProvisionAzureNewCircle(null, ws).Result);
            return circleID;
        }

        static async Task<AzureFileXferAndTopicSubMobile> Join(string circleID, string userID, string folder = null)
        {
            var m = new AzureFileXferAndTopicSubMobile();
            await m.Initialize(folder ?? NewFolder(), userID, circleID, userID + "-pub", "circle-pub", "PRV1", "", true);
            return m;
        }

        [Fact]
        public async Task InitializeForACircleTheServiceKnowsGetsKeysAndCachesThem()
        {
            string folder = NewFolder();
            var m = await Join(NewCircle(), "u1", folder);
            Assert.True(m.CanConnect());
            // Initialize leaves the circle's credentials in CircleSAS-2.json inside the folder it
            // was given.
            var cached = JsonConvert.DeserializeObject<CircleSAS>(File.ReadAllText(Path.Combine(folder, "CircleSAS-2.json")));
            Assert.Contains("127.0.0.1:10000", cached.StorageSAS);
            Assert.False(string.IsNullOrEmpty(cached.TopicKeyValue));
            // The key value must not appear in CircleSAS.ToString().
            Assert.DoesNotContain(cached.TopicKeyValue, cached.ToString());
        }

        [Fact]
        public async Task ACircleTheServiceDoesNotKnowGetsNoKeys()
        {
            string folder = NewFolder();
            // A random GUID was never provisioned, so no keys come back and no cache file is
            // written.
            var m = await Join(Guid.NewGuid().ToString("N"), "u1", folder);
            Assert.False(m.CanConnect());
            Assert.False(File.Exists(Path.Combine(folder, "CircleSAS-2.json")));
        }

        [Fact]
        public async Task APushedObjectReachesAnotherMembersCallbackAndNotTheSenders()
        {
            string circleID = NewCircle();
            var alice = await Join(circleID, "alice");
            var bob = await Join(circleID, "bob");
            ((IMessagePushPop)alice).Initialize("", "alice", circleID);
            ((IMessagePushPop)bob).Initialize("", "bob", circleID);
            var aliceGot = new List<string>();
            var aliceReply = new TaskCompletionSource<bool>();
            var bobGot = new TaskCompletionSource<string>();
            // Alice records only callback names and completes aliceReply on the first callback she
            // gets.
            alice.SetNewCloudRealTimeMessageCallback((name, json) => { aliceGot.Add(name); aliceReply.TrySetResult(true); });
            bob.SetNewCloudRealTimeMessageCallback((name, json) => bobGot.TrySetResult(name + " " + json));

            await alice.PushObject("Greeting", new { Text = "hi" });
            Assert.Equal("Greeting {\"Text\":\"hi\"}", await bobGot.Task.WaitAsync(TimeSpan.FromSeconds(30)));
            // Alice's own subscription holds her greeting before Bob's reply, so the reply proves it was passed over.
            await bob.PushObject("Reply", 1);
            await aliceReply.Task.WaitAsync(TimeSpan.FromSeconds(30));
            // Only "Reply" arrived, so Alice's own greeting was never handed to her callback.
            Assert.Equal(new[] { "Reply" }, aliceGot);
            alice.Shutdown();
            bob.Shutdown();
        }

        /// <summary>
        /// A platform that answers every call with its type's default: in the foreground, not on the UI thread.
        /// </summary>
        public class DefaultPlatform : DispatchProxy
        {
            protected override object Invoke(MethodInfo targetMethod, object[] args)
            {
                // Activator.CreateInstance on a value type gives its zero value, e.g. false for
                // bool; void and reference returns give null.
                return targetMethod.ReturnType.IsValueType && targetMethod.ReturnType != typeof(void) ? Activator.CreateInstance(targetMethod.ReturnType) : null;
            }
        }

        [Fact]
        public async Task GetLastAccessTimesListsAMemberWhoWasOnline()
        {
            // ??= installs the default handler only if none is set, so a handler set earlier in
            // the run stays in place.
            ClientShared.Instance.PlatformSpecificHandler ??= DispatchProxy.Create<IPlatformSpecific, DefaultPlatform>();
            string circleID = NewCircle();
            await Join(circleID, "bob");
            var alice = await Join(circleID, "alice");
            Dictionary<string, DateTime> times = await alice.GetLastAccessTimes();
            Assert.True(times.ContainsKey("bob"));
            // Bob only joined, yet he is expected to be listed with a time in the last five
            // minutes.
            Assert.True(DateTime.UtcNow - times["bob"] < TimeSpan.FromMinutes(5));
        }

        [Fact]
        public async Task SoLockCloudFileChangesASharedSettingsFileUnderItsLeaseAndKeepsMembersItDoesNotKnow()
        {
            string circleID = NewCircle();
            var m = await Join(circleID, "u1");
            var other = await Join(circleID, "u2");
            string name = SharedSettingManager.GetSharedSettingsFileName("");
            string src = Path.Combine(NewFolder(), "s.json");
            // "Future" and the roster's "Since" are not fields of SettingsV1 or RosterEntry, so
            // only the write path can keep them.
            File.WriteAllText(src, "{\"Name\":\"old\",\"Future\":\"keep\",\"MemberRoster\":[{\"MJS_MasterProfileID\":\"m1\",\"Nick\":\"a\",\"Since\":2020}]}");
            Assert.True(await m.UploadFile(src, name, new CancellationTokenSource()));

            var file = new SoLockCloudFile<SettingsV1>(NewFolder(), m, CloudFileType.CFT_CIRCLE_SETTINGS, "");
            SettingsV1 settings = null;
            bool missing = true;
            // DownloadCloudFile fills settings and missing through out parameters; missing is
            // false because the file was uploaded above.
            Assert.True(await Task.Run(() => file.DownloadCloudFile(true, out settings, out missing)));
            Assert.False(missing);
            settings.Name = "new";
            settings.MemberRoster[0].Nick = "b";
            settings.t_Scratch = "not saved";
            Assert.True(await Task.Run(() => file.UploadSharedCloudFile(settings)));

            // A second member downloads the file; StringData1 is the local path of the copy.
            var down = await other.DownloadFileWithCancelSupport(name, "", new CancellationTokenSource());
            JObject cloud = JObject.Parse(File.ReadAllText(down.StringData1));
            Assert.Equal("new", (string)cloud["Name"]);
            Assert.Equal("keep", (string)cloud["Future"]);
            Assert.Equal("b", (string)cloud["MemberRoster"][0]["Nick"]);
            Assert.Equal(2020, (int)cloud["MemberRoster"][0]["Since"]);
            Assert.Null(cloud["t_Scratch"]);
            // The other member can take the lease, so UploadSharedCloudFile released it after
            // writing.
            Assert.True((await other.GetLease(name)).Result);
        }

        [Fact]
        public async Task ADeletedFileIsNoLongerListed()
        {
            var m = await Join(NewCircle(), "u1");
            string src = Path.Combine(NewFolder(), "a.txt");
            File.WriteAllText(src, "a");
            Assert.True(await m.UploadFile(src, "files/a.txt", new CancellationTokenSource()));
            Assert.True(await m.DeleteFile("files/a.txt"));
            // Listing the "files/" prefix after the delete must return nothing.
            Assert.Empty(await m.GetFileList("files/"));
        }
    }
}
