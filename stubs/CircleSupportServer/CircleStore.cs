// Stands in for the circle support service's store: circles, members' last access, topic keys and subscriptions, invites and their verification requests, and the circles' containers in Azure Storage (Azurite).
using System.Security.Cryptography;
using MessagesPCL;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Blob;
using Microsoft.WindowsAzure.Storage.Table;
using Newtonsoft.Json;

namespace CircleSupportServer
{
    public class Circle
    {
        public string TopicKeyName, TopicKeyValue;
        public Dictionary<string, DateTime> LastAccess = new Dictionary<string, DateTime>();
        public HashSet<string> Subscriptions = new HashSet<string>();
    }

    public class Invite
    {
        public string InviteID, CircleID, CustomerID;
        public DateTime Expires;
    }

    /// <summary>A joiner's request to verify an invite's auth code, queued for the circle's members, its outcome and the keys they sealed for the joiner.</summary>
    public class Verification
    {
        public RequestAuthVerification Request;
        public RAVStatus Status;
        public string Queue, CircleAES, CircleKeys, HistoricalMPFID;
        public DateTime LockedUntil;
    }

    public class CircleStore
    {
        class Data
        {
            public Dictionary<string, Circle> Circles = new Dictionary<string, Circle>();
            public Dictionary<string, Invite> Invites = new Dictionary<string, Invite>();
            public Dictionary<string, Verification> Verifications = new Dictionary<string, Verification>();
        }

        readonly string m_file;
        readonly CloudStorageAccount m_account;
        readonly Data m_data;

        public CircleStore(string dataFolder, string storageConnection)
        {
            Directory.CreateDirectory(dataFolder);
            m_file = Path.Combine(dataFolder, "circles.json");
            m_data = File.Exists(m_file) ? JsonConvert.DeserializeObject<Data>(File.ReadAllText(m_file)) : new Data();
            m_account = CloudStorageAccount.Parse(storageConnection);
        }

        void Save() => File.WriteAllText(m_file, JsonConvert.SerializeObject(m_data));

        public Circle Find(string circleName)
        {
            lock (m_data) return m_data.Circles.GetValueOrDefault(circleName);
        }

        public Circle Find(string circleID, string customerID) => Find(CircleNaming.GenerateCircleName(circleID, customerID));

        /// <summary>Customer codes and tokens are licences: only the default code "PRV1" with no token creates.</summary>
        public dtoResult Create(string circleID, string customerID, string customerAuthToken)
        {
            dtoResult res = new dtoResult();
            if (!string.IsNullOrEmpty(customerAuthToken) || !string.Equals(customerID, "PRV1", StringComparison.OrdinalIgnoreCase))
            {
                res.Failed("The customer code or token could not be verified.");
                return res;
            }
            string name = CircleNaming.GenerateCircleName(circleID, customerID);
            m_account.CreateCloudBlobClient().GetContainerReference(name).CreateIfNotExistsAsync().GetAwaiter().GetResult();
            lock (m_data)
            {
                if (!m_data.Circles.ContainsKey(name))
                {
                    m_data.Circles[name] = new Circle { TopicKeyName = "CircleMember", TopicKeyValue = Convert.ToBase64String(RandomNumberGenerator.GetBytes(32)) };
                    Save();
                }
            }
            res.Succeeded();
            res.StringData1 = circleID;
            return res;
        }

        /// <summary>Records the member's access and hands out the circle's keys: container SAS, topic key, table SAS.</summary>
        public dtoResult Join(string circleID, string userID, string customerID)
        {
            dtoResult res = new dtoResult();
            Circle c = Find(circleID, customerID);
            if (c == null)
            {
                res.Failed("The circle does not exist.");
                return res;
            }
            Touch(c, userID);
            string name = CircleNaming.GenerateCircleName(circleID, customerID);
            DateTime expiry = DateTime.UtcNow.AddHours(12);
            CloudBlobContainer container = m_account.CreateCloudBlobClient().GetContainerReference(name);
            string blobSas = container.GetSharedAccessSignature(new SharedAccessBlobPolicy
            {
                Permissions = SharedAccessBlobPermissions.Read | SharedAccessBlobPermissions.Write | SharedAccessBlobPermissions.List | SharedAccessBlobPermissions.Delete,
                SharedAccessExpiryTime = expiry
            });
            CloudTable table = m_account.CreateCloudTableClient().GetTableReference("t" + name.Replace("-", ""));
            string tableSas = table.GetSharedAccessSignature(new SharedAccessTablePolicy { Permissions = SharedAccessTablePermissions.Query, SharedAccessExpiryTime = expiry });
            res.Succeeded();
            res.ObjectData1 = new CircleSAS
            {
                CircleName = name, StorageSAS = container.Uri + blobSas, TopicKeyName = c.TopicKeyName, TopicKeyValue = c.TopicKeyValue,
                TableSAS = table.Uri + tableSas, Expiry = expiry
            };
            return res;
        }

        public void Touch(Circle c, string userID)
        {
            lock (m_data)
            {
                c.LastAccess[userID] = DateTime.UtcNow;
                Save();
            }
        }

        public void Subscribe(Circle c, string sub)
        {
            lock (m_data)
            {
                if (c.Subscriptions.Add(sub)) Save();
            }
        }

        public string[] Subscriptions(Circle c)
        {
            lock (m_data) return c.Subscriptions.ToArray();
        }

