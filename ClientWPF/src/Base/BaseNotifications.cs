/*
 * Provides the client's in-process messaging between views and view models, so they can signal
 * each other without holding references to each other. Each static Publish method looks up one
 * Prism event type in a shared IEventAggregator and publishes either no payload or one typed
 * payload to the current subscribers. The aggregator is a static field that must be assigned
 * before any Publish call, because every method dereferences it directly. ShowLocalNotification
 * adds a desktop toast path: it reads the stored settings first, and a click on the toast feeds
 * back into the same channel through PublishGoFeed. The event types at the bottom are empty
 * subclasses whose only job is to act as distinct keys that carry a payload type.
 */
using ClientWPF.Models;
using MessagesPCL;
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using Prism.Events;
using PAClientShared;
using ClientWPF.ViewModels.Files;
using Notifications.Wpf;
using ClientWPF.Controls;
using System.Windows;

namespace ClientWPF.Base
{
    /// <summary>
    /// Static-only: it holds no instance state, so every caller shares one aggregator and one toast
    /// manager and never needs to construct the class.
    /// </summary>
    public class BaseNotifications
    {
        /// <summary>
        /// Must be assigned before the first publish. While it is null, every Publish method throws
        /// NullReferenceException. If it is reassigned, all later publishes go to the new
        /// aggregator, and subscribers registered on the old one stop receiving anything.
        /// </summary>
        public static IEventAggregator EventAggregator;

        /// <summary>
        /// Created once during static initialisation and shared by every toast that
        /// ShowLocalNotification raises.
        /// </summary>
        private static NotificationManager _notificationManager = new NotificationManager();
        /// <summary>
        /// Shows a desktop toast only when the computer notification setting equals AllActivity;
        /// under any other setting the call does nothing. The body joins the title and text with
        /// Environment.NewLine. For example, title "New file" and text "report.pdf" give "New
        /// file\r\nreport.pdf" on Windows.
        /// </summary>
        public static void ShowLocalNotification(NotificationType type, string title, string notificationString, int badgeNumber)
        {
            // Loads the settings store before reading SettingsModel, so the checks below use
            // whatever LoadDataStore has just produced rather than a value held over from an
            // earlier call. This load runs on every call, including calls that end up showing
            // nothing.
            BaseValues.SettingsDataStore.LoadDataStore();

            if (BaseValues.SettingsDataStore.SettingsModel.ComputerNotificationSettings.TypeNotification == eNums.TypeNotification.AllActivity)
            {
                // The sound depends on both settings: PlaySound being true has no effect unless
                // the AllActivity check above has already passed.
                if (BaseValues.SettingsDataStore.SettingsModel.ComputerNotificationSettings.PlaySound)
                {
                    // Plays the sound the system associates with Hand, and does so before the
                    // toast is shown.
                    System.Media.SystemSounds.Hand.Play();
                }

                // The combined string goes in as the first argument, followed by an empty string
                // and null. The lambda is the click callback, so the toast itself holds no
                // reference to any view.
                _notificationManager.Show(title + Environment.NewLine + notificationString, "", null,
                () => //onClick
                {
                    // Runs only when the user clicks, which can be long after
                    // ShowLocalNotification has returned, so EventAggregator must still be set at
                    // that point.
                    PublishGoFeed();
                });
            }
        }

        /// <summary>
        /// Unlike every other channel here, this one is a plain EventHandler field and does not go
        /// through EventAggregator. Subscribers attach with +=. Because it is a public field and
        /// not an event, any code can also overwrite it with = or invoke it directly.
        /// </summary>
        public static EventHandler ReloadViewsNotification;

        #region Start
        /// <summary>
        /// Every Publish method follows the same two steps. GetEvent&lt;T&gt;() returns the
        /// aggregator's single instance for that event type, creating it on first request. Publish
        /// then hands the payload to the current subscribers. Publishing when no one has subscribed
        /// does nothing.
        /// </summary>
        public static void PublishLicenseValidated()
        {
            EventAggregator.GetEvent<LicenseValidatedEvent>().Publish();
        }

        /// <summary>
        /// Only sends a signal. Any closing happens in subscribers to CloseAppEvent, and with no
        /// subscriber nothing further is done.
        /// </summary>
        public static void PublishCloseApp()
        {
            EventAggregator.GetEvent<CloseAppEvent>().Publish();
        }

        public static void PublishThreadMessageAddedFromServiceNotification()
        {
            EventAggregator.GetEvent<ThreadMessageAddedFromServiceNotificationEvent>().Publish();
        }

