/*
 * Batches UI refreshes. Pending work is marked by the Is* flags and by Counter, and the first
 * Counter change starts a 1.5-second wait. InitProcess restarts the wait while Counter keeps
 * rising, up to four times. ProcessUIUpdates then resets the counters and, for each set flag,
 * clears it and reloads data or raises notifications. All state is static and shared, and the
 * processing runs on a task continuation rather than the UI thread.
 */
using ClientWPF.Models;
using PAClientShared;
using System.Threading.Tasks;

namespace ClientWPF.Base
{
    public static class BaseUIControl
    {
        public static int MaxCounter { get; set; }
        private static int _counter { get; set; }
        /// <summary>
        /// Setting it while no cycle runs starts one with the new value. Later sets only record the
        /// value for InitProcess to compare.
        /// </summary>
        public static int Counter
        {
            get => _counter;
            set
            {             
                if (!IsInProcess)
                {
                    InitProcess(value);
                }
                _counter = value;
            }
        }
        public static bool IsChat { get; set; }
        public static bool IsChatModify { get; set; }
        public static Chat LastChat { get; set; }
        public static bool IsThread { get; set; }
        public static bool IsThreadMsg { get; set; }
        public static bool IsThreadModify { get; set; }
        public static bool IsFiles { get; set; }
        public static bool IsMembers { get; set; }
        public static bool IsInProcess { get; set; }
        public static bool IsLoungeMsg { get; internal set; }
        public static bool IsLoungeModify { get; internal set; }

        public static void InitProcess(int count)
        {
            IsInProcess = true;
            Task.Delay(1500).ContinueWith(x =>
            {
                // Example: setting Counter to 1 starts a wait. If it reads 3 after 1.5 s, the wait
                // restarts with 3 and MaxCounter becomes 1. MaxCounter values 0 to 3 allow a
                // restart, so at most five waits, about 7.5 s, pass before processing.
                if (count < Counter && MaxCounter < 4)
                {
                    InitProcess(Counter);
                    MaxCounter++;
                    return;
                }
                ProcessUIUpdates();
            });
        }

        public static void ProcessUIUpdates()
        {
            MaxCounter = 0;
            // Counter is reset while IsInProcess is still true, so the setter does not start a new
            // cycle; swapping this line with the next would start one.
            Counter = 0;
            IsInProcess = false;

            // While circles are changing, the flags stay set for a later cycle.
            if (BaseValues.IsChangingCircles)
                return;

            if (IsChat)
            {
                // Each flag is cleared before its work runs, so a flag set again during that work
                // is kept for a later cycle.
                IsChat = false;
                BaseNotifications.PublishChatSelected();
                BaseNotifications.PublishUpdateChatBadge();
            }

            if (IsChatModify)
            {
                IsChatModify = false;
                BaseInbox.ForceReload = true;
                BaseInbox.GetThreadModels(BaseValues.CurrentHost);
                if (BaseValues.CurrentTopic != null)
                {
                    BaseNotifications.PublishNewChatMessageAddedNotification();
                }
            }

            if (IsThread)
            {
                IsThread = false;
                BaseInbox.ForceReload = true;
                BaseValues.ThreadDataStore.LoadDataStore();
            }

            if (IsThreadMsg)
            {
                IsThreadMsg = false;
                BaseInbox.ForceReload = true;
                BaseInbox.GetThreadModels(BaseValues.CurrentHost);
                if (BaseValues.CurrentTopic != null)
                {
                    BaseNotifications.PublishNewThreadMessageAddedNotification();
                }
            }

            if (IsThreadModify)
            {
                IsThreadModify = false;
                BaseInbox.ForceReload = true;
                BaseInbox.GetThreadModels(BaseValues.CurrentHost);
                if (BaseValues.CurrentTopic != null)
                {
                    BaseNotifications.PublishThreadMessageEditedOrDeletedNotification();
                }
            }

            if (IsFiles)
            {
                IsFiles = false;
                // This runs on the continuation thread, not the UI thread, and possibly with no
                // topic selected.
                if (BaseValues.TopicDataStore.TopicSelected?.Topic.Type == eNums.TypeTopic.InBox)
                {
                    BaseValues.TopicDataStore.SetTopicInboxUpdate();
                }
                BaseNotifications.PublishFileReloadView();
            }

            if (IsMembers)
            {
                IsMembers = false;
                BaseProfile.LoadCircleMembers();
                // Clearing the role cache makes roles be read again from the tags after the member
                // reload.
                BaseRoles.CleanRoleDic();
                BaseNotifications.PublishCreatedOrJoinOrSelectedCircle(BaseValues.CurrentHost);
            }

            if (IsLoungeMsg || IsLoungeModify)
            {
                // Either lounge flag, or both, leads to one notification and one inbox update.
                IsLoungeMsg = false;
                IsLoungeModify = false;
                BaseNotifications.PublishChatMessageAddedFromServiceNotification();
                BaseValues.TopicDataStore.SetTopicInboxUpdate();
            }
        }
    }
}
