/*
 * Gives a mobile client access to one circle's Azure blob container and its Service Bus topic.
 * Files are uploaded, downloaded, listed, deleted and leased through a container URI built from
 * the stored SAS, and JSON objects are pushed to and received from the topic. Initialize records
 * the identity fields and, when asked, LoadSettings reads the cached CircleSAS-2.json or fetches
 * fresh SAS keys from the circle support web service through JoinCircle, writing them back to that
 * file. Each blob operation first calls CanConnect and then RenewIfNecessary, which refreshes
 * m_csas when it is missing, has no table SAS, or expires within RENEW_THRESHOLD_IN_MIN minutes.
 * IMessagePushPop.Initialize must run after the keys are loaded because the topic key comes from
 * m_csas; failures are mostly logged and reported as false, null or a dtoResult rather than
 * thrown.
 */
using MessagesPCL;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Auth;
using Microsoft.WindowsAzure.Storage.Blob;
using Microsoft.WindowsAzure.Storage.Table;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PAClientShared;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace AzureCommsCommon
{
    public class AzureFileXferAndTopicSubMobile : IRemoteFileSystem, IMessagePushPop
    {
        /// <summary>
        /// Created on first use by the log property and shared by all instances because it is
        /// static.
        /// </summary>
        static PAClientShared.IPALog m_log = null;

        static PAClientShared.IPALog log
        {
            get
            {
                if (m_log == null)
                {
                    m_log = PAClientShared.Logging.GetClassLogger("AzureXfer");                    
                }
                return m_log;
            }
        }

        /// <summary>
        /// Empty until Initialize builds it from the configured cloud website host;
        /// GetCircleSupport and GetLastAccessTimes point their web service clients at it.
        /// </summary>
        public string SERVICEURI = string.Empty;
        /// <summary>
        /// Minutes of remaining SAS lifetime below which NeedToRenew asks for new keys; with 180, a
        /// SAS expiring in 120 minutes is renewed and one expiring in 240 minutes is kept.
        /// </summary>
        private int RENEW_THRESHOLD_IN_MIN = 180;

        /// <summary>
        /// Holds the blobs leased through GetLease so that DownloadFileWithLease,
        /// UploadFileWithLease and ReleaseLease can find them by remote file name; it is null until
        /// Initialize creates it.
        /// </summary>
        private BlobLeaseManage m_blobLeaseManager;

        /// <summary>
        /// Tracks the cancellation sources of running downloads so CancelActiveDownloads can cancel
        /// them; it is null until Initialize creates it.
        /// </summary>
        private DownloadCancelManager m_downloadCancelManager;

        /// <summary>
        /// Circle support web service client, set by LoadSettings when renewal is needed or lazily
        /// by RenewIfNecessary, and used by SetCSASFromJoinCircle to request SAS keys.
        /// </summary>
        private IPAWebService m_cs;
        
        /// <summary>
        /// Current keys: StorageSAS is the container URI with its token, TableSAS and Expiry drive
        /// NeedToRenew, and TopicKeyName and TopicKeyValue authorize the topic subscription. It is
        /// null until loaded and is cleared again when a JoinCircle request fails.
        /// </summary>
        private CircleSAS m_csas;
        
        /// <summary>
        /// m_appFolder - container folder for data files, logs, etc.
        /// m_userID - used by real-time comm to identify outgoing messages, and so also can be filtered on receive along with customerID to not get your own message
        /// m_customerID - mostly for portal users - with a locally installed client - customerID can be NULL.
        /// </summary>
        private string m_appFolder;
        private string m_userID;

        /// <summary>
        /// The circle folks are in
        /// </summary>
        private string m_circleID;

        /// <summary>
        /// Combined with m_circleID to form CircleContainerName, and sent with JoinCircle,
        /// CircleExists and online status requests.
        /// </summary>
        private string m_customerID;

        /// <summary>
        /// for future - if you have a customerID you need an authorization token in order to use (token is same as used for webservice calls)
        /// </summary>
        private string m_customerAuthToken;

        /// <summary>
        /// Null until IMessagePushPop.Initialize succeeds; Online, SetPriority, PushObject and
        /// CheckForNewMessage all treat null as not subscribed and do nothing.
        /// </summary>
        private TopicSubMobile m_topicSubscription;
        /// <summary>
        /// Receives the object name and the serialized JSON body of each incoming topic message
        /// sent by another user; set through SetNewCloudRealTimeMessageCallback.
        /// </summary>
        public NewMessage OnMessage;

        public string m_publicKey;
        public string m_circlePublicKey;           

        /// <summary>
        /// Set true by Initialize and false by Shutdown; while false, CanConnect refuses every blob
        /// operation and incoming topic messages are discarded.
        /// </summary>
        private bool AzureCommsEnabled;

        public AzureFileXferAndTopicSubMobile()
        {
            log.InfoFormat("{0} ctor", GetType().Name);
        }

        /// <summary>
        /// True only when a topic subscription exists and the online oracle considers the device
        /// likely online; the setter ignores any value assigned.
        /// </summary>
        public bool Online
        {
            get
            {
                if (m_topicSubscription == null)
                {
                    return false;
                }
                return OnlineStatusOracle.Instance.IsDeviceLikelyOnline();
            }

            set
            {
            }
        }

        public void SetPriority(SyncRelated.SyncPriority priority)
        {
            if (m_topicSubscription != null)
            {
                m_topicSubscription.SetPriority(priority);
            }
        }

        /// <summary>
        /// Topic name passed to the subscription, derived from the circle ID and the customer ID.
        /// </summary>
        private string CircleContainerName
        {
            get
            {             
                return CircleNaming.GenerateCircleName(m_circleID, m_customerID);
            }
        }

        /// <summary>
        /// Gate checked before blob operations: comms must be enabled, SAS keys loaded and the
        /// storage SAS non-empty, and the first failing check is logged with its reason.
        /// </summary>
        public bool CanConnect()
        {
            bool bRet = false;
            if (!AzureCommsEnabled)
            {
                log.WarnFormat("{0} returns FALSE since AzureCommsEnabled is false", new StackFrame().GetMethod().Name);
            }
            else if (m_csas == null)
            {
                log.WarnFormat("{0} FALSE.  m_csas is null", new StackFrame().GetMethod().Name);
            }
            else if (string.IsNullOrEmpty(m_csas.StorageSAS))
            {
                log.WarnFormat("{0} FALSE.  StorageSAS is empty!", new StackFrame().GetMethod().Name);
            }
            else
            {
                bRet = true;
            }
            return bRet;
        }

        /// <summary>
        /// Exceptions are logged and not rethrown, so a caller cannot tell whether setup succeeded;
        /// with callEnsureSASKeys false, m_csas is left as it was, so CanConnect stays false while
        /// it is null.
        /// </summary>
        public async Task Initialize(string appFolder, string userID, string circleID, string userPublicKey, string circlePublicKey, string customerID, string customerToken, bool callEnsureSASKeys)
        {
            AzureCommsEnabled = true;  // we DO want to have real time notifications.  (vs Android which we disable)
            // A new manager is created on each call, so downloads registered with an earlier
            // manager are no longer reached by CancelActiveDownloads.
            m_downloadCancelManager = new DownloadCancelManager();
            ElapsedTimer et = new ElapsedTimer("AzureCommsiOS Initialize");
            try
            {
                {
                // Must be set before LoadSettings runs, because GetCircleSupport points the web
                // service at this URI.
                SERVICEURI = string.Format("https://{0}/CircleSupport.asmx", PrivAppConfig.Settings.CloudWebsiteHost_v3);

                m_blobLeaseManager = new BlobLeaseManage();                
                m_appFolder = appFolder;
                m_userID = userID;
                m_circleID = circleID;
                m_customerID = customerID;
                m_customerAuthToken = customerToken;
                m_publicKey = userPublicKey;
                m_circlePublicKey = circlePublicKey;

                if (callEnsureSASKeys)
                {
                    // Runs after all fields are assigned, since LoadSettings and
                    // SetCSASFromJoinCircle read m_appFolder, m_circleID, m_userID and
                    // m_customerID.
                    LoadSettings();
                }
                    et.ElapsedMs("Done");

                }
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => circleID, false), ReflectionHelper.PrintNameVal(() => appFolder, false));
            }
        } // eof Initialize

        /// <summary>
        /// Delegates to the shared provisioning code, passing the identity, public keys and current
        /// SAS stored by Initialize and LoadSettings.
        /// </summary>
        public dtoResult ProvisionAzureNewCircle(string settingsFile, IPAWebService createOrJoinCloudService)
        {
            return CircleCreate.ProvisionAzureNewCircle_Shared(settingsFile, createOrJoinCloudService, m_userID, m_circleID, m_publicKey, m_circlePublicKey, m_customerID, m_customerAuthToken, m_csas);
        }

        /// <summary>
        /// be sure to call this when the app closes
        /// </summary>
        public void Shutdown()
        {
            using (MethodLoggerX.Log(""))
            {
                try
                {
                    // Cleared before stopping the subscription so CanConnect and the message
                    // handler stop accepting work even if Stop throws.
                    AzureCommsEnabled = false;
                    if (m_topicSubscription != null)
                    {
                        m_topicSubscription.Stop();
                    }
                }
                catch (Exception ex)
                {
                    EH.StdLogException(log, ex);
                }
            }            
        } // eof Shutdown

        /// <summary>
        /// bare bones safe file transfer - no lease
        /// </summary>
        public async Task<bool> UploadFile(string sourceFileName, string remoteFileName, CancellationTokenSource cancelTokenSource)
        {           
            // Returns false instead of throwing on any failure, including a missing source file, a
            // failed SAS renewal or a cancelled token; an existing blob of the same name is
            // overwritten.
            ElapsedTimer et = new ElapsedTimer("UploadFile");
            try
            {
                if (!CanConnect())
                {
                    return false;
                }

                RenewIfNecessary();

                log.InfoFormat("About to UploadFile {0}", remoteFileName);

                // The storage SAS is the container URI carrying its token, so the container client
                // needs no other credentials and blob names are relative to that container.
                Uri containerUri = new Uri(m_csas.StorageSAS);
                CloudBlobContainer container = new CloudBlobContainer(containerUri);
                CloudBlockBlob blob = container.GetBlockBlobReference(remoteFileName);

                using (var fileStream = System.IO.File.OpenRead(sourceFileName))
                {
                    // cancelTokenSource must not be null.
                    await blob.UploadFromStreamAsync(fileStream, null, null, null, cancelTokenSource.Token);
                }
                et.ElapsedMs("uploading {0}", remoteFileName);
                return true;
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex);
                return false;
            }
        } // eof UploadFile

        public async Task<dtoResult> DownloadFileWithCancelSupport(string remoteFileName, string fmapIDForDownloadProgressTracking, CancellationTokenSource cancelTokenSource)
        {   
            // On success Result is true and StringData1 holds the temp file path; on failure the
            // temp file is deleted and the exception goes into ThrownException, while MessageText
            // is set only when CanConnect fails.
            dtoResult ret = new dtoResult();
            ElapsedTimer et = new ElapsedTimer("DownloadFile");
            string tmpFile = "";
            try
            {
                if (!CanConnect())
                {
                    ret.MessageText = string.Format("Cannot {0}, cannot connect to cloud at this time.", new StackFrame().GetMethod().Name);
                    return ret;
                }

                RenewIfNecessary();

                Uri containerUri = new Uri(m_csas.StorageSAS);
                CloudBlobContainer container = new CloudBlobContainer(containerUri);
                CloudBlockBlob blob = container.GetBlockBlobReference(remoteFileName);
                
                // A new temp file in the circle's temp area receives the download, and the caller
                // takes it over through StringData1.
                tmpFile = ClientShared.GetCircleTempFile(m_circleID);

                // now make it so progress in the download can be tracked
                FileMapManagerBandwidthTracker.MonitorFileDownloadProgress(tmpFile, fmapIDForDownloadProgressTracking, m_circleID);

                // OpenOrCreate opens the temp file path returned above, which the download then
                // fills.
                using (FileStream fs = new System.IO.FileStream(tmpFile, FileMode.OpenOrCreate))
                {
                    OperationContext operationContext = new OperationContext();

                    //  what sets a maximimum amount of time to download - this was causing big problems for video - so we now set it to just over an hour because setting this to timespan.max is not allowed.
                    BlobRequestOptions blobRequestOptions = new BlobRequestOptions { MaximumExecutionTime = new TimeSpan(1, 1, 15) };

                    // The task is started before the token is registered; cancelling through
                    // CancelActiveDownloads makes this await throw, which routes to the catch for
                    // deregistration and temp file cleanup. The execution limit above is 1 hour, 1
                    // minute and 15 seconds.
                    Task done = blob.DownloadToStreamAsync(fs, null, blobRequestOptions, operationContext, cancelTokenSource.Token);
                    m_downloadCancelManager.RegisterDownload(cancelTokenSource);
                    
                    await done;
                }

                FileInfo fi = new FileInfo(tmpFile);
                et.ElapsedMs("DownloadFile downloaded file " + remoteFileName + " size " + fi.Length.GetFriendly());
                // Deregistered on both the success path and the catch, so finished downloads are
                // removed from the cancel manager.
                m_downloadCancelManager.DeregisterDownload(cancelTokenSource);
                ret.Result = true;
                ret.StringData1 = tmpFile;
            }
            catch (Exception ex)
            {
                m_downloadCancelManager.DeregisterDownload(cancelTokenSource);
                if (!string.IsNullOrEmpty(tmpFile))
                {
                    Paths.SafeDelete(tmpFile);
                }
                // The inner exception is logged separately so that a wrapped cause is recorded
                // along with the outer exception.
                if (ex.InnerException != null)
                {
                    EH.StdLog(@"async DownloadFileWithCancelSupport INNEREXCEPTION", log, 60000, ex.InnerException, false, null, ReflectionHelper.PrintNameVal(() => remoteFileName, false), ReflectionHelper.PrintNameVal(() => fmapIDForDownloadProgressTracking, false));
                }
                EH.StdLog(@"Got into EH for mobile public async Task<dtoResult> DownloadFileWithCancelSupport", log, 60000, ex, false, null, ReflectionHelper.PrintNameVal(() => remoteFileName, false), ReflectionHelper.PrintNameVal(() => fmapIDForDownloadProgressTracking, false));
                ret.ThrownException = ex;
            }
            return ret;
        } // eof DownloadFile

        /// <summary>
        /// Returns a list of FileDetails - for lots of points you just need to walk the returns and populate a Dictionary<string,FileDetails> with the filename being the key
        /// Null when it cannot connect or a listing request fails, so a partial list is never returned.
        /// </summary>
        public async Task<List<FileDetails>> GetFileList(string prefixFilter)
        {
            ElapsedTimer et = new ElapsedTimer("GetFileList");
            // An empty list is returned when the container has no blobs under the prefix, which
            // differs from the null used for failures.
            List<FileDetails> results = new List<FileDetails>();
            try {
                if (!CanConnect()) {
                   return null;
                }
                
                RenewIfNecessary();

                Uri containerUri = new Uri(m_csas.StorageSAS);
                CloudBlobContainer container = new CloudBlobContainer(containerUri);
                
                // Pages through the listing until the service returns no continuation token; each
                // request asks for at most AZURE_MAX_RESULTS_PER_RESPONSE items.
                BlobContinuationToken blobToken = null;
                do {
                    // The flat listing flag returns blobs inside virtual folders directly instead
                    // of as directory entries, so names in the results are full blob paths.
                    var pageResult = await container.ListBlobsSegmentedAsync(prefixFilter, true, BlobListingDetails.Copy, PaConstants.Cloud.AZURE_MAX_RESULTS_PER_RESPONSE, blobToken, null, null);
                    blobToken = pageResult.ContinuationToken;

                    foreach (var file in pageResult.Results) {
                        // Exact type comparison, so only block blobs are reported and page or
                        // append blobs are skipped.
                        if (file.GetType() == typeof(CloudBlockBlob)) {
                            CloudBlockBlob fp = (CloudBlockBlob)file;
                            
                            // DateTime.MinValue stands in when the service supplies no last
                            // modified time.
                            DateTime lastModified = DateTime.MinValue;
                            if (fp.Properties.LastModified.HasValue) {
                                lastModified = fp.Properties.LastModified.Value.UtcDateTime;
                            }
                            
                            FileDetails fd = new FileDetails {
                                FileName = fp.Name,
                                LastWriteUTC = lastModified,
                                FileSize = fp.Properties.Length,
                                ContentMD5 = fp.Properties.ContentMD5,
                                ETag = fp.Properties.ETag
                            };
                            results.Add(fd);
                        }
                    }
                } while (blobToken != null);
                et.ElapsedMs("done getting file list for {0}", prefixFilter);
                
            } catch(Exception ex) {
                EH.StdLogException(log, ex);
                return null;
            }
            return results;
        } // eof GetFileList

        /// <summary>
        /// Deletes the blob if it is there; false when it cannot connect or the delete fails.
        /// </summary>
        public async Task<bool> DeleteFile(string fileName)
        {            
            try
            {
                if (!CanConnect())
                {
                    return false;
                }

                RenewIfNecessary();

                log.InfoFormat("DeleteFile deleting -> {0}", fileName);

                Uri containerUri = new Uri(m_csas.StorageSAS);
                CloudBlobContainer container = new CloudBlobContainer(containerUri);
                CloudBlockBlob blob = container.GetBlockBlobReference(fileName);
                // DeleteIfExists makes a missing blob count as success, so deleting the same name
                // twice returns true both times.
                await blob.DeleteIfExistsAsync();

                return true;
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => fileName, false));
                return false;
            }
        } // eof DeleteFile

        public async Task<bool> RenameFile(string remoteFromFileName, string remoteToFileName)
        {
            using (MethodLoggerX.Log("RenameFile"))
            {
                try
                {
                    if (!CanConnect())
                    {
                        return false;
                    }
                    RenewIfNecessary();
                }
                catch (Exception ex)
                {
                    EH.StdLogException(log, ex);
                }
                return false;
            }            
        }

        /// <summary>
        /// When CanConnect fails only MessageText is set; other exceptions are stored in
        /// ThrownException without being logged here, unlike ReleaseLease.
        /// </summary>
        public async Task<dtoResult> GetLease(string remoteFileName)
        {
            using (MethodLoggerX.Log("GetLease"))
            {
                dtoResult dto = new dtoResult();
                if (!CanConnect())
                {
                    dto.MessageText = "Can't Connect";
                    return dto;
                }
                try
                {
                    RenewIfNecessary();

                    Uri containerUri = new Uri(m_csas.StorageSAS);
                    CloudBlobContainer container = new CloudBlobContainer(containerUri);
                    CloudBlockBlob blob = container.GetBlockBlobReference(remoteFileName);
                    // The lease manager keeps the blob and its lease under remoteFileName, which
                    // later lease-based downloads and uploads look up.
                    dto = await m_blobLeaseManager.AcquireLease(blob, remoteFileName);
                }
                catch (Exception ex)
                {
                    dto.ThrownException = ex;
                }
                return dto;
            }
        }

        /// <summary>
        /// Call to release a lease on a file -- it could just be that you were leasing something and you don't need it so it might throw an exception about not having it - for example if you took the image back to 2 minutes ago and it wasn't leased.
        /// </summary>
        /// <returns></returns>
        public async Task<dtoResult> ReleaseLease(string remoteFileName)
        {
            using (MethodLoggerX.Log("ReleaseLease"))
            {
                dtoResult dto = new dtoResult();
                if (!CanConnect())
                {
                    dto.MessageText = "Can't Connect";
                    return dto;
                }
                try
                {
                    RenewIfNecessary();
                    // Releases by name alone, so no container or blob reference is built here.
                    dto.Result = await m_blobLeaseManager.ReleaseLease(remoteFileName);
                }
                catch (Exception ex)
                {
                    dto.ThrownException = ex;
                    EH.StdLogException(log, ex);
                }
                return dto;
            }
        }

        /// <summary>
        /// If you call GetLease previously with no exeptions, then you can call this to download the file.
        /// </summary>
        /// <returns></returns>
        public async Task<dtoResult> DownloadFileWithLease(string remoteFileName)
        {
            using (MethodLoggerX.Log("DownloadFileWithLease"))
            {
                dtoResult dto = new dtoResult();
                try
                {
                    // The lease lookup happens before CanConnect, so a missing lease is reported
                    // even when the client is offline.
                    BlobWithLease bwl = m_blobLeaseManager.GetBlobWithLease(remoteFileName);
                    if (bwl == null)
                    {
                        dto.MessageText = string.Format("No lease for {0} found.", remoteFileName);
                        return dto;
                    }
                    if (!CanConnect())
                    {
                        dto.MessageText = "Can't Connect";
                        return dto;
                    }

                    RenewIfNecessary();

                    // The download goes to a new circle temp file whose path is returned in
                    // StringData1 for the caller.
                    string tmpFile = ClientShared.GetCircleTempFile(m_circleID);
                    using (FileStream fs = new System.IO.FileStream(tmpFile, FileMode.OpenOrCreate))
                    {
                        // When the stored entry has no lease ID the blob is read without an access
                        // condition; otherwise the lease ID is sent with the request.
                        if (string.IsNullOrEmpty(bwl.LeaseID))
                        {
                            await bwl.Blob.DownloadToStreamAsync(fs);
                        }
                        else
                        {
                            await bwl.Blob.DownloadToStreamAsync(fs, new AccessCondition { LeaseId = bwl.LeaseID }, new BlobRequestOptions(), new OperationContext());
                        }
                    }
                    dto.Result = true;
                    dto.StringData1 = tmpFile;
                }
                catch (Exception ex)
                {
                    dto.ThrownException = ex;
                    EH.StdLogException(log, ex);
                }
                return dto;
            }
        } // eof DownloadFileWithLease

        public async Task<dtoResult> UploadFileWithLease(string sourceFileName, string remoteFileName)
        {
            using (MethodLoggerX.Log("UploadFileWithLease"))
            {
                dtoResult dto = new dtoResult();
                try
                {
                    // A lease must first be recorded through GetLease for this name, otherwise
                    // only MessageText is set and nothing is uploaded.
                    BlobWithLease bwl = m_blobLeaseManager.GetBlobWithLease(remoteFileName);
                    if (bwl == null)
                    {
                        dto.MessageText = string.Format("No lease for {0} found.", remoteFileName);
                        return dto;
                    }
                    if (!CanConnect())
                    {
                        dto.MessageText = "Can't Connect";
                        return dto;
                    }
                    RenewIfNecessary();
                    using (var fileStream = System.IO.File.OpenRead(sourceFileName))
                    {                        
                        // Writes to a blob holding an active lease must carry the matching lease
                        // ID or the storage service rejects them, so the ID is attached whenever
                        // one was stored.
                        if (string.IsNullOrEmpty(bwl.LeaseID))
                        {
                            await bwl.Blob.UploadFromStreamAsync(fileStream);
                        }
                        else
                        {
                            await bwl.Blob.UploadFromStreamAsync(fileStream, new AccessCondition { LeaseId = bwl.LeaseID }, new BlobRequestOptions(), new OperationContext());
                        }
                    }
                    dto.Result = true;
                }
                catch (Exception ex)
                {
                    dto.ThrownException = ex;
                    EH.StdLogException(log, ex);
                }
                return dto;
            }
        } // eof UploadFileWithLease

        /// <summary>
        /// Cancels the tokens registered by DownloadFileWithCancelSupport with the current manager.
        /// </summary>
        public void CancelActiveDownloads()
        {
            m_downloadCancelManager.CancelAll();
        }



        CloudTableClient TableClientFromURI(string tableSas)
        {
            using (MethodLoggerX.Log(""))
            {
                CloudTableClient ret = null;
                try
                {
                    //this is the external endpoint reachable from mobile devices
                    string tableEndpoint = tableSas.Substring(0, tableSas.IndexOf('?'));
                    // The credential is the whole query string including its leading '?'.
                    StorageCredentials tableCredentials = new StorageCredentials(tableSas.Substring(tableEndpoint.Length));
                    tableEndpoint = tableEndpoint.Substring(0, tableEndpoint.LastIndexOf("/"));
                    ret = new CloudTableClient(new Uri(tableEndpoint), tableCredentials);
                }
                catch (Exception ex)
                {
                    EH.StdLogException(log, ex);
                }
                return ret;
            }
        }

        void LoadSettings()
        {
            using (MethodLoggerX.Log(""))
            {
                try
                {
                    // Same file that SetCSASFromJoinCircle writes, so keys obtained in one run are
                    // reused in the next until they near expiry.
                    string csasFile = Path.Combine(m_appFolder, "CircleSAS-2.json");
                    string json = string.Empty;

                    if (File.Exists(csasFile))
                    {
                        // try to use the settings file - check to see if it is expired
                        try
                        {
                            using (TextReader tr = new StreamReader(csasFile))
                            {
                                json = tr.ReadToEnd();
                            }
                            m_csas = JsonConvert.DeserializeObject<CircleSAS>(json);
                        }
                        catch (Exception ex)
                        {
                            // An unreadable or malformed cache file leaves m_csas null, which
                            // makes NeedToRenew request new keys below.
                            m_csas = null;
                            EH.StdLogException(log, ex);
                        }
                    }

                    if (NeedToRenew(m_csas))
                    {
                        log.InfoFormat("{0} decided we need a new m_csas for appfolder:{1}", new StackFrame().GetMethod().Name, m_appFolder);
                        m_cs = GetCircleSupport();

                        // New keys are requested only when the service reports that the circle
                        // exists; otherwise m_csas keeps whatever was loaded, possibly null or
                        // close to expiry.
                        if (m_cs.CircleExists(m_circleID, m_customerID))
                        {
                            SetCSASFromJoinCircle();
                        }
                    }
                }
                catch (Exception ex)
                {
                    EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => m_appFolder, false));
                }
            }
        } // eof LoadSettings

        /// <summary>
        /// A null SAS, an empty TableSAS or less than RENEW_THRESHOLD_IN_MIN minutes left means
        /// renew; for example Expiry at 10:00 UTC and now 08:30 gives 90 minutes, below 180, so it
        /// renews, and an already expired SAS gives a negative value and renews too. An exception
        /// returns false.
        /// </summary>
        private bool NeedToRenew(CircleSAS csas)
        {
            try
            {
                if (csas == null)
                {
                    return true;
                }
                if (string.IsNullOrEmpty(csas.TableSAS))
                {
                    return true;
                }

                TimeSpan shelfLife = csas.Expiry - DateTime.UtcNow;
                if (shelfLife.TotalMinutes < RENEW_THRESHOLD_IN_MIN)
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex);
            }
            return false;
        } // eof NeedToRenew

        /// <summary>
        /// Builds a new platform-specific web service client on each call and points it at
        /// SERVICEURI, so Initialize must have set that first.
        /// </summary>
        IPAWebService GetCircleSupport()
        {         
            IPAWebService circleSupport = AzureCommsStandard.WebServiceForPlatform.GetCircleSupportWS();
            circleSupport.SetURI(SERVICEURI);
            return circleSupport;
        } // eof GetCircleSupport

        /// <summary>
        /// calls circle support and gets sets our SAS keys
        /// </summary>
        /// <returns></returns>
        bool SetCSASFromJoinCircle()
        {
            // Requests read and write access for this user; on success the returned keys replace
            // m_csas and are cached to disk, and on a refused request m_csas is cleared so
            // CanConnect fails until a later renewal succeeds.
            bool bRet = false;
            try
            {
                log.InfoFormat("{0} is about to call JoinCircle to get SAS keys for circle {1}", new StackFrame().GetMethod().Name, m_circleID);                
                dtoJoinCircle dto = new dtoJoinCircle { circleID = m_circleID, userID = m_userID, bReadAccess = true, bWriteAccess = true, customerID = m_customerID };
                string response = m_cs.DoWebStuff(m_circleID, JsonConvert.SerializeObject(dto));

                dtoResult res = JsonConvert.DeserializeObject<dtoResult>(response);
                if (res.Result)
                {
                    // ObjectData1 arrives as a generic JSON object and is converted here into
                    // CircleSAS.
                    m_csas = ((JObject)res.ObjectData1).ToObject<CircleSAS>();
                    bRet = true;                        
                }
                else
                {
                    log.InfoFormat("{0} the DoWebStuff call failed {1}", new StackFrame().GetMethod().Name, res.MessageText);
                    m_csas = null;
                }

                // Only a non-null result is written, so a refused request leaves the previous
                // cache file in place even though m_csas was cleared.
                if (m_csas != null)
                {
                    response = JsonConvert.SerializeObject(m_csas);
                    File.WriteAllText(Path.Combine(m_appFolder, "CircleSAS-2.json"), response);
                }
            }
            catch (Exception ex)
            {
                // Transient network errors are reported to the online oracle as a failed call
                // instead of being logged.
                if (ex.IsTransientException())
                {
                    OnlineStatusOracle.Instance.NetCallReportSuccess(false);
                }
                else
                {
                    EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => m_circleID, false), ReflectionHelper.PrintNameVal(() => m_userID, false), ReflectionHelper.PrintNameVal(() => m_customerID, false));
                }
            }
            return bRet;
        } // eof SetCSASFromJoinCircle

        /// <summary>
        /// Do this every time you are going to try to use our SAS keys - prior to coming here you need to do LoadSettings which sets up m_csas
        /// </summary>
        void RenewIfNecessary()
        {
            // Called before each SAS-based operation; the return value of SetCSASFromJoinCircle is
            // not checked, so callers go on reading m_csas directly and their own catch blocks
            // handle what follows if it was cleared.
            try
            {
                if (NeedToRenew(m_csas))
                {
                    // m_cs is assigned only when LoadSettings decided renewal was needed, so it
                    // can still be null when keys later near expiry.
                    if (m_cs == null)
                    {
                        log.WarnFormat("{0} m_cs was null", new StackFrame().GetMethod().Name);
                        m_cs = GetCircleSupport();
                    }
                    SetCSASFromJoinCircle();
                }
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex);
            }
        } // eof RenewIfNecessary

        void IMessagePushPop.Initialize(string appFolder, string userID, string circleID)
        {
            // The parameters are used only in the error log; the subscription is built from the
            // fields set by the public Initialize, and keys must already be loaded into m_csas.
            using (MethodLoggerX.Log(""))
            {
                try
                {
                    // have to initialize internal resources we use otherwise we get some null pointer exc.                
                    if (m_csas == null)
                    {
                        // Returning here leaves m_topicSubscription null, so Online stays false
                        // and pushes are skipped.
                        log.WarnFormat("{0} cannot do its thing, m_csas is null", EH.MethodName("Initialize"));
                        return;
                    }

                    if (string.IsNullOrEmpty(m_csas.TopicKeyValue))
                    {
                        log.WarnFormat("{0} cannot do its thing, m_csas.TopicKeyValue is empty   ISNULL:{1}", EH.MethodName("Initialize"), (m_csas.TopicKeyValue == null).ToString());
                        return;
                    }

                    // The configured Service Bus address is reduced to its name without protocol,
                    // as TopicSubMobile expects.
                    string addressNoProtocol = StringExtension.GetServiceBusNameFromAddress(PrivAppConfig.Settings.CloudServiceBus_v3);

                    m_topicSubscription = new TopicSubMobile(addressNoProtocol,
                       CircleContainerName,
                        m_userID, 
                        m_csas.TopicKeyName,
                        m_csas.TopicKeyValue);              

                        // Routes every message received by the subscription to
                        // OnNewSubscriptionClientMessage.
                        m_topicSubscription.OnMessageMobilePubSub = this.OnNewSubscriptionClientMessage;
                }
                catch (Exception ex)
                {
                    EH.StdLogException(log, ex, ReflectionHelper.PrintNameVal(() => appFolder, false), ReflectionHelper.PrintNameVal(() => userID, false), ReflectionHelper.PrintNameVal(() => circleID, false));
                }
            }
        }

        public async Task PushObject(string objName, object serializableObject)
        {
            // Returns without sending when no subscription exists, so objects pushed before
            // IMessagePushPop.Initialize succeeds are dropped.
            if (m_topicSubscription == null)
            {
                return;
            }
            ElapsedTimer et = new ElapsedTimer(EH.MethodName("PushObject"));
            try
            {
                string serializedJSONObject = JsonConvert.SerializeObject(serializableObject);
                // The logged JSON is truncated to 256 characters with a marker in the middle,
                // while the full JSON is sent.
                log.InfoFormat("{0} about to send object: {1}", EH.MethodName("PushObject"), StringExtension.TruncateWithMessageInMiddle(serializedJSONObject, 256, "_[truncated]_"));

                // ObjectName lets receivers route the body and SenderID lets them drop their own
                // messages, which OnNewSubscriptionClientMessage does.
                Dictionary<string, string> properties = new Dictionary<string, string>();
                properties.Add(@"ObjectName", objName);
                properties.Add(@"SenderID", m_userID);

                m_topicSubscription.PushMessage(serializedJSONObject, properties);                
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex);
            }
            et.ElapsedMs(string.Empty, 200);
        }

        public void PostObject(string objName, object serializableObject)
        {
            // PushObject is started without being awaited, so this returns before the push
            // completes; PushObject logs its own exceptions.
            PushObject(objName, serializableObject);
        }

        /// <summary>
        /// Real time processing of incoming pub sub messages
        /// </summary>
        public void OnNewSubscriptionClientMessage(object obj) {
            // Expects a Dictionary<string, object> with SenderID, ObjectName and body keys; a
            // missing key or a different object type throws and is logged, and when no OnMessage
            // callback is set the message is dropped.
            try {
                if (!AzureCommsEnabled) {        // some platforms want to AVOID this kind of message, for them we set this to false, 
                    log.WarnFormat("{0} is discarding pubsub msg because !AzureCommsEnabled", EH.MethodName("OnNewSubscriptionClientMessage"));
                    return;
                }              
                ElapsedTimer et = new ElapsedTimer(new StackFrame().GetMethod().Name);
                Dictionary<string, object> subProps = (Dictionary<string, object>)obj;

                string sName = string.Empty;
                if(OnMessage != null) {

                    // Case-insensitive comparison, so a SenderID of "ABC" matches a user ID of
                    // "abc" and the message is ignored.
                    if (string.Compare(Convert.ToString(subProps["SenderID"]), m_userID, true) == 0) {                // drop our own messages on the floor 
                        return;
                    }

                    sName = Convert.ToString(subProps["ObjectName"]);
                    // A body that is not a string becomes null and is passed to the callback as
                    // null.
                    string serializedObj = subProps["body"] as System.String;
                         
                    OnMessage(sName, serializedObj);
                }
                et.ElapsedMs(sName);
            } catch(Exception ex) {
                EH.StdLogException(log, ex);
            }
        } // eof OnNewSubscriptionClientMessage

        public void SetNewCloudRealTimeMessageCallback(NewMessage callback)
        {
            using (MethodLoggerX.Log(""))
            {
                // Replaces any earlier callback; there is only one subscriber at a time.
                this.OnMessage = callback;             
            }
        } // eof SetNewCloudRealTimeMessageCallback

        /// <summary>
        /// Basically this is the list of last access times for each user
        /// </summary>
        /// <returns></returns>
        public Task<Dictionary<string, DateTime>> GetLastAccessTimes(int iTimeout = 15000) {
            // Returns an empty dictionary without calling the service when the app is in the
            // background, the device looks offline, CanConnect fails or the service returns null.
            // The work runs on the thread pool because the OnlineStatus call is synchronous, and
            // iTimeout is applied as the web service timeout.
            Dictionary<string, DateTime> retDict = new Dictionary<string, DateTime>();            
            return Task.Run(() => {
                if (ClientShared.Instance.PlatformSpecificHandler.CurrentState() == ApplicationState.Background) {
                    return retDict;
                }

                if (!OnlineStatusOracle.Instance.IsDeviceLikelyOnline()) {
                    return retDict;
                }

                ElapsedTimer et = new ElapsedTimer(EH.MethodName("GetLastAccessTimes"));
                try  {
                    if (CanConnect())
                    {
                        // A separate client is built here instead of reusing m_cs, so the timeout
                        // set below does not affect other calls.
                        IPAWebService webService = AzureCommsStandard.WebServiceForPlatform.GetCircleSupportWS();
                        webService.SetURI(SERVICEURI);
                        webService.SetWsTimeout(iTimeout);  // specific for this call!
                        PeerStatusInfo[] psi = webService.OnlineStatus(m_circleID, m_customerID);
                        if (psi != null) {
                            foreach (PeerStatusInfo ps in psi) {
                                // A duplicate PeerID makes Add throw, which lands in the catch and
                                // returns the entries added so far.
                                retDict.Add(ps.PeerID, ps.LastAccess);
                            }
                            et.ElapsedMs("getting last access times");
                            OnlineStatusOracle.Instance.NetCallReportSuccess(true);
                        }
                    }
                } catch(Exception ex) {
                    if (!ex.IsTransientException()) { 
                        EH.StdLogException(log, ex);
                    }
                    // Every failure, transient or not, is reported to the oracle as a failed call,
                    // and only non-transient ones are logged.
                    OnlineStatusOracle.Instance.NetCallReportSuccess(false);
                }
                return retDict;
            });
        } // eof GetLastAccessTimes

        public bool CheckForNewMessage()
        {
            // Returns false when no subscription exists; otherwise the subscription answers the
            // poll itself.
            if (m_topicSubscription == null)
            {
                return false;
            }
            return m_topicSubscription.CheckForNewMessage();
        } // eof CheckForNewMessage
    }   // eof AzureFileXferAndTopicSubMobile
}       // eof namespace