        /// <summary>
        /// Carries no count, unlike the badge methods below, so subscribers have to work out the
        /// chat badge value themselves.
        /// </summary>
        public static void PublishUpdateChatBadge()
        {
            EventAggregator.GetEvent<UpdateChatBadgeEvent>().Publish();
        }
        /// <summary>
        /// The count passes through unchecked: zero or negative values reach subscribers as they
        /// are. For example, PublishUpdateThreadBadge(0) delivers 0 to every UpdateThreadBadgeEvent
        /// subscriber.
        /// </summary>
        public static void PublishUpdateThreadBadge(int threadInbox)
        {
            EventAggregator.GetEvent<UpdateThreadBadgeEvent>().Publish(threadInbox);
        }
        /// <summary>
        /// Same pattern as the thread badge, but on its own event type, so file and thread badge
        /// subscribers never see each other's counts.
        /// </summary>
        public static void PublishUpdateFileBadge(int fileInbox)
        {
            EventAggregator.GetEvent<UpdateFileBadgeEvent>().Publish(fileInbox);
        }
        public static void PublishUpdateMembersBadge(int membersInbox)
        {
            EventAggregator.GetEvent<UpdateMembersBadgeEvent>().Publish(membersInbox);
        }
        /// <summary>
        /// The inbox total is a separate channel from the per-area badges; nothing here adds the
        /// thread, file and members counts into it.
        /// </summary>
        public static void PublishUpdateInboxBadge(int inbox)
        {
            EventAggregator.GetEvent<UpdateInboxBadgeEvent>().Publish(inbox);
        }

        public static void PublishUpdateTopicName()
        {
            EventAggregator.GetEvent<UpdateTopicNameEvent>().Publish();
        }
        /// <summary>
        /// The payload type is nested in BaseSync, so subscribers must declare
        /// Action&lt;BaseSync.SyncStatusForJS&gt; to match.
        /// </summary>
        public static void PublishSetSyncStatus(BaseSync.SyncStatusForJS statusForJS)
        {
            EventAggregator.GetEvent<SetSyncStatusEvent>().Publish(statusForJS);
        }
        /// <summary>
        /// File tags and thread tags use two different event types, so a subscriber to one never
        /// receives tags meant for the other.
        /// </summary>
        public static void PublishTagAddFile(string tag)
        {
            EventAggregator.GetEvent<TagAddFileEvent>().Publish(tag);
        }
        public static void PublishTagAddThread(string tag)
        {
            EventAggregator.GetEvent<TagAddThreadEvent>().Publish(tag);
        }
        public static void PublishTagCloseView()
        {
            EventAggregator.GetEvent<TagCloseViewEvent>().Publish();
        }
        public static void PublishCloseEditor()
        {
            EventAggregator.GetEvent<CloseEditorEvent>().Publish();
        }
        /// <summary>
        /// The caller's list object is what subscribers receive, so any change a subscriber makes
        /// to the list is also visible to the caller and to later subscribers.
        /// </summary>
        public static void PublishSyncJoinCircleComplete(List<PrivAppHost> circlesList)
        {
            EventAggregator.GetEvent<SyncJoinCircleCompleteEvent>().Publish(circlesList);
        }
        #endregion

        #region Chat
        public static void PublishNoMessage()
        {
            EventAggregator.GetEvent<NoMessageEvent>().Publish();
        }
        public static void PublishChatSelected()
        {
            EventAggregator.GetEvent<ChatSelectedEvent>().Publish();
        }
        /// <summary>
        /// Paired with PublishPopulateMessageChatChanged: both carry a ChatModel but are separate
        /// event types, so each subscriber picks which one it reacts to.
        /// </summary>
        public static void PublishPopulateMessageChat(ChatModel chatModel)
        {
            EventAggregator.GetEvent<PopulateMessageChatEvent>().Publish(chatModel);
        }

        public static void PublishPopulateMessageChatChanged(ChatModel chatModel)
        {
            EventAggregator.GetEvent<PopulateMessageChatChangedEvent>().Publish(chatModel);
        }
        #endregion

        #region Topic       
        public static void PublishPopulateTopic(CircleModel circleModel)
        {
            EventAggregator.GetEvent<PopulateTopicEvent>().Publish(circleModel);
        }
        public static void PublishOpenTopicLounge(TopicModel topicModel)
        {
            EventAggregator.GetEvent<OpenTopicLoungeEvent>().Publish(topicModel);
        }
        public static void PublishPopulateTopicNames()
        {
            EventAggregator.GetEvent<PopulateTopicNamesEvent>().Publish();
        }
        /// <summary>
        /// The TopicTabEnum value goes through unchanged, and subscribers switch on it.
        /// </summary>
        public static void PublishTopicTabChanged(TopicTabEnum index)
        {
            EventAggregator.GetEvent<TopicTabChangedEvent>().Publish(index);
        }
        /// <summary>
        /// The status text is passed through without checks, so null or an empty string reaches
        /// subscribers unchanged.
        /// </summary>
        public static void PublishLoadingStatus(string status)
        {
            EventAggregator.GetEvent<LoadingStatusEvent>().Publish(status);
        }
        #endregion

        #region Circle
        /// <summary>
        /// Publishes the CircleModel before any circle change is applied here; subscribers decide
        /// what to check or highlight.
        /// </summary>
        public static void PublishCircleChangingCheckIfIsStarredSelectedAndHighligted(CircleModel circleModel)
        {
            EventAggregator.GetEvent<CircleChangingCheckIfIsStarredSelectedAndHighligtedEvent>().Publish(circleModel);
        }
        public static void PublishSetCircleSelectedFromDashboard(CircleModel circleModel)
        {
            EventAggregator.GetEvent<SetCircleSelectedFromDashboardEvent>().Publish(circleModel);
        }
        public static void PublishUpdateFromDashboard(CircleModel circleModel)
        {
            EventAggregator.GetEvent<UpdateFromDashboardEvent>().Publish(circleModel);
        }

