/*
 * Numbering shared by the message layer. It covers message kinds, sub-kinds, host and object
 * contexts, verification states, service operation numbers, platforms and send states, plus one
 * enum for messages sent outside a circle. These numbers are what travel and what is stored, so no
 * member's value may change. Several names share one number and compare equal; Enum.ToString on
 * such a value may return any of those names. The StringValue attributes give each message kind a
 * readable label.
 */
namespace MessagesPCL
{
    /// <summary>
    /// Message kinds on the wire (MsgType). Names that the WPF client and the Q&A code use for a kind that
    /// another file reads under a different name are aliases of the same number.
    /// </summary>
    public enum MessageTypes
    {
        [StringValue("Same source type")] SameSourceType = 0,
        [StringValue("File added")] FileAdd = 1,
        [StringValue("File deleted")] FileDelete = 2,
        [StringValue("File new revision")] FileNewRevision = 3,
        /// <summary>
        /// FileChange is the same value 3 as FileNewRevision, so one switch cannot have case labels
        /// for both.
        /// </summary>
        [StringValue("File new revision")] FileChange = FileNewRevision,
        [StringValue("Question")] Q_AND_A_QUESTION = 4,
        [StringValue("Question")] Question = Q_AND_A_QUESTION,
        /// <summary>
        /// CommunicationLoungePost is also 4, so MsgType alone does not tell a lounge post from a
        /// question.
        /// </summary>
        [StringValue("Lounge post")] CommunicationLoungePost = Q_AND_A_QUESTION,
        [StringValue("Answer")] Q_AND_A_ANSWER = 5,
        [StringValue("Answer")] Answer = Q_AND_A_ANSWER,
        [StringValue("Answer comment")] Q_AND_A_ANSWER_COMMENT = 6,
        [StringValue("Answer comment")] AnswerComment = Q_AND_A_ANSWER_COMMENT,
        /// <summary>
        /// QuestionAnswer has its own number 7, separate from Answer at 5.
        /// </summary>
        [StringValue("Question answer")] QuestionAnswer = 7,
        [StringValue("Question comment")] Q_AND_A_COMMENT = 8,
        [StringValue("Question comment")] QuestionComment = Q_AND_A_COMMENT,
        [StringValue("Message")] MarkupText = 9,
        /// <summary>
        /// QandA_Answer is 9, the plain message kind, not the Answer kind at 5.
        /// </summary>
        [StringValue("Message")] QandA_Answer = MarkupText,
        [StringValue("Message edited")] MessageMarkupTextEdited = 10,
        [StringValue("Message edited")] EditChatMessage = MessageMarkupTextEdited,
        [StringValue("Message deleted")] MessageDeleted = 11,
        [StringValue("Image")] ImageBase64 = 12,
        [StringValue("Issue opened")] IssueOpened = 13,
        [StringValue("Issue resolved")] IssueResolved = 14,
        [StringValue("New thread")] ThreadNewThread = 15,
        /// <summary>
        /// THREAD and ThreadNewThread both parse and compare as 15.
        /// </summary>
        [StringValue("New thread")] THREAD = ThreadNewThread,
        [StringValue("Thread follower added")] ThreadFollowerAdd = 16,
        [StringValue("Thread follower removed")] ThreadFollowerRemove = 17,
        [StringValue("Thread removed")] THREAD_REMOVE = 18,
        [StringValue("Audio recording")] PaPttAudioRecording = 19,
        [StringValue("Project item")] ProjectMgtItem = 20,
        [StringValue("Project item comment")] ProjectMgtItemComment = 21,
        [StringValue("Project checklist")] ProjectMgtItemCheckList = 22,
        [StringValue("Project checklist item")] ProjectMgtItemCheckListItem = 23,
        [StringValue("Project item checked")] ProjectMgtItemCheck = 24,
        [StringValue("Project item unchecked")] ProjectMgtItemUncheck = 25,
        [StringValue("Project edit")] ProjectMgtEdit = 26,
        [StringValue("Project delete")] ProjectMgtDelete = 27,
        [StringValue("Project follow item")] ProjectMgtFollowItem = 28,
        [StringValue("Checklist item moved")] ListItemCheckItemMove = 29,
        [StringValue("Question upvote")] Q_AND_A_UPVOTE = 30,
        [StringValue("Question downvote")] Q_AND_A_DOWNVOTE = 31,
        [StringValue("Answer upvote")] Q_AND_A_ANSWER_UPVOTE = 32,
        [StringValue("Answer downvote")] Q_AND_A_ANSWER_DOWNVOTE = 33,
        [StringValue("Answer selected")] Q_AND_A_ANSWER_SELECTED = 34,
        [StringValue("Answer unselected")] Q_AND_A_ANSWER_UNSELECTED = 35,
        [StringValue("Follower added")] Q_AND_A_ADD_FOLLOWER = 36,
        [StringValue("Follower removed")] Q_AND_A_REMOVE_FOLLOWER = 37,
        [StringValue("Topic followed")] Q_AND_A_FOLLOW_TOPIC = 38,
        [StringValue("Topic unfollowed")] Q_AND_A_UNFOLLOW_TOPIC = 39,
    }

