// Stands in for the circle support service's store: circles, members' last access, topic keys, public keys, and the circles' containers in Azure Storage (Azurite).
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
        public string CircleID, CustomerID, OwnerUserID, OwnerPublicKey, CirclePublicKey, TopicKeyName, TopicKeyValue;
        public Dictionary<string, DateTime> LastAccess = new Dictionary<string, DateTime>();
    }

    public class CircleStore
    {
        class Data
        {
            public Dictionary<string, Circle> Circles = new Dictionary<string, Circle>();
            public Dictionary<string, string> PublicKeys = new Dictionary<string, string>();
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
        public dtoResult Create(string ownerUserID, string circleID, string ownerPublicKey, string circlePublicKey, string customerID, string customerAuthToken)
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
                    m_data.Circles[name] = new Circle
                    {
                        CircleID = circleID, CustomerID = customerID, OwnerUserID = ownerUserID, OwnerPublicKey = ownerPublicKey, CirclePublicKey = circlePublicKey,
                        TopicKeyName = "CircleMember", TopicKeyValue = Convert.ToBase64String(RandomNumberGenerator.GetBytes(32))
                    };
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

        public KeyValuePair<string, DateTime>[] LastAccess(Circle c)
        {
            lock (m_data) return c.LastAccess.ToArray();
        }

        public void StorePublicKey(string id, string key)
        {
            lock (m_data)
            {
                m_data.PublicKeys[id] = key;
                Save();
            }
        }

        public string GetPublicKey(string id)
        {
            lock (m_data) return m_data.PublicKeys.GetValueOrDefault(id, string.Empty);
        }
    }
}