        public static void PublishUpdateCircleList(List<PrivAppHost> listHost)
        {
            EventAggregator.GetEvent<UpdateCircleListEvent>().Publish(listHost);
        }
        public static void PublishUpdateCircleListImages(List<PrivAppHost> listHost)
        {
            EventAggregator.GetEvent<UpdateCircleListImagesEvent>().Publish(listHost);
        }
        public static void PublishUpdateCircleSelected(PrivAppHost host)
        {
            EventAggregator.GetEvent<UpdateCircleSelectedEvent>().Publish(host);
        }

        /// <summary>
        /// Carries only the circle's appID string, not the model, so subscribers have to locate the
        /// circle by that id themselves.
        /// </summary>
        public static void PublishCircleStarredChanged(string appID)
        {
            EventAggregator.GetEvent<CircleStarredChangedEvent>().Publish(appID);
        }

        /// <summary>
        /// The filter text goes through unchanged, so an empty filter reaches subscribers as an
        /// empty string.
        /// </summary>
        public static void PublishCircleDashboardFilter(string filter)
        {
            EventAggregator.GetEvent<CircleDashboardFilterEvent>().Publish(filter);
        }

        #region old

        /// <summary>
        /// The method name and the event type differ: it publishes CloseLicenseCheckWindowEvent,
        /// and that is the type subscribers must request.
        /// </summary>
        public static void PublishCloseLicenseCheckerWindow()
        {
            EventAggregator.GetEvent<CloseLicenseCheckWindowEvent>().Publish();
        }

        public static void PublishNewCircleJustCreated()
        {
            EventAggregator.GetEvent<NewCircleJustCreatedEvent>().Publish();
        }

        /// <summary>
        /// The bool payload is isButtonClose, passed through as given.
        /// </summary>
        public static void PublishCircleJoinFoundError(bool isButtonClose)
        {
            EventAggregator.GetEvent<CircleJoinFoundErrorEvent>().Publish(isButtonClose);
        }

        public static void PublishCreatedOrJoinOrSelectedCircle(PrivAppHost host)
        {
            EventAggregator.GetEvent<CreatedOrJoinOrSelectedCircleEvent>().Publish(host);
        }

        public static void PublishPopulateCircle()
        {
            EventAggregator.GetEvent<PopulateCircleEvent>().Publish();
        }

        public static void PublishCirclesAreLoaded(List<PrivAppHost> circlesList)
        {
            EventAggregator.GetEvent<CirclesAreLoadedEvent>().Publish(circlesList);
        }

        public static void PublishCircleCreatedOrJoined(PrivAppHost host)
        {
            EventAggregator.GetEvent<CircleCreatedOrJoinedEvent>().Publish(host);
        }

        /// <summary>
        /// The event class name itself begins with Publish, so subscribers request
        /// PublishGetNextAvailableKeyPairCompletedEvent. Success and failure are separate types,
        /// and only the error one carries a payload.
        /// </summary>
        public static void PublishGetNextAvailableKeyPairCompleted()
        {
            EventAggregator.GetEvent<PublishGetNextAvailableKeyPairCompletedEvent>().Publish();
        }
        /// <summary>
        /// The error string goes out as given, without wrapping or any check for null.
        /// </summary>
        public static void PublishGetNextAvailableKeyPairError(string error)
        {
            EventAggregator.GetEvent<PublishGetNextAvailableKeyPairErrorEvent>().Publish(error);
        }

        #endregion

        /// <summary>
        /// CirclesReloadEvent, CirclesAreLoadedEvent, UpdateCircleListEvent and
        /// SyncJoinCircleCompleteEvent all carry List&lt;PrivAppHost&gt; but are distinct types, so
        /// a subscriber to one receives none of the others.
        /// </summary>
        public static void PublishCirclesReload(List<PrivAppHost> circlesList)
        {
            EventAggregator.GetEvent<CirclesReloadEvent>().Publish(circlesList);
        }

        /// <summary>
        /// Carries a CircleJoiningModel rather than a host, unlike the surrounding circle events.
        /// </summary>
        public static void PublishCirclesJoining(CircleJoiningModel circleJoiningModel)
        {
            EventAggregator.GetEvent<CirclesJoiningEvent>().Publish(circleJoiningModel);
        }

        public static void PublishCirclesSelected(PrivAppHost host)
        {
            EventAggregator.GetEvent<CirclesSelectedEvent>().Publish(host);
        }
        public static void PublishCircleLicenseSelected(CircleModel circle)
        {
            EventAggregator.GetEvent<CircleLicenseSelectedEvent>().Publish(circle);
        }

        /// <summary>
        /// Separate from CirclesSelectedEvent even though the payload is the same PrivAppHost, so
        /// subscribers must listen to the exact type they need.
        /// </summary>
        public static void PublishCirclesChangeSelected(PrivAppHost host)
        {
            EventAggregator.GetEvent<CirclesChangeSelectedEvent>().Publish(host);
        }

