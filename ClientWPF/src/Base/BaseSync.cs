/*
 * Builds a SyncStatusForJS from a FileSyncStatus. The shared SyncStatusForUI factory computes the
 * values, then its eight SSJS_ fields are copied onto a new instance of the derived class.
 */
using PAClientShared;

namespace ClientWPF.Base
{
    public static class BaseSync
    {
        public class SyncStatusForJS : global::PAClientShared.SyncStatusForUI
        {
            public static SyncStatusForJS GetSyncStatusForJS(FileSyncStatus status)
            {
                SyncStatusForJS newStats = new SyncStatusForJS();

                SyncStatusForUI newStatsUI = SyncStatusForUI.GetSyncStatusForUI(status);
                // Every value assigned here comes from the base-class result. Any field not listed
                // stays at its default on the returned object.
                newStats.SSJS_CurrentFile = newStatsUI.SSJS_CurrentFile;
                newStats.SSJS_CurrentFileSize = newStatsUI.SSJS_CurrentFileSize;
                newStats.SSJS_FileBytesRemaining = newStatsUI.SSJS_FileBytesRemaining;
                newStats.SSJS_FileCountRemaining = newStatsUI.SSJS_FileCountRemaining;
                newStats.SSJS_PercentDone = newStatsUI.SSJS_PercentDone;
                newStats.SSJS_StatsAvailable = newStatsUI.SSJS_StatsAvailable;
                newStats.SSJS_SyncInProgress = newStatsUI.SSJS_SyncInProgress;
                newStats.SSJS_TotalSize = newStatsUI.SSJS_TotalSize;

                return newStats;
            }
        }
    }
}
