using AzureCommsStandard;
using MessagesPCL;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Threading;

namespace PAClientShared
{
    /// <summary>
    /// An invitation to a circle. InviterID is the inviting device; MasterID, when set, is the
    /// member whose new device the invite is for.
    /// </summary>
    public class dtoInvite
    {
        public string InviteID, CircleID, CircleName, InviteeName, EmailAddress, SMSNumber, InviterID, InviterPhone, MasterID, AuthCode;
        public bool SendEmail;
        public DateTime DateCreatedUTC, DateExpiresUTC;
    }

    public class dtoRegisterInvite : BaseOperation
    {
        public dtoRegisterInvite() : base(ServiceCallID.RegisterInvite) { }
        public string inviteID, circleID, customerID, inviterID;
    }

    /// <summary>
    /// One request of this device to join a circle by invitation, with the key pair the circle's
    /// keys come back under.
    /// </summary>
    public class InviteRequestJob
    {
        public string InviteID;
        public string NewAppId;
        internal string RavID, DeviceProfileID, CirclesFolder, Details;
        internal RAVStatusType Status = RAVStatusType.PENDING;
        internal RSA Key;
        internal ClientShared Owner;
    }

    public class PendingInviteProcessor
    {
        readonly List<InviteRequestJob> m_jobs = new List<InviteRequestJob>();
        internal DateTime m_deferUntil;

        public bool IsValidWaitingInviteJob(string inviteID)
        {
            lock (m_jobs)
            {
                return m_jobs.Any(j => j.InviteID == inviteID);
            }
        }

        internal void Add(InviteRequestJob job)
        {
            lock (m_jobs)
            {
                m_jobs.Add(job);
            }
        }

        internal void Remove(InviteRequestJob job)
        {
            lock (m_jobs)
            {
                m_jobs.Remove(job);
            }
        }

        internal void CheckWaitingJobs()
        {
            if (G.TimeFix.UtcNow < m_deferUntil)
            {
                return;
            }
            List<InviteRequestJob> jobs;
            lock (m_jobs)
            {
                jobs = m_jobs.ToList();
            }
            jobs.ForEach(j => ClientShared.CheckJoinResponseNoWait(j, new dtoResult()));
        }
    }

    /// <summary>
    /// Every 2 s: the started circles with open invites answer the join requests waiting at the
    /// service, and this device's own join requests are followed up.
    /// </summary>
    public class ClientBackgroundTasks
    {
        public PendingInviteProcessor m_pendingInviteProcessor = new PendingInviteProcessor();
        PortableTimer m_timer;
        int m_busy;

        internal void Start(ClientShared owner)
        {
            lock (m_pendingInviteProcessor)
            {
                m_timer = m_timer ?? new PortableTimer(s => Run(owner), null, 2000, 2000);
            }
        }

        void Run(ClientShared owner)
        {
            if (Interlocked.Exchange(ref m_busy, 1) == 1)
            {
                return;
            }
            try
            {
                foreach (var host in owner.GetPrivAppHosts().Where(h => h.StartComplete && h.CloudFS != null && h.GetPendingInvites().Any()))
                {
                    host.ProcessVerificationRequest();
                }
                m_pendingInviteProcessor.CheckWaitingJobs();
            }
            catch (Exception ex)
            {
                EH.StdLogException(Logging.GetClassLogger("ClientBackgroundTasks"), ex);
            }
            m_busy = 0;
        }
    }

    /// <summary>
    /// Joining: the joiner asks the service to verify an invite's auth code, with a public key; a
    /// member's device takes the request from the circle's queue at the service, checks the code
    /// against the invite in the circle's settings and answers with the keys of its topics open to
    /// the joiner, sealed for it; the joiner then makes the circle here and syncs it.
    /// </summary>
    public partial class ClientShared
    {
        public ClientBackgroundTasks m_clientBackgroundTasks = new ClientBackgroundTasks();

        public static IPAWebService CircleSupport()
        {
            IPAWebService ws = WebServiceForPlatform.GetCircleSupportWS();
            ws.SetURI(string.Format("https://{0}/CircleSupport.asmx", PrivAppConfig.Settings.CloudWebsiteHost_v3));
            return ws;
        }

        public static T Call<T>(IPAWebService ws, string circleID, object dto)
        {
            return JsonConvert.DeserializeObject<T>(ws.DoWebStuff(circleID, JsonConvert.SerializeObject(dto)));
        }

        internal void StartBackgroundTasks()
        {
            m_clientBackgroundTasks.Start(this);
        }