        public static void PublishFromMainCallCircleManageMembers()
        {
            EventAggregator.GetEvent<FromMainCallCircleManageMembersEvent>().Publish();
        }

        public static void PublishCirclesSelectedCloseDashBoard()
        {
            EventAggregator.GetEvent<CirclesSelectedCloseDashBoardEvent>().Publish();
        }

        /// <summary>
        /// Both invitation events carry an InviteModel. Receiving an invite back and accepting an
        /// invitation stay on distinct types.
        /// </summary>
        public static void PublishCircleGotInviteBack(InviteModel inviteModel)
        {
            EventAggregator.GetEvent<CircleGotInviteBackEvent>().Publish(inviteModel);
        }

        public static void PublishCircleInvitationAccepted(InviteModel inviteModel)
        {
            EventAggregator.GetEvent<CircleInvitationAcceptedEvent>().Publish(inviteModel);
        }

        /// <summary>
        /// Counterpart of PublishCircleChangeStarted. Both carry the host, and nothing in these
        /// methods enforces that a start is followed by a finish.
        /// </summary>
        public static void PublishCircleChangeFinished(PrivAppHost host)
        {
            EventAggregator.GetEvent<CircleChangeFinishedEvent>().Publish(host);
        }

        public static void PublishCircleChangeStarted(PrivAppHost host)
        {
            EventAggregator.GetEvent<CircleChangeStartedEvent>().Publish(host);
        }

        /// <summary>
        /// Tip text is passed through as given.
        /// </summary>
        public static void PublishLoadTipText(string text)
        {
            EventAggregator.GetEvent<LoadTipTextEvent>().Publish(text);
        }
        #endregion

        #region MainWindow
        /// <summary>
        /// InitialStateEvent and KeepStateEvent carry no payload, so subscribers rely only on which
        /// of the two was published.
        /// </summary>
        public static void PublishInitialState()
        {
            EventAggregator.GetEvent<InitialStateEvent>().Publish();
        }

        public static void PublishKeepState()
        {
            EventAggregator.GetEvent<KeepStateEvent>().Publish();
        }

        /// <summary>
        /// The array passed in is the one subscribers receive; it is not copied here, and a null
        /// array would be delivered as null.
        /// </summary>
        public static void PublishReceivedAppLoadArgs(string[] args)
        {
            EventAggregator.GetEvent<ReceivedAppLoadArgsEvent>().Publish(args);
        }

        #endregion

        #region Topic
        /// <summary>
        /// Every topic method in this region carries the TopicModel unchanged.
        /// </summary>
        public static void PublishShowTopicStatisticsInView(TopicModel topicModel)
        {
            EventAggregator.GetEvent<ShowTopicStatisticsInViewEvent>().Publish(topicModel);
        }
        public static void PublishTopicSelected(TopicModel topicModel)
        {
            EventAggregator.GetEvent<TopicSelectedEvent>().Publish(topicModel);
        }

        public static void PublishTopicJoinedOrLeaved(TopicModel topicModel)
        {
            EventAggregator.GetEvent<TopicJoinedOrLeavedEvent>().Publish(topicModel);
        }
        public static void PublishTopicSelectedChangeNameTitle(TopicModel topicModel)
        {
            EventAggregator.GetEvent<TopicSelectedChangeNameTitleEvent>().Publish(topicModel);
        }
        public static void PublishTopicNewTopicCreated(TopicModel topicModel)
        {
            EventAggregator.GetEvent<TopicNewTopicCreatedEvent>().Publish(topicModel);
        }
        #endregion

        #region Thread

        /// <summary>
        /// Carries no payload; subscribers must already have access to the thread data store that
        /// this event announces.
        /// </summary>
        public static void PublishThreadDataStoreReady()
        {
            EventAggregator.GetEvent<ThreadDataStoreReadyEvent>().Publish();
        }
        public static void PublishThreadCellCompated()
        {
            EventAggregator.GetEvent<ThreadCellCompatedEvent>().Publish();
        }
        public static void PublishShowThreadTab()
        {
            EventAggregator.GetEvent<ShowThreadTabEvent>().Publish();
        }
        /// <summary>
        /// PopulateMessageThreadEvent and PopulateMessageThreadChangedEvent share the ThreadModel
        /// payload but are separate keys.
        /// </summary>
        public static void PublishPopulateMessageThread(ThreadModel threadModel)
        {
            EventAggregator.GetEvent<PopulateMessageThreadEvent>().Publish(threadModel);
        }

        public static void PublishPopulateMessageThreadChanged(ThreadModel threadModel)
        {
            EventAggregator.GetEvent<PopulateMessageThreadChangedEvent>().Publish(threadModel);
        }

