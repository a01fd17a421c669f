using MessagesPCL;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace PAClientShared
{
    /// <summary>
    /// A circle's cloud file store: plain and leased transfers of named remote files.
    /// </summary>
    public interface IRemoteFileSystem
    {
        Task<bool> UploadFile(string sourceFileName, string remoteFileName, CancellationTokenSource cancelTokenSource);
        Task<dtoResult> DownloadFileWithCancelSupport(string remoteFileName, string fmapIDForDownloadProgressTracking, CancellationTokenSource cancelTokenSource);
        Task<List<FileDetails>> GetFileList(string prefixFilter);
        Task<dtoResult> GetLease(string remoteFileName);
        Task<dtoResult> ReleaseLease(string remoteFileName);
        Task<dtoResult> DownloadFileWithLease(string remoteFileName);
        Task<dtoResult> UploadFileWithLease(string sourceFileName, string remoteFileName);
    }

    public delegate void NewMessage(string objName, string serializedJson);

    /// <summary>
    /// A circle's real-time channel: objects pushed to the other members, and theirs handed to the callback.
    /// </summary>
    public interface IMessagePushPop
    {
        void Initialize(string appFolder, string userID, string circleID);
        Task PushObject(string objName, object serializableObject);
        void SetNewCloudRealTimeMessageCallback(NewMessage callback);
        Task<Dictionary<string, DateTime>> GetLastAccessTimes(int iTimeout = 15000);
        void SetPriority(SyncRelated.SyncPriority priority);
        void Shutdown();
    }

    public class PeerStatusInfo
    {
        public string PeerID;
        public DateTime LastAccess;
    }

    /// <summary>
    /// The circle support web service.
    /// </summary>
    public interface IPAWebService
    {
        void SetURI(string uri);
        void SetWsTimeout(int milliseconds);
        bool CircleExists(string circleID, string customerID);
        string DoWebStuff(string circleID, string jsonData);
        PeerStatusInfo[] OnlineStatus(string circleID, string customerID);
        string CreateCircle(string ownerUserID, string ownerPublicKey, string circlePublicKey, string customerID, string customerAuthToken);
        string CreateCircleWithID(string ownerUserID, string circleID, string ownerPublicKey, string circlePublicKey, string customerID, string customerAuthToken);
        string PullAuthVerificationRequest2(string authQueueName, string pullerDeviceProfileId);
        string GetRAVStatus(string ravID);
        void DeleteCircleKey(string inviteID);
    }

    public enum CloudFileType
    {
        CFT_CIRCLE_SETTINGS,
        CFT_CHANNEL_SETTINGS,
        CFT_MASTER_PROFILE,
        CFT_TEST_FILE,
        CFT_MPF_DISMISSALS,
    }

    public enum ApplicationState
    {
        Foreground,
        Background,
    }

    [Flags]
    public enum PlatformCapability
    {
        None = 0,
    }

    public interface IPlatformSpecific
    {
        bool CopyToClipboard(string text);
        int GetBuildNumber();
        DateTime GetLastUpdate();
        string GetThumbnailPlatformPathForImageFile(string imageFileName, bool relativePath);
        void InitPlatformSpecificHandler(object context);
        byte[] ResizeImageIfTooBigConvertToJpg(byte[] imgBytes, int widthThreshold, int heightThreshold);
        void EnsureImageThumbnailExists(string imageFileNameOnly);
        PlatformCapability GetPlatformCapabilities();
        ApplicationState CurrentState();
        DevicePlatform GetPlatform();
        bool IsMainThread();
    }

    public interface IApplicationSpecific
    {
        string GetAppFolder();
    }

    public interface IProtectData
    {
        byte[] Protect(byte[] toProtect);
        byte[] Unprotect(byte[] encrypted);
    }
}