    /// <summary>
    /// Sub-kinds that refine a message. COMMUNICATION_LOUNGE_POST here is 5, a different number
    /// from the MessageTypes lounge value 4.
    /// </summary>
    public enum MessageSubTypes
    {
        Standard = 0,
        DocumentComment = 1,
        FileLevelComment = 2,
        ProjMgt = 3,
        PA_STUDY_GROUP_CLIENT = 4,
        COMMUNICATION_LOUNGE_POST = 5,
        TEXT = 6,
    }

    public enum ChatHostType
    {
        Chat = 0,
        FileComment = 1,
    }

    /// <summary>
    /// Unknown is another name for 0, so an unset context and an unknown one are the same value.
    /// </summary>
    public enum PaObjectType
    {
        ContextNotSet = 0,
        Unknown = ContextNotSet,
        ContextIndeterminate = 1,
        ContextCircle = 2,
        ContextChannel = 3,
        ContextDocument = 4,
        ContextDocumentComment = 5,
        ContextChannelMessage = 6,
        ContextQuestionAnswer = 7,
    }

    /// <summary>
    /// PENDING is the default 0, so a new or unset status reads as pending.
    /// </summary>
    public enum RAVStatusType
    {
        PENDING = 0,
        FAILURE = 1,
        SUCCESS = 2,
    }

    /// <summary>
    /// The operation number that the circle support service's DoWebStuff dispatches on.
    /// </summary>
    public enum ServiceCallID
    {
        RequestVerification = 1,
        CompleteVerifyAuthCode = 2,
        AbandonVerification = 3,
        GetCircleKeys = 4,
        GetInviteDetails = 5,
        JoinCircleByName = 6,
        JoinCircle = 7,
        CreateCircleWithID = 8,
        CheckCustomerAuthToken = 9,
        GetInviteExpires = 10,
        CircleExists = 11,
        CreateCircle = 12,
        ProcessMpnWorkItems = 13,
        MpnRegisterDevice = 14,
        MpnClearUnseenNotifCount = 15,
        CustomerCommunication = 16,
        RegisterInvite = 17,
    }

    public enum DevicePlatform
    {
        /// <summary>
        /// An unset platform is 0, PLATFORM_UNSPECIFIED.
        /// </summary>
        PLATFORM_UNSPECIFIED = 0,
        WPF = 1,
    }

    public enum MessageState
    {
        /// <summary>
        /// eSending is the only state and also the default 0.
        /// </summary>
        eSending = 0,
    }
}

namespace PAClientShared
{
    /// <summary>
    /// Lives in the PAClientShared namespace, so code that uses it imports that namespace rather
    /// than MessagesPCL.
    /// </summary>
    public enum OutOfCircleMessageType
    {
        eString = 0,
        eCustomerCodeRequest = 1,
        eCustomerCodeDelivery = 2,
    }
}