        public static void PublishThreadSelected(ThreadModel threadModel)
        {
            EventAggregator.GetEvent<ThreadSelectedEvent>().Publish(threadModel);
        }
        /// <summary>
        /// The filter text goes through unchanged; any matching is done by subscribers.
        /// </summary>
        public static void PublishThreadListFilter(string textFilter)
        {
            EventAggregator.GetEvent<ThreadListFilterEvent>().Publish(textFilter);
        }
        /// <summary>
        /// Publishes OpenThreadDetailsEvent (plural), and subscribers must request that type. It
        /// pairs with PublishCloseThreadDetail, which carries no model.
        /// </summary>
        public static void PublishOpenThreadDetail(ThreadModel threadModel)
        {
            EventAggregator.GetEvent<OpenThreadDetailsEvent>().Publish(threadModel);
        }
        public static void PublishCloseThreadDetail()
        {
            EventAggregator.GetEvent<CloseThreadDetailsEvent>().Publish();
        }
        #endregion

        #region Thread/Chat

        /// <summary>
        /// These thread message notifications carry no payload, so subscribers re-read state rather
        /// than receive the changed message.
        /// </summary>
        public static void PublishNewThreadMessageAddedNotification()
        {
            EventAggregator.GetEvent<NewThreadMessageAddedNotificationEvent>().Publish();
        }

        public static void PublishThreadMessageEditedOrDeletedNotification()
        {
            EventAggregator.GetEvent<ThreadMessageEditedOrDeletedNotificationEvent>().Publish();
        }

        public static void PublishThreadMessageChanged()
        {
            EventAggregator.GetEvent<ThreadMessageChangedEvent>().Publish();
        }
        #endregion

        #region Profiles
        public static void PublishProfilesReadComplete()
        {
            EventAggregator.GetEvent<ProfilesReadCompleteEvent>().Publish();
        }
        /// <summary>
        /// The changed Profile object is handed to subscribers as is.
        /// </summary>
        public static void PublishProfileChange(Profile profile)
        {
            EventAggregator.GetEvent<ProfileChangeEvent>().Publish(profile);
        }
        /// <summary>
        /// The method name and the event type differ: it publishes CreateMasterProfileEvent, so
        /// that is the type a subscriber must request.
        /// </summary>
        public static void PublishChangeDefaultMasterProfile()
        {
            EventAggregator.GetEvent<CreateMasterProfileEvent>().Publish();
        }
        #endregion

        #region Notif

        /// <summary>
        /// Besides direct callers, this is what a click on a ShowLocalNotification toast invokes.
        /// </summary>
        public static void PublishGoFeed()
        {
            EventAggregator.GetEvent<GoFeedEvent>().Publish();
        }

        #endregion

        #region Chat/Thread
        /// <summary>
        /// Broadcasts the selection flag; which list items it applies to is left to subscribers.
        /// </summary>
        public static void PublishMarkCheckSelectedInCoreList(bool isSelected)
        {
            EventAggregator.GetEvent<MarkCheckSelectedInCoreListEvent>().Publish(isSelected);
        }
        /// <summary>
        /// The bool is named isSelected but is published on SetDismissedEvent, and subscribers
        /// receive it as the dismissed flag.
        /// </summary>
        public static void PublishSetDismissed(bool isSelected)
        {
            EventAggregator.GetEvent<SetDismissedEvent>().Publish(isSelected);
        }

        /// <summary>
        /// The message text goes out as given; displaying it is up to subscribers.
        /// </summary>
        public static void PublishErrorShowMessage(string message)
        {
            EventAggregator.GetEvent<ErrorShowMessageEvent>().Publish(message);
        }

        /// <summary>
        /// Unlike the count-free chat notifications below, this one carries the full MessageModel.
        /// </summary>
        public static void PublishShowMessageNotification(MessageModel messageModel)
        {
            EventAggregator.GetEvent<ShowMessageNotificationEvent>().Publish(messageModel);
        }

        public static void PublishNewChatMessageAddedNotification()
        {
            EventAggregator.GetEvent<NewChatMessageAddedNotificationEvent>().Publish();
        }

        public static void PublishChatMessageEditedOrDeletedNotification()
        {
            EventAggregator.GetEvent<ChatMessageEditedOrDeletedNotificationEvent>().Publish();
        }

        /// <summary>
        /// Carries the ChatModel whose list entry changed, so subscribers can update that one entry
        /// instead of rebuilding the list.
        /// </summary>
        public static void PublishChatListUpdate(ChatModel chatModel)
        {
            EventAggregator.GetEvent<ChatListUpdateEvent>().Publish(chatModel);
        }

        public static void PublishChatMessageAddedFromServiceNotification()
        {
            EventAggregator.GetEvent<ChatMessageAddedFromServiceNotificationEvent>().Publish();
        }
        #endregion

        #region Files
        public static void PublishAddFilesSelectedToEditor()
        {
            EventAggregator.GetEvent<AddFilesSelectedToEditorEvent>().Publish();
        }

        public static void PublishDisplayLoadingFile()
        {
            EventAggregator.GetEvent<DisplayLoadingFileEvent>().Publish();
        }

