/*
 * Declares the Prism PubSubEvent types that view models and helpers use to message each other
 * through the event aggregator. Each class is only a key: the aggregator hands out one shared
 * instance per type, publishers call Publish and subscribers register handlers on that same
 * instance. Types that derive from PubSubEvent<T> carry one payload of type T to every subscriber.
 * Types that derive from the plain PubSubEvent carry nothing, so subscribers learn only that the
 * event was raised. None of the classes add members or hold state of their own.
 */
using System.Collections.Generic;

using Prism.Events;

using ClientWPF.Models;
using ClientWPF.ViewModels.Files;


namespace ClientWPF.Base
{

    /// <summary>
    /// The string payload is passed as-is to subscribers. Nothing in these declarations limits its
    /// values or says how filtering is applied.
    /// </summary>
    public class ThreadListFilterEvent : PubSubEvent<string> { };
    public class OpenThreadDetailsEvent : PubSubEvent<ThreadModel> { };
    public class CloseThreadDetailsEvent : PubSubEvent { };
    public class NewThreadMessageAddedNotificationEvent : PubSubEvent { };
    public class ThreadMessageEditedOrDeletedNotificationEvent : PubSubEvent { };

    public class ThreadMessageChangedEvent : PubSubEvent { };
    public class GoFeedEvent : PubSubEvent { };
    /// <summary>
    /// The bool payload is the only data subscribers receive with this event.
    /// </summary>
    public class MarkCheckSelectedInCoreListEvent : PubSubEvent<bool> { };
    public class SetDismissedEvent : PubSubEvent<bool> { };
    public class CreateMasterProfileEvent : PubSubEvent { };
    public class ProfileChangeEvent : PubSubEvent<Profile> { };
    public class AddFilesSelectedToEditorEvent : PubSubEvent { };
    public class DisplayLoadingFileEvent : PubSubEvent { };
    public class ShowFileLoadingProgessEvent : PubSubEvent<double> { };

    /// <summary>
    /// These three events all carry a FilesModel. They differ only in their type, so a subscriber
    /// to one never receives the others' publishes.
    /// </summary>
    public class DisplayFileEvent : PubSubEvent<FilesModel> { };

    public class DisplayFileAfterDownloadedEvent : PubSubEvent<FilesModel> { };

    public class FileLoadedEvent : PubSubEvent<FilesModel>{ };

    public class FileReloadViewEvent : PubSubEvent { };
    public class FileFilterEvent : PubSubEvent<string> { };
    public class FileManagerCreatedEvent : PubSubEvent<FileLoadingViewModel> { };    
    /// <summary>
    /// The payload is written as ClientWPF.Models.File here, while RelisingFileEvent below names
    /// File through the ClientWPF.Models using directive.
    /// </summary>
    public class FileManagerCancelEvent:PubSubEvent<ClientWPF.Models.File> { };
    public class AddedNewFileEvent : PubSubEvent<FileDragged> { };

    public class SaveChangeInFileToAddNewFilesEvent : PubSubEvent<ClientWPF.Models.FileDragged> { };

    public class AddNewRevisionEvent : PubSubEvent<ClientWPF.Models.FileDragged> { };

    /// <summary>
    /// MessagesPCL has no using directive in this file, so the dtoResult and MessageWithUserID
    /// payloads are written with their full names.
    /// </summary>
    public class FileDeleteEvent : PubSubEvent<MessagesPCL.dtoResult> { };
    public class FileCommentEditFinishedEvent : PubSubEvent<MessagesPCL.dtoResult> { };
    public class FileCommentAddFinishedEvent : PubSubEvent<MessagesPCL.MessageWithUserID> { };

    public class RelisingFileEvent : PubSubEvent<File> { };
    public class FileAddedWithFmapIDNotificationEvent : PubSubEvent<string> { };
    public class ErrorShowMessageEvent : PubSubEvent<string> { };
    public class ShowMessageNotificationEvent : PubSubEvent<ClientWPF.Models.MessageModel> { };

    public class NewChatMessageAddedNotificationEvent : PubSubEvent { };
    public class ChatMessageEditedOrDeletedNotificationEvent : PubSubEvent { };
    public class ChatListUpdateEvent : PubSubEvent<ClientWPF.Models.ChatModel> { };
    public class ChatMessageAddedFromServiceNotificationEvent : PubSubEvent { };
    public class SearchUpdateDetailsHeadEvent : PubSubEvent<SearchTitleHeadModel> { };
    public class SearchUpdateLoadingEvent : PubSubEvent<bool> { };
    public class SearchDidFinishWithResultsEvent : PubSubEvent { };

    public class FilterSearchTextChangeEvent : PubSubEvent<string> { }

    public class FeedSearchingEvent : PubSubEvent<string> { }

    public class FeedSearchDoneEvent : PubSubEvent { }

    public class PopulatePopulateFeedEvent : PubSubEvent { }

    public class OptionFeedLoadingEvent : PubSubEvent<bool> { }

    public class OptionMenuFeedSelectingEvent : PubSubEvent { }

    public class OptionMenuFeedSelectedEvent : PubSubEvent<List<FeedFilterObject>> { }

    public class TagAddFileEvent :PubSubEvent<string> { }

    public class TagAddThreadEvent : PubSubEvent<string> { }

    public class TagCloseViewEvent : PubSubEvent { }

    public class CloseEditorEvent : PubSubEvent { }

    /// <summary>
    /// The payload is a list of PAClientShared.PrivAppHost, written in full because there is no
    /// using for PAClientShared.
    /// </summary>
    public class SyncJoinCircleCompleteEvent : PubSubEvent<List<PAClientShared.PrivAppHost>> { }
    public class PopulateMessageChatEvent:PubSubEvent<ChatModel> { }
    public class PopulateMessageChatChangedEvent: PubSubEvent<ChatModel> { }
    public class ProfilesReadCompleteEvent : PubSubEvent { }
    public class NoMessageEvent:PubSubEvent { }
    public class ChatSelectedEvent : PubSubEvent { }
    public class LoadingStatusEvent : PubSubEvent<string> { }
    /// <summary>
    /// Both events carry PAClientShared.NewMessageEventArgs. They are separate types, so each has
    /// its own set of subscribers.
    /// </summary>
    public class MessagesChangedMessagingCenterSubscriptionEvent : PubSubEvent<PAClientShared.NewMessageEventArgs> { };
    public class MessagesChangedForViewOpenedEvent : PubSubEvent<PAClientShared.NewMessageEventArgs> { };
    public class ChatListFilterEvent:PubSubEvent<string> { }
    public class ChatNavigatedToEvent : PubSubEvent { }
    /// <summary>
    /// The int payload is delivered to subscribers unchanged.
    /// </summary>
    public class ChatUpdateCountEvent : PubSubEvent<int> { }
    public class BasicAdvancedInterfaceUpdatedEvent : PubSubEvent { };
    public class DashboardBackToThreadEvent : PubSubEvent { }
    public class GoDashboardEvent : PubSubEvent { }

}
