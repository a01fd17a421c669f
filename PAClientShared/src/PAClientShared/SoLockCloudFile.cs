using MessagesPCL;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace PAClientShared {

    /// <summary>
    /// Wraps one cloud blob and its local copy. Call DownloadCloudFile before UploadSharedCloudFile
    /// on the same instance so the upload can merge unknown members and reuse a lease taken at
    /// download.
    /// </summary>
    public class SoLockCloudFile<T> {
        // statics
        private static IPALog m_log;
        private static IPALog log { get { if (m_log == null) { m_log = Logging.GetClassLogger(""); } return m_log; } }


        // members
        private string m_cloudFileName = String.Empty;  // aka member ID
        private string m_LocalFileFullPath = String.Empty;
        public string CloudFileName { get { return m_cloudFileName; } }
        public string LocalFileFullPath { get { return m_LocalFileFullPath; } }

        private string m_downloadedJSON = String.Empty;
        private PrivAppHost m_host;
        private string m_appFolder;
        private IRemoteFileSystem m_remoteFS;
        private bool m_gotLease;


        // empty ctor allowable 
        public SoLockCloudFile(string appFolder, IRemoteFileSystem remoteFS, CloudFileType cloudFileType, string contextID) {

            m_remoteFS = remoteFS;
            m_appFolder = appFolder;

            SetMemberPaths(appFolder, cloudFileType, contextID);
        }
        // non empty ctor: primarily for upload cases
        public SoLockCloudFile(PrivAppHost host, CloudFileType cloudFileType, string contextID) {

            m_host = host;
            m_remoteFS = host.CloudFS;
            m_appFolder = host.GetAppFolder();

            SetMemberPaths(m_appFolder, cloudFileType, contextID);
        }

        // this member answers the question of when should we erase a json member when parsing down blob content.  Basically, 
        // if a schema file does not know about a future datamember it will not copy it up with it's newly editted change.  So this
        // allows us to keep track of what the newly minted object has if so we can merge it before upload and not delete it accidentally.
        private static JsonFutureSchemaSupport m_jsonFutureSchemaFixer;

        /// <summary>
        /// Builds the shared merge rules once per closed type T; every instance uses the same
        /// fixer.
        /// </summary>
        static SoLockCloudFile() {
            List<string> exceptPotentialFutreDataMemberNames = new List<String>() { "MembersMasterProfileIDs",
                                                                                    "DeviceAESKeys", 
                                                                                    "PermissionsGranted",
                                                                                    "UPCS_CustomSchemaProperties",
                                                                                    "Channels",
                                                                                    "SecurityACL",
                                                                                    "FileDetails",
                                                                                    "AllEntries",
                                                                                    "ExtendedProperties"
            };

            // if the array contains these member names AND one of the strings after the column then check only those string values before copying the new instance member in.
            List<Tuple<string, string>> arrayNameArrayPrimaryKeyMemberNames = new List<Tuple<string, string>>() { new Tuple<string, string>("MemberRoster", "MJS_MasterProfileID"),
                                                                                                                    new Tuple<string, string>("InviteRegistry", "InviteID"),
                                                                                                                    new Tuple<string, string>("SecurityACEs", "PrincipalID"),
                                                                                                                    new Tuple<string, string>("MasterProfileDeviceProfiles", "DeviceProfileID")
            };

            // make sure DM names containing the prefix "t_" are not stomped.. these are like transient like throw away control values would not save or support these.
            List<string> wildCardExceptionMatchingStringsList = new List<String>() { "t_" };

            m_jsonFutureSchemaFixer = new JsonFutureSchemaSupport(exceptPotentialFutreDataMemberNames, arrayNameArrayPrimaryKeyMemberNames, wildCardExceptionMatchingStringsList);
        }

        /// <summary>
        /// DC Will set the local and remote paths for the saved/downloaded file based on the type passed in
        /// </summary>
        /// <param name="appFolder"></param>
        /// <param name="cloudFileType"></param>
        /// <param name="contextID"></param>
        private void SetMemberPaths(string appFolder, CloudFileType cloudFileType, string contextID) {

            // An unknown file type is only logged, so both paths stay empty and later calls run
            // with an empty cloud name.
            switch (cloudFileType) {
                case CloudFileType.CFT_CIRCLE_SETTINGS:
                    m_cloudFileName = SharedSettingManager.GetSharedSettingsFileName(String.Empty);
                    m_LocalFileFullPath = PaConverters.GetLocalSysFilePathStatic(m_cloudFileName, appFolder);
                    break;
                case CloudFileType.CFT_CHANNEL_SETTINGS:
                    m_cloudFileName = SharedSettingManager.GetSharedSettingsFileName(contextID);
                    m_LocalFileFullPath = PaConverters.GetLocalSysFilePathStatic(m_cloudFileName, appFolder);
                    break;
                case CloudFileType.CFT_MASTER_PROFILE:
                    m_cloudFileName = MasterProfileSettings.GetMasterProfileFileName(contextID);
                    m_LocalFileFullPath = PaConverters.GetLocalSysFilePathStatic(m_cloudFileName, appFolder);
                    break;
                case CloudFileType.CFT_TEST_FILE:
                    m_cloudFileName = FileMapManager.GetTestFileName(contextID);
                    m_LocalFileFullPath = PaConverters.GetTestFileFullPath(m_cloudFileName, appFolder);
                    break;

                case CloudFileType.CFT_MPF_DISMISSALS:
                    m_cloudFileName = NotificationHubSharedDb.GetMasterProfileNTFFileName(contextID);
                    m_LocalFileFullPath = PaConverters.GetLocalSysFilePathStatic(m_cloudFileName, appFolder);
                    break;
                default:
                    EH.StdLog("DEV MISTAKE!! Invalid ctor params", log, 70000, null, true, null, ReflectionHelper.PrintNameVal(() => contextID), ReflectionHelper.PrintNameVal(() => cloudFileType));
                    break;
            }
        }

        /// <summary>
        /// DC .. don't know what this is returning anymore but this is easier to track. 
        /// </summary>
        /// <param name="obtainLock"></param>
        /// <param name="deserializedObject"></param>
        /// <param name="isMissing"></param>
        /// <param name="saveLocalFireEvents"></param>
        /// <returns></returns>
        public bool DownloadCloudFile(bool obtainLock, out T deserializedObject, out bool isMissing, bool saveLocalFireEvents = false) {

            int lockSpinRetries = 5;
            int lockSpinSecondsInterval = 3;
            bool retval = false;
            deserializedObject = default(T);
            isMissing = false;
            // The lease flag is reset on every download, so a lease taken by an earlier call on
            // this instance is no longer tracked.
            m_gotLease = false;
            string tempFileNameForDownload = null;

            try {

                // Downloads block on task results, so the method must run off the UI thread.
                ClientShared.ValidateInvokeRequired(true);   // this should only be a background thread 

                if (obtainLock) {

                    dtoResult leaseRequest = null;    // make compiler happy

                    for (int attempt = 0; attempt < lockSpinRetries; attempt++) {
                        leaseRequest = m_remoteFS.GetLease(m_cloudFileName).Result;
                        // A missing blob on the first try is retried once; from the second try on,
                        // a missing report ends the loop and isMissing stays true.
                        if (leaseRequest.StringData1 == "BLOB_NO_EXIST") {
                            isMissing = true;
                            if (attempt > 0) break; // let it retry a couple of times.  This has begun to be a problem but not sure why just yet.
                        }
                        else if (leaseRequest.Result) {
                            break;  // got the lease cool on with it
                        }
                        log.InfoFormat("{0} failed to get lease (attempt #{1}), isMissing:{2} retrying in a few seconds...{3}",
                                       new StackFrame().GetMethod().Name, attempt + 1, isMissing, m_cloudFileName);

                        // try again in a few seconds but no less 1x the network delay
                        ClientShared.SleepSafe(lockSpinSecondsInterval * 1000);

                        if (ClientShared.ShuttingDown) break;    // sanity check
                    }
                    // The loop can end without a lease (retries spent, shutdown, or a missing
                    // blob), so only a true Result here marks the lease as held; with five tries
                    // three seconds apart a caller can wait about fifteen seconds.
                    if (leaseRequest.Result) {
                        m_gotLease = true;
                        tempFileNameForDownload = m_remoteFS.DownloadFileWithLease(m_cloudFileName).Result.StringData1;
                    }
                }
                else {

                    CancellationTokenSource cancelDownloadSource = new CancellationTokenSource();
                    Task<dtoResult> t = m_remoteFS.DownloadFileWithCancelSupport(m_cloudFileName, string.Empty, cancelDownloadSource);
                    if (t.Result.Result) {
                        tempFileNameForDownload = t.Result.StringData1;
                    }
                    else {
                        var ex = t.Result.ThrownException;
                        // compound exception could be any number of nested exceptions.  We're just going lowest common denominator not found.
                        // im sure this is correct to look for our common EH.MessagesPCLConsumer errcode but if not this is safer
                        if (t.Result.ThrownException.IsCloudNotFoundException() && ex.IsCloudNotFoundException()) {
                            log.InfoFormat("{0} {1} is not available, returning FALSE and ISMISSING=TRUE",
                                           new StackFrame().GetMethod().Name, m_cloudFileName);
                            isMissing = true;
                            return false;
                        }
                    }
                }

                // common download code..
                if (tempFileNameForDownload.IsNullEmpty()) {
                    // A missing blob is expected here and already logged, so only other failures
                    // are warned about.
                    if (!isMissing) {
                        log.WarnFormat("{0} got null back, probably a) can't connect to Azure or b) failed to obtain lease {1}",
                                       new StackFrame().GetMethod().Name, m_cloudFileName);
                    }
                }
                else {

                    string fileContent = File.ReadAllText(tempFileNameForDownload);
                    // An empty file is not deserialized and the method returns false.
                    if (fileContent.Length > 0) {
                        deserializedObject = JsonConvert.DeserializeObject<T>(fileContent);
                        if (deserializedObject != null) {

                            // The raw downloaded text is kept so UploadSharedCloudFile can put
                            // back members that T does not declare and that deserializing into T
                            // dropped.
                            m_downloadedJSON = fileContent;     // save this for comparision later on potentially lossy deserialization results.
                            retval = true;
                            if (saveLocalFireEvents) {
                                // The local copy and the events happen only after the content
                                // deserialized into a non-null T, so local readers never get a
                                // file this type could not read.
                                if (!tempFileNameForDownload.SafeCopy(m_LocalFileFullPath)) {
                                    log.ErrorFormat("{0} unable to copy downloaded blob to local store {1}", new StackFrame().GetMethod().Name, m_LocalFileFullPath);
                                }
                                else {
                                    if (m_host != null) {
                                        m_host.FireEvents(m_LocalFileFullPath, string.Empty);
                                    }
                                }
                            }
                        }
                        else {
                            log.WarnFormat("{0} file did not deserialize:\r\n{1}\r\n{2}", new StackFrame().GetMethod().Name, m_cloudFileName, fileContent);
                        }
                    }
                    else {
                        log.WarnFormat("{0} file was empty cannot deserialize {1}", new StackFrame().GetMethod().Name, m_cloudFileName);
                    }

                    // cleanup the tempfile, this only matters in debug mode where we store the settingsfile into the working directory not %appdata%
                    tempFileNameForDownload.SafeDelete();
                }


            }
            catch (Exception e) {
                // A not-found error thrown from anywhere in the download is reported through
                // isMissing, not logged as a failure; retval stays false.
                if (e.IsCloudNotFoundException()) {
                    log.InfoFormat("{0} {1} MAIN_EX_HANDLER is not available", new StackFrame().GetMethod().Name, m_cloudFileName);	// no other code sees this as an error but 
                    isMissing = true;
                }
                else {
                    EH.StdLogException(log, e, ReflectionHelper.PrintNameVal(() => m_cloudFileName));
                }
                tempFileNameForDownload.SafeDelete();
            }

            return retval;
        }

        /// <summary>
        /// DC most calls to release the lock will be from the call stack above as an out param.  However, there is a case where the called
        /// could return a missing flag.  In that case, we will hand them a valid lease and instruct them to release lease manually.
        /// This is the helper method to do that.
        /// </summary>
        internal void ReleaseLock() {
            try {

                ClientShared.ValidateInvokeRequired(true);   // this should only be a background thread 

                // Does nothing unless this instance holds a lease; the flag is cleared only when
                // the release succeeds.
                if (m_gotLease) {
                    if (!m_remoteFS.ReleaseLease(m_cloudFileName).Result.Result) {
                        // this is big. it means the next stop owns the lock too. unsynchronized, bug!!									
                        log.WarnFormat("{0} lease release failed for ->{1}-<", new StackFrame().GetMethod().Name, m_cloudFileName);	// storage doesn't have errcodes client code must process. maybe if they were included we'd have better info here.
                    }
                    else {
                        m_gotLease = false;
                    }
                }
            }
            catch (Exception e) {
                EH.StdLogException(log, e, ReflectionHelper.PrintNameVal(() => m_cloudFileName));
            }
        }

        public bool UploadSharedCloudFile(object newBlobObject) {

            bool wasUploaded = false;
            string newObjectJson = string.Empty;
            try {

                ClientShared.ValidateInvokeRequired(true);   // this should only be a background thread 

                // back from the dead 05-05-15:  net40 does not support the cancellation tokens in uploadfilebatched() so 
                // use this variant instead.
                using (CircleTempfile ct = new CircleTempfile(m_appFolder)) {

                    JsonSerializerSettings settings = new JsonSerializerSettings {
                        ContractResolver = SkipTransientPropertiesContractResolver.Instance
                    };

                    newObjectJson = JsonConvert.SerializeObject(newBlobObject, Formatting.Indented, settings);  // convert object->json string
                    string outputJson = newObjectJson;  // potential end result

                    // compare the newObject (mpo) to the one we encountered when we downloaded it this last time.
                    if (!m_downloadedJSON.IsNullEmpty()) {
                        object fixedDeserializedObject;
                        // The fixer is handed the downloaded JSON and the new JSON; when it
                        // reports a change, its merged object is serialized with the same settings
                        // so transient properties stay out.
                        if (m_jsonFutureSchemaFixer.RestoreJsonBitsWeDontKnowAbout(m_downloadedJSON, newObjectJson, out fixedDeserializedObject)) {
                            outputJson = JsonConvert.SerializeObject(fixedDeserializedObject, Formatting.Indented, settings);
                        }
                    }

                    File.WriteAllText(ct.FilePath, outputJson);

                    log.InfoFormat("{0} --> {1}", new StackFrame().GetMethod().Name, m_cloudFileName);

                    bool retval = false;
                    // The lease upload path releases the lease right after the upload, whether the
                    // upload succeeded or not, so a single lease covers one download and one
                    // upload.
                    if (m_gotLease) {
                        Task<dtoResult> t1 = m_remoteFS.UploadFileWithLease(ct.FilePath, m_cloudFileName);
                        // The two second wait only decides whether a warning is logged; the Result
                        // read below still blocks until the upload task finishes.
                        if (!t1.Wait(2000)) {
                            log.WarnFormat("****** {0} took longer that 2 seconds {1}", new StackFrame().GetMethod().Name, m_cloudFileName);
                        }

                        retval = t1.Result.Result;
                        // When release fails the lease flag stays set, so a later ReleaseLock call
                        // on this instance can try again.
                        if (!m_remoteFS.ReleaseLease(m_cloudFileName).Result.Result) {
                            // this is big. it means the next stop owns the lock too. unsynchronized, bug!!									
                            log.WarnFormat("{0} lease release failed for ->{1}-<", new StackFrame().GetMethod().Name, m_cloudFileName);	// storage doesn't have errcodes client code must process. maybe if they were included we'd have better info here.
                        }
                        else {
                            m_gotLease = false;
                        }
                    }
                    else {
                        CancellationTokenSource uploadCancelSource = new CancellationTokenSource();
                        Task<bool> t1 = m_remoteFS.UploadFile(ct.FilePath, m_cloudFileName, uploadCancelSource);
                        if (!t1.Wait(2000)) {
                            log.WarnFormat("****** {0} took longer that 2 seconds {1}", new StackFrame().GetMethod().Name, m_cloudFileName);
                        }
                        retval = t1.Result;
                    }

                    string logDetails = String.Empty;

                    if (retval) {
                        wasUploaded = true;
                    }
                    else {
                        log.WarnFormat("{0} failed on {1}", new StackFrame().GetMethod().Name, m_cloudFileName);
                    }
                    log.InfoFormat("{0} completed. Result is {1} {2}  {3}", new StackFrame().GetMethod().Name, wasUploaded, m_cloudFileName, logDetails);

                    // copy the file to it's local store so that anyone accessing it locally after an SYNC or a download gets the right answer.
                    if (wasUploaded) {
                        //Since the upload worked, signal the hub
                        if (m_host != null) {
                            m_host.BroadcastFileSyncNow();
                        }
                        if (!ct.FilePath.SafeCopy(m_LocalFileFullPath)) {
                            log.ErrorFormat("{0} unable to copy serialized object file to local store {1}", new StackFrame().GetMethod().Name, m_LocalFileFullPath);
                        }
                        else {
                            if (m_host != null) {
                                m_host.FireEvents(m_LocalFileFullPath, string.Empty);
                            }
                        }
                    }

                }  // using circle temp file and no need to delete here since we are disposing of the temp file via the construct!!

            }
            catch (Exception e) {
                EH.StdLogException(log, e, ReflectionHelper.PrintNameVal(() => m_appFolder), 
                                           ReflectionHelper.PrintNameVal(() => newObjectJson),
                                           ReflectionHelper.PrintNameVal(() => m_LocalFileFullPath), 
                                           ReflectionHelper.PrintNameVal(() => m_cloudFileName));
            }

            // Exceptions are logged and reported as false; the temp file is removed when the using
            // block disposes it.
            return wasUploaded;
        }
    }
}    // end of namespace