        /// <summary>
        /// The progress value is forwarded without clamping or range checks, so subscribers see
        /// whatever scale the caller uses.
        /// </summary>
        public static void PublishShowFileLoadingProgess(double progress)
        {
            EventAggregator.GetEvent<ShowFileLoadingProgessEvent>().Publish(progress);
        }
        /// <summary>
        /// DisplayFileEvent, DisplayFileAfterDownloadedEvent and FileLoadedEvent all carry
        /// FilesModel but are distinct keys, so each file stage reaches only its own subscribers.
        /// </summary>
        public static void PublishDisplayFile(FilesModel file)
        {
            EventAggregator.GetEvent<DisplayFileEvent>().Publish(file);
        }
        public static void PublishDisplayFileAfterDownloaded(FilesModel file)
        {
            EventAggregator.GetEvent<DisplayFileAfterDownloadedEvent>().Publish(file);
        }
        public static void PublishFileLoaded(FilesModel file)
        {
            EventAggregator.GetEvent<FileLoadedEvent>().Publish(file);
        }
        public static void PublishFileReloadView()
        {
            EventAggregator.GetEvent<FileReloadViewEvent>().Publish();
        }
        public static void PublishFileFilter(string filter)
        {
            EventAggregator.GetEvent<FileFilterEvent>().Publish(filter);
        }

        /// <summary>
        /// Publishes the FileLoadingViewModel instance itself, so subscribers get a reference to
        /// the live view model.
        /// </summary>
        public static void PublishFileManagerCreated(FileLoadingViewModel loading)
        {
            EventAggregator.GetEvent<FileManagerCreatedEvent>().Publish(loading);
        }
        /// <summary>
        /// Uses the fully qualified ClientWPF.Models.File type, which is what
        /// FileManagerCancelEvent subscribers receive.
        /// </summary>
        public static void PublishFileManagerCancel(ClientWPF.Models.File file)
        {
            EventAggregator.GetEvent<FileManagerCancelEvent>().Publish(file);
        }

        /// <summary>
        /// The three FileDragged events separate saving changes, adding a new file and adding a
        /// revision, although all carry the same payload type.
        /// </summary>
        public static void PublishSaveChangeInFileToAddNewFiles(FileDragged fileDragged)
        {
            EventAggregator.GetEvent<SaveChangeInFileToAddNewFilesEvent>().Publish(fileDragged);
        }
        public static void PublishAddedNewFile(FileDragged fileDragged)
        {
            EventAggregator.GetEvent<AddedNewFileEvent>().Publish(fileDragged);
        }
        public static void PublishAddNewRevision(FileDragged fileDragged)
        {
            EventAggregator.GetEvent<AddNewRevisionEvent>().Publish(fileDragged);
        }

        /// <summary>
        /// The dtoResult is forwarded without being inspected, so subscribers check it for success
        /// themselves.
        /// </summary>
        public static void PublishFileDelete(dtoResult result)
        {
            EventAggregator.GetEvent<FileDeleteEvent>().Publish(result);
        }
        public static void PublishFileCommentEditFinished(dtoResult result)
        {
            EventAggregator.GetEvent<FileCommentEditFinishedEvent>().Publish(result);
        }
        /// <summary>
        /// The comment-added event carries a MessageWithUserID, while the edit event above carries
        /// a dtoResult.
        /// </summary>
        public static void PublishFileCommentAddFinished(MessageWithUserID msg)
        {
            EventAggregator.GetEvent<FileCommentAddFinishedEvent>().Publish(msg);
        }

        public static void PublishRelisingFile(ClientWPF.Models.File file)
        {
            EventAggregator.GetEvent<RelisingFileEvent>().Publish(file);
        }
        /// <summary>
        /// Carries only the fmapID string; subscribers resolve the file from that id.
        /// </summary>
        public static void PublishFileAddedWithFmapIDNotification(string fmapID)
        {
            EventAggregator.GetEvent<FileAddedWithFmapIDNotificationEvent>().Publish(fmapID);
        }

        /// <summary>
        /// The flag goes to IsLoadFilesEvent, declared below as PubSubEvent&lt;bool&gt;.
        /// </summary>
        public static void PublishIsLoadFiles(bool isLoading)
        {
            EventAggregator.GetEvent<IsLoadFilesEvent>().Publish(isLoading);
        }

        #endregion

        #region Search
        public static void PublishSearchUpdateDetailsHead(ClientWPF.Models.SearchTitleHeadModel titleHeadModel)
        {
            EventAggregator.GetEvent<SearchUpdateDetailsHeadEvent>().Publish(titleHeadModel);
        }

        /// <summary>
        /// True or false is forwarded as given, so subscribers toggle their loading state from this
        /// flag.
        /// </summary>
        public static void PublishSearchUpdateLoading(bool isLoading)
        {
            EventAggregator.GetEvent<SearchUpdateLoadingEvent>().Publish(isLoading);
        }

        public static void PublishSearchDidFinishWithResults()
        {
            EventAggregator.GetEvent<SearchDidFinishWithResultsEvent>().Publish();
        }

        public static void PublishFilterSearchTextChange(string filter)
        {
            EventAggregator.GetEvent<FilterSearchTextChangeEvent>().Publish(filter);
        }

        /// <summary>
        /// FeedSearching carries the filter text, and FeedSearchDone carries nothing, so
        /// subscribers need to keep the filter if they want it after the search ends.
        /// </summary>
        public static void PublishFeedSearching(string filter)
        {
            EventAggregator.GetEvent<FeedSearchingEvent>().Publish(filter);
        }