        public void DeferBackgroundCheckInviteJobForOneMinute()
        {
            m_clientBackgroundTasks.m_pendingInviteProcessor.m_deferUntil = G.TimeFix.UtcNow.AddMinutes(1);
        }

        /// <summary>
        /// Sends the invite's auth code for verification by the circle's members. On success the
        /// job waits for their answer (CheckJoinResponseNoWait). The request never waits for it here.
        /// </summary>
        public dtoResult ValidateInvitationAuthCode(string inviteID, string authCode, bool waitForAnswer, InviteRequestJob job)
        {
            job.InviteID = inviteID;
            job.DeviceProfileID = PrivAppConfig.DeviceProfileID;
            job.CirclesFolder = CirclesFolder;
            job.Owner = this;
            job.Key = RSA.Create();
            job.Key.KeySize = 2048;
            var req = new dtoRequestVerification() { InviteID = inviteID, AuthCode = authCode, ProfileID = job.DeviceProfileID, InviteePublicKey = job.Key.ToXmlString(false) };
            dtoResult r = Call<dtoResult>(CircleSupport(), string.Empty, req);
            if (r.Result)
            {
                job.RavID = r.StringData1;
                m_clientBackgroundTasks.m_pendingInviteProcessor.Add(job);
                StartBackgroundTasks();
            }
            return r;
        }

        /// <summary>
        /// The members' answer so far. On SUCCESS the circle is made here (NewAppId) and starts;
        /// FAILURE puts the reason in result.
        /// </summary>
        public static RAVStatusType CheckJoinResponseNoWait(InviteRequestJob job, dtoResult result)
        {
            lock (job)
            {
                if (job.Status == RAVStatusType.PENDING)
                {
                    try
                    {
                        IPAWebService ws = CircleSupport();
                        RAVStatus st = JsonConvert.DeserializeObject<RAVStatus>(ws.GetRAVStatus(job.RavID));
                        if (st.Result == RAVStatusType.SUCCESS)
                        {
                            dtoResult keys = Call<dtoResult>(ws, st.CircleID, new dtoGetCircleKeys() { inviteID = job.InviteID });
                            if (keys.Result)
                            {
                                job.Owner.AddJoinedHost(job, st, InviteKeys.Open(job.Key, keys.StringData1, keys.StringData2), keys.StringData3);
                                ws.DeleteCircleKey(job.InviteID);
                                job.NewAppId = st.CircleID;
                            }
                            else
                            {
                                st.Result = RAVStatusType.FAILURE;
                                st.Details = keys.MessageText;
                            }
                        }
                        job.Status = st.Result;
                        job.Details = st.Details;
                        if (job.Status != RAVStatusType.PENDING)
                        {
                            job.Owner.m_clientBackgroundTasks.m_pendingInviteProcessor.Remove(job);
                        }
                    }
                    catch (Exception ex)
                    {
                        // The job stays pending; the next check asks again.
                        EH.StdLogException(Logging.GetClassLogger("ClientShared"), ex, job.InviteID);
                    }
                }
                if (job.Status == RAVStatusType.FAILURE)
                {
                    result.Failed(job.Details);
                }
                return job.Status;
            }
        }

