using System.Linq;

namespace ClientWPF
{
    /// <summary>
    /// Values are implicit from zero, so the numbered comments hold only while entries keep their
    /// order.
    /// </summary>
    public enum VVMEvents
    {
        MenuSelected, //0
        ReloadTopics, //1
        ShowMessagesForTopic, //2
        ShowFilesForTopic, //3 
        ShowMembersForTopic, //4
        TopicCreateAttemptComplete, //5
        NewPVMessage, //6
        ScrollToMessage, //7
        MessagesChangedVvmEvt, //8 
        BoardsUpdatedEvt, // 9
        TopicUpdated, //10
        NewCircleFound, // 11
        VvmDeepLinkNavInitiate, //12
        VvmCreatePaBottomBarPageWithChildren, // 13
        /// <summary>
        /// Numbering continues from 14 here, though these entries carry no number comments.
        /// </summary>
        CircleSettingsChanged,
        InviteCodeScanned,
        CircleCreated, //pass the circle
        SyncStatusChanged, // IPadState
        CircleWizardPageAppearing, //this is raised before the circle wizard page is displayed
        CircleCreateFailed, //this is raised wen a parent circle is failed to create
        StartupEvent,
        MyProfileUpdated,
        AnyProfileUpdated,
        FileUpdated,
        FieldValidationError,//this is raised when validation is called on a contact page that won't allow the user to save with invalid fields
        FieldChanged,//just a simple event that can be raised when a textbox or other data holder has been modified
        OperationComplete, //just an event that can be raised generically
        VvmSystemInternalInfoMessage,
        PermissionGranted,
        ShowNotificationHubNow, //no message notification
        LongAlertClicked, // message notification clicked
        ProgressUpdate,  //progress control's updates
        WebViewAddComment, //message icons webview
        WebViewCommentClick, //message icons webview
        WebViewRunJavascript, //message icons webview
        VvmMessagesPageFlashNotificationIcon, // flash notificaiton icon
        PaPttAudioMessagesLoaded,
        PaPttAudioMessageReceived,
        /// <summary>
        /// Adding entries at the end keeps every earlier value unchanged; inserting one shifts all
        /// values after it.
        /// </summary>
        VvmReceivedFile //to and from domino and desktop
    }
}