        public static void PublishFeedSearchDone()
        {
            EventAggregator.GetEvent<FeedSearchDoneEvent>().Publish();
        }
        #endregion

        #region Feed
        /// <summary>
        /// Carries no payload; subscribers rebuild the feed from their own data.
        /// </summary>
        public static void PublishPopulatePopulateFeed()
        {
            EventAggregator.GetEvent<PopulatePopulateFeedEvent>().Publish();
        }
        /// <summary>
        /// The bool is named isStart and marks whether feed loading is starting; it goes through as
        /// given.
        /// </summary>
        public static void PublishOptionFeedLoading(bool isStart)
        {
            EventAggregator.GetEvent<OptionFeedLoadingEvent>().Publish(isStart);
        }
        public static void PublishOptionMenuFeedSelecting()
        {
            EventAggregator.GetEvent<OptionMenuFeedSelectingEvent>().Publish();
        }

        /// <summary>
        /// The selected filter list is passed as the same list object, so subscribers and the
        /// caller share it.
        /// </summary>
        public static void PublishOptionMenuFeedSelected(List<FeedFilterObject> itemsSelected)
        {
            EventAggregator.GetEvent<OptionMenuFeedSelectedEvent>().Publish(itemsSelected);
        }

        #endregion

        #region Threads

        /// <summary>
        /// The loading and loaded member signals are separate payload-free events, so subscribers
        /// track the in-between state themselves.
        /// </summary>
        public static void PublishLoadingMembers()
        {
            EventAggregator.GetEvent<LoadingMembersEvent>().Publish();
        }
        public static void PublishLoadedMembers()
        {
            EventAggregator.GetEvent<LoadedMembersEvent>().Publish();
        }
        #endregion

        #region Search
        public static void PublishDashboardBackToThread()
        {
            EventAggregator.GetEvent<DashboardBackToThreadEvent>().Publish();
        }

        public static void PublishGoDashboard()
        {
            EventAggregator.GetEvent<GoDashboardEvent>().Publish();
        }

        /// <summary>
        /// Both methods forward the same NewMessageEventArgs type, but on different keys, so a
        /// caller publishes to one or both as needed.
        /// </summary>
        public static void PublishMessagesChangedForViewOpened(NewMessageEventArgs evtInfo)
        {
            EventAggregator.GetEvent<MessagesChangedForViewOpenedEvent>().Publish(evtInfo);
        }
        public static void PublishMessagesChangedMessagingCenterSubscription(NewMessageEventArgs evtInfo)
        {
            EventAggregator.GetEvent<MessagesChangedMessagingCenterSubscriptionEvent>().Publish(evtInfo);
        }
        #endregion

        #region Chat

        public static void PublishChatListFilter(string textFilter)
        {
            EventAggregator.GetEvent<ChatListFilterEvent>().Publish(textFilter);
        }
        public static void PublishChatNavigatedTo()
        {
            EventAggregator.GetEvent<ChatNavigatedToEvent>().Publish();
        }
        /// <summary>
        /// The count is forwarded unchecked, so zero or negative values arrive as given.
        /// </summary>
        public static void PublishChatUpdateCount(int count)
        {
            EventAggregator.GetEvent<ChatUpdateCountEvent>().Publish(count);
        }
        #endregion

        #region Settings

        /// <summary>
        /// Carries no payload; subscribers read the current interface setting themselves after
        /// receiving it.
        /// </summary>
        public static void PublishBasicAdvancedInterfaceUpdated()
        {
            EventAggregator.GetEvent<BasicAdvancedInterfaceUpdatedEvent>().Publish();
        }


        #endregion
    }

    /// <summary>
    /// Each class body is empty. The class itself is the key GetEvent looks up, and the generic
    /// argument fixes the payload type, so a subscriber here must supply Action&lt;bool&gt;.
    /// </summary>
    public class IsLoadFilesEvent : PubSubEvent<bool>
    {

    }

    /// <summary>
    /// The non-generic PubSubEvent carries no payload, so subscribers register a parameterless
    /// Action.
    /// </summary>
    public class LoadingMembersEvent : PubSubEvent
    {
    }

    public class LoadedMembersEvent : PubSubEvent
    {
    }
    public class LicenseValidatedEvent : PubSubEvent
    {
    }

    public class CloseAppEvent : PubSubEvent
    {
    }

    public class ThreadMessageAddedFromServiceNotificationEvent : PubSubEvent
    {
    }

    public class UpdateChatBadgeEvent : PubSubEvent
    {
    }
    /// <summary>
    /// The badge event types are PubSubEvent&lt;int&gt;, matching the int that the badge publishers
    /// pass.
    /// </summary>
    public class UpdateThreadBadgeEvent : PubSubEvent<int>
    {
    }
    public class UpdateFileBadgeEvent : PubSubEvent<int>
    {
    }
    public class UpdateMembersBadgeEvent : PubSubEvent<int>
    {
    }
    public class UpdateInboxBadgeEvent : PubSubEvent<int>
    {
    }

    public class UpdateTopicNameEvent : PubSubEvent
    {
    }
    /// <summary>
    /// The payload type must match SyncStatusForJS exactly; a subscriber declared for another type
    /// cannot attach to this event.
    /// </summary>
    public class SetSyncStatusEvent : PubSubEvent<BaseSync.SyncStatusForJS>
    {
    }