        public KeyValuePair<string, DateTime>[] LastAccess(Circle c)
        {
            lock (m_data) return c.LastAccess.ToArray();
        }

        static dtoResult Answer(bool ok, string text = "")
        {
            dtoResult res = new dtoResult();
            if (ok) res.Succeeded(text); else res.Failed(text);
            return res;
        }

        /// <summary>An invite of a known circle, open for a week (ObjectData1 is its expiry).</summary>
        public dtoResult RegisterInvite(string inviteID, string circleID, string customerID)
        {
            if (Find(circleID, customerID) == null) return Answer(false, "The circle does not exist.");
            Invite inv = new Invite { InviteID = inviteID, CircleID = circleID, CustomerID = customerID, Expires = DateTime.UtcNow.AddDays(7) };
            lock (m_data)
            {
                m_data.Invites[inviteID] = inv;
                Save();
            }
            dtoResult res = Answer(true);
            res.ObjectData1 = inv.Expires;
            return res;
        }

        /// <summary>Queues the request for the invite's circle; StringData1 is the request's ID.</summary>
        public dtoResult RequestVerification(dtoRequestVerification rv)
        {
            lock (m_data)
            {
                Invite inv = m_data.Invites.GetValueOrDefault(rv.InviteID ?? "");
                if (inv == null || inv.Expires < DateTime.UtcNow) return Answer(false, "The invitation was not found or has expired.");
                string id = Guid.NewGuid().ToString();
                m_data.Verifications[id] = new Verification
                {
                    Queue = CircleNaming.GenerateAuthQueueName(inv.CircleID, inv.CustomerID),
                    Request = new RequestAuthVerification
                    {
                        ID = id, Result = true, InviteID = inv.InviteID, AuthCode = rv.AuthCode, DeviceProfileID = rv.ProfileID, PublicKey = rv.InviteePublicKey,
                        CircleID = inv.CircleID, CustomerID = inv.CustomerID
                    },
                    Status = new RAVStatus { ID = id, EventTimeUTC = DateTime.UtcNow, Result = RAVStatusType.PENDING, CircleID = inv.CircleID, CustomerID = inv.CustomerID }
                };
                Save();
                dtoResult res = Answer(true);
                res.StringData1 = id;
                return res;
            }
        }

        /// <summary>The oldest pending request of the queue that no member holds, held for 30 s under a new lock token; Result false when there is none.</summary>
        public RequestAuthVerification PullVerification(string queue)
        {
            lock (m_data)
            {
                Verification v = m_data.Verifications.Values.FirstOrDefault(x => x.Queue == queue && x.Status.Result == RAVStatusType.PENDING && x.LockedUntil < DateTime.UtcNow);
                if (v == null) return new RequestAuthVerification();
                v.LockedUntil = DateTime.UtcNow.AddSeconds(30);
                v.Request.LockToken = Guid.NewGuid().ToString();
                Save();
                return v.Request;
            }
        }

        /// <summary>A member's answer to a request it holds; a success closes the invite and keeps the keys for the joiner.</summary>
        public dtoResult CompleteVerification(dtoCompleteVerifyAuthCode c)
        {
            lock (m_data)
            {
                Verification v = m_data.Verifications.GetValueOrDefault(c.ravID ?? "");
                if (v == null || v.Status.Result != RAVStatusType.PENDING || v.Request.LockToken != c.lockToken) return Answer(false, "The request is not held under this lock.");
                v.Status.Result = c.successful ? RAVStatusType.SUCCESS : RAVStatusType.FAILURE;
                v.Status.Verifier = c.profileID;
                v.Status.EventTimeUTC = DateTime.UtcNow;
                v.Status.Details = c.successful ? "The invitation was accepted." : "The authorization code does not match the invitation.";
                if (c.successful)
                {
                    v.CircleAES = c.circleAES;
                    v.CircleKeys = c.circlePrivateKey;
                    v.HistoricalMPFID = c.HistoricalMPFID;
                    m_data.Invites.Remove(v.Request.InviteID);
                }
                Save();
                return Answer(true);
            }
        }

        public string GetStatusJson(string ravID)
        {
            lock (m_data)
            {
                RAVStatus st = m_data.Verifications.GetValueOrDefault(ravID ?? "")?.Status ?? new RAVStatus { ID = ravID, Result = RAVStatusType.FAILURE, Details = "The request is not known." };
                return JsonConvert.SerializeObject(st);
            }
        }

        /// <summary>The keys sealed for the joiner of the invite: StringData1 the sealed AES key, StringData2 the sealed keys, StringData3 the member a new device joins as.</summary>
        public dtoResult GetCircleKeys(string inviteID)
        {
            lock (m_data)
            {
                Verification v = m_data.Verifications.Values.FirstOrDefault(x => x.Request.InviteID == inviteID && x.CircleKeys != null);
                if (v == null) return Answer(false, "No keys are waiting for this invitation.");
                dtoResult res = Answer(true);
                res.StringData1 = v.CircleAES;
                res.StringData2 = v.CircleKeys;
                res.StringData3 = v.HistoricalMPFID;
                return res;
            }
        }

        public void DeleteCircleKeys(string inviteID)
        {
            lock (m_data)
            {
                foreach (Verification v in m_data.Verifications.Values.Where(x => x.Request.InviteID == inviteID)) v.CircleAES = v.CircleKeys = null;
                Save();
            }
        }
    }
}