        void AddJoinedHost(InviteRequestJob job, RAVStatus st, string topicKeysJson, string historicalMPFID)
        {
            string folder = Path.Combine(job.CirclesFolder, st.CircleID);
            string mpf = historicalMPFID.IsNullEmpty() ? job.DeviceProfileID : historicalMPFID;
            LoadCirclesFromConfiguration(false);
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "topics-private.json"), topicKeysJson);
            PrivAppHost.SaveJson(Path.Combine(folder, "settings.json"), new PrivAppSettings() { AppID = st.CircleID, DeviceProfileID = job.DeviceProfileID, MasterProfileID = mpf });
            PrivAppHost.SaveJson(Path.Combine(folder, PrivAppHost.CONFIG_FILE), new ClientCircleConfig() { CircleID = st.CircleID, CustomerID = st.CustomerID, MasterID = mpf, DateCircleCreatedJoinedUTC = G.TimeFix.UtcNow });
            var host = new PrivAppHost(folder);
            AddHost(host);
            host.StartInBackground(this);
        }
    }

    public partial class PrivAppHost
    {
        /// <summary>
        /// Registers the invite with the service, which sets its expiry, and adds it to the circle's
        /// settings. The invite is filled in place: its ID, inviter, dates and, when none is
        /// given, a new six-digit auth code.
        /// </summary>
        public dtoResult SendInvite(dtoInvite invite)
        {
            invite.InviteID = Guid.NewGuid().ToString();
            invite.CircleID = AppID;
            invite.InviterID = Settings.DeviceProfileID;
            invite.DateCreatedUTC = G.TimeFix.UtcNow;
            if (invite.AuthCode.IsNullEmpty())
            {
                byte[] b = new byte[4];
                using (var rng = RandomNumberGenerator.Create())
                {
                    rng.GetBytes(b);
                }
                invite.AuthCode = (BitConverter.ToUInt32(b, 0) % 1000000).ToString("D6");
            }
            var reg = new dtoRegisterInvite() { inviteID = invite.InviteID, circleID = AppID, customerID = Config?.CustomerID, inviterID = invite.InviterID };
            dtoResult r = ClientShared.Call<dtoResult>(ClientShared.CircleSupport(), AppID, reg);
            if (r.Result)
            {
                invite.DateExpiresUTC = (DateTime)r.ObjectData1;
                r.ObjectData1 = invite;
                if (!ChangeCircleSettings(cs => { cs.InviteRegistry.Add(invite); return true; }))
                {
                    r.Failed("The invitation could not be added to the circle's settings.");
                }
            }
            return r;
        }

        public IEnumerable<dtoInvite> GetPendingInvites()
        {
            return LocalCircleSettings().InviteRegistry.Where(i => i.DateExpiresUTC > G.TimeFix.UtcNow).ToList();
        }

        /// <summary>
        /// Answers the next join request waiting in the circle's queue at the service. A right auth
        /// code puts the joiner on the roster, closes the invite and hands over the keys of this
        /// device's topics open to the joiner, sealed for it. The joiner is told it joined only once
        /// the roster holding it was uploaded; while the settings cannot be read or uploaded the
        /// request is left to go back to the queue.
        /// </summary>
        internal void ProcessVerificationRequest()
        {
            IPAWebService ws = ClientShared.CircleSupport();
            var rav = JsonConvert.DeserializeObject<RequestAuthVerification>(ws.PullAuthVerificationRequest2(CircleNaming.GenerateAuthQueueName(AppID, Config.CustomerID), Settings.DeviceProfileID));
            if (!rav.Result)
            {
                return;
            }
            var done = new dtoCompleteVerifyAuthCode() { ravID = rav.ID, profileID = Settings.DeviceProfileID, inviteID = rav.InviteID, lockToken = rav.LockToken };
            bool read = false;
            bool uploaded = ChangeCircleSettings(cs =>
            {
                read = true;
                var inv = cs.InviteRegistry.FirstOrDefault(i => i.InviteID == rav.InviteID && i.AuthCode == rav.AuthCode && i.DateExpiresUTC > G.TimeFix.UtcNow);
                if (inv == null)
                {
                    return false;
                }
                string mpf = inv.MasterID.IsNullEmpty() ? rav.DeviceProfileID : inv.MasterID;
                cs.InviteRegistry.Remove(inv);
                cs.MemberRoster.RemoveAll(m => m.MJS_MasterProfileID.EqualsInsensitive(mpf));
                cs.MemberRoster.Add(new CircleMemberEntry() { MJS_MasterProfileID = mpf });
                var keys = GetTopicsUserIsJoinedTo().Where(t => IsOpenTo(t.PublicSettings, mpf)).Select(t => t.PrivateSettings).Where(p => !p.AESKey.IsNullEmpty()).ToList();
                InviteKeys.Seal(rav.PublicKey, JsonConvert.SerializeObject(keys), out done.circleAES, out done.circlePrivateKey);
                done.HistoricalMPFID = inv.MasterID;
                done.successful = true;
                return true;
            });
            if (uploaded || read && !done.successful)
            {
                ws.DoWebStuff(AppID, JsonConvert.SerializeObject(done));
            }
        }
    }

    /// <summary>
    /// Text sealed for the holder of an RSA key: a new AES key encrypted with the public key, and
    /// the text encrypted with that AES key (IV first).
    /// </summary>
    static class InviteKeys
    {
        public static void Seal(string publicKeyXml, string text, out string sealedKey, out string sealedText)
        {
            using (var rsa = RSA.Create())
            using (var aes = Aes.Create())
            {
                rsa.FromXmlString(publicKeyXml);
                sealedKey = Convert.ToBase64String(rsa.Encrypt(aes.Key, RSAEncryptionPadding.OaepSHA1));
                sealedText = PrivAppEncryption.Encrypt(aes.Key, text);
            }
        }

        public static string Open(RSA rsa, string sealedKey, string sealedText)
        {
            return PrivAppEncryption.Decrypt(rsa.Decrypt(Convert.FromBase64String(sealedKey), RSAEncryptionPadding.OaepSHA1), sealedText);
        }
    }
}