    public class SetCircleSelectedFromDashboardEvent : PubSubEvent<CircleModel>
    {
    }

    public class UpdateFromDashboardEvent : PubSubEvent<CircleModel>
    {
    }

    public class CircleStarredChangedEvent : PubSubEvent<string>
    {
    }

    public class CircleDashboardFilterEvent : PubSubEvent<string>
    {
    }

    public class CircleChangingCheckIfIsStarredSelectedAndHighligtedEvent : PubSubEvent<CircleModel>
    {
    }

    public class UpdateCircleListEvent : PubSubEvent<List<PrivAppHost>>
    {
    }
    public class UpdateCircleListImagesEvent : PubSubEvent<List<PrivAppHost>>
    {
    }
    public class UpdateCircleSelectedEvent : PubSubEvent<PrivAppHost>
    {
    }
    public class CircleJoinFoundErrorEvent : PubSubEvent<bool>
    {
    }

    public class CreatedOrJoinOrSelectedCircleEvent : PubSubEvent<PrivAppHost>
    {
    }

    public class CirclesAreLoadedEvent : PubSubEvent<List<PrivAppHost>>
    {
    }
    public class CircleCreatedOrJoinedEvent : PubSubEvent<PrivAppHost>
    {
    }

    /// <summary>
    /// Its name starts with Publish, unlike the other event classes, and that full name is the key
    /// subscribers use.
    /// </summary>
    public class PublishGetNextAvailableKeyPairCompletedEvent : PubSubEvent
    {

    }

    public class PublishGetNextAvailableKeyPairErrorEvent : PubSubEvent<string>
    {
    }
    public class CirclesReloadEvent : PubSubEvent<List<PrivAppHost>>
    {
    }
    public class CirclesJoiningEvent : PubSubEvent<CircleJoiningModel>
    {
    }
    public class CirclesSelectedEvent : PubSubEvent<PrivAppHost>
    {
    }
    public class CircleLicenseSelectedEvent : PubSubEvent<CircleModel>
    {
    }
    public class CircleChangeStartedEvent : PubSubEvent<PrivAppHost>
    {
    }
    public class CircleChangeFinishedEvent : PubSubEvent<PrivAppHost>
    {
    }

    public class LoadTipTextEvent : PubSubEvent<string>
    {
    }
    public class CirclesChangeSelectedEvent : PubSubEvent<PrivAppHost>
    {
    }
    public class FromMainCallCircleManageMembersEvent : PubSubEvent
    {
    }
    public class CirclesSelectedCloseDashBoardEvent : PubSubEvent
    {
    }
    public class CircleGotInviteBackEvent : PubSubEvent<InviteModel>
    {
    }
    public class CircleInvitationAcceptedEvent : PubSubEvent<InviteModel>
    {
    }
    public class CloseLicenseCheckWindowEvent : PubSubEvent
    {
    }
    public class PopulateCircleEvent : PubSubEvent
    {
    }

    public class NewCircleJustCreatedEvent : PubSubEvent
    {

    }
    public class InitialStateEvent : PubSubEvent
    {
    }

    public class KeepStateEvent : PubSubEvent
    {
    }
    /// <summary>
    /// Carries a string array, matching PublishReceivedAppLoadArgs.
    /// </summary>
    public class ReceivedAppLoadArgsEvent : PubSubEvent<string[]>
    {
    }

    public class ShowTopicStatisticsInViewEvent : PubSubEvent<TopicModel>
    {
    }
    public class ThreadDataStoreReadyEvent : PubSubEvent
    {
    }
    public class TopicSelectedEvent : PubSubEvent<TopicModel>
    {
    }
    public class PopulateTopicEvent : PubSubEvent<CircleModel>
    {
    }
    public class TopicJoinedOrLeavedEvent : PubSubEvent<TopicModel>
    {
    }
    public class TopicNewTopicCreatedEvent : PubSubEvent<TopicModel>
    {
    }
    public class TopicSelectedChangeNameTitleEvent : PubSubEvent<TopicModel>
    {
    }
    public class OpenTopicLoungeEvent : PubSubEvent<TopicModel>
    {
    }
    public class PopulateTopicNamesEvent : PubSubEvent
    {
    }
    /// <summary>
    /// Carries the TopicTabEnum value that PublishTopicTabChanged passes.
    /// </summary>
    public class TopicTabChangedEvent : PubSubEvent<TopicTabEnum>
    {
    }

    public class ThreadCellCompatedEvent : PubSubEvent
    {
    }
    public class ShowThreadTabEvent : PubSubEvent
    {
    }
    public class PopulateMessageThreadEvent : PubSubEvent<ThreadModel>
    {
    }
    public class PopulateMessageThreadChangedEvent : PubSubEvent<ThreadModel>
    {
    }
    /// <summary>
    /// Carries the ThreadModel passed by PublishThreadSelected, so subscribers receive the selected
    /// thread directly.
    /// </summary>
    public class ThreadSelectedEvent : PubSubEvent<ThreadModel>
    {
    }
}
