/*
 * Shows a file's comments and saves new or edited ones. Load reads the file's comment messages,
 * splits off edit messages, and gives each comment the text of its latest edit. Selecting one of
 * this user's own comments puts it into edit mode; save sends the text through BaseComment, and
 * the add and edit finished events reload the list. The dialog subscribes to those events on open
 * and unsubscribes on close.
 */
using ClientWPF.Base;
using ClientWPF.Models;
using MessagesPCL;
using PAClientShared;
using Prism.Commands;
using Prism.Events;
using Prism.Services.Dialogs;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Windows;

namespace ClientWPF.ViewModels.Files
{
    /// <summary>
    /// The file's comments, each with its latest edit; a new comment, or an edit of one of this
    /// user's, is saved through BaseComment and the list is read again when it is done.
    /// </summary>
    public class FileCommentsViewModel : DialogViewModel
    {
        IEventAggregator _eventAggregator;
        /// <summary>
        /// Set from the dialog's "File" parameter when it opens; supplies the topic and file IDs.
        /// </summary>
        File _file;

        string _commentText;
        public string CommentText
        {
            get => _commentText;
            set => SetProperty(ref _commentText, value);
        }

        List<FileComment> _comments;
        public List<FileComment> Comments
        {
            get => _comments;
            set => SetProperty(ref _comments, value);
        }

        /// <summary>
        /// The comment being edited; null means save adds a new one.
        /// </summary>
        FileComment _editedComment;
        public FileComment SelectedComment
        {
            get => _editedComment;
            set
            {
                // Only comments from this user's devices can be edited; picking anyone else's
                // switches back to adding.
                _editedComment = value != null && BaseProfile.IsThisOneOfMyDevices(value.MessageWithUserID.UserID) ? value : null;
                // Fills the box with the comment's text, or clears it for a new comment.
                CommentText = _editedComment?.Description ?? "";
            }
        }

        /// <summary>
        /// Blank text is refused and saves nothing.
        /// </summary>
        public DelegateCommand SaveCommand => new DelegateCommand(() =>
        {
            // Blank text stops here before any message is sent.
            if (string.IsNullOrWhiteSpace(CommentText))
            {
                BaseNotifications.PublishErrorShowMessage("A comment needs some text.");
                return;
            }
            var host = BaseValues.CurrentHost;
            bool editing = _editedComment != null;
            // The text is HTML-encoded before sending, matching the decoding in Load; for an edit
            // the message ID, a message cache and the file ID as context go along, and for a new
            // comment these are null or empty.
            BaseComment.OnChatMessageEntered(host, WebUtility.HtmlEncode(CommentText), editing, _file.TopicID, _editedComment?.MessageWithUserID.MsgID,
                editing ? new ClientSideMessageCache(host) : null, _file.FMapID, editing ? _file.FMapID : "", null, ChatHostType.FileComment, null);
        });

        public FileCommentsViewModel(IEventAggregator eventAggregator)
        {
            Title = "Comments";
            _eventAggregator = eventAggregator;
        }

        public override void OnDialogOpened(IDialogParameters parameters)
        {
            _file = parameters.GetValue<File>("File");
            // Subscribed per opening and removed in OnDialogClosed, so a closed dialog no longer
            // reloads.
            _eventAggregator.GetEvent<FileCommentAddFinishedEvent>().Subscribe(OnAdded);
            _eventAggregator.GetEvent<FileCommentEditFinishedEvent>().Subscribe(OnEdited);
            Load();
        }

        public override void OnDialogClosed()
        {
            _eventAggregator.GetEvent<FileCommentAddFinishedEvent>().Unsubscribe(OnAdded);
            _eventAggregator.GetEvent<FileCommentEditFinishedEvent>().Unsubscribe(OnEdited);
        }

        /// <summary>
        /// Both finished events reload on the UI thread, since they may come from another thread.
        /// </summary>
        void OnAdded(MessageWithUserID msg) => Application.Current.Dispatcher.Invoke(Load);
        void OnEdited(dtoResult result) => Application.Current.Dispatcher.Invoke(Load);

        void Load()
        {
            var msgs = BaseValues.CurrentHost.GetMessagesWithUserIdForObjectContext(_file.TopicID, MessageWithUserID.DocCommentMessageTypes, null, _file.FMapID);
            // Edit messages are not comments themselves; they only carry new text for one.
            var edits = msgs.Where(m => m.MsgType == (int)MessageTypes.MessageMarkupTextEdited).ToList();
            var comments = FilesModel.GetCommentFromMessageWithUserID(msgs.Except(edits).ToList());
            foreach (var c in comments)
            {
                // An edit's Context is the MsgID of the comment it changes. Example: comment M1
                // with edits E1 and E2 shows E2's text when E2 comes later in the list. Unedited
                // comments are decoded too.
                c.Description = WebUtility.HtmlDecode(edits.LastOrDefault(m => m.Context == c.MessageWithUserID.MsgID)?.MarkupText ?? c.Description);
            }
            Comments = comments;
            // Clears the selection, which also empties the text box after each reload.
            SelectedComment = null;
        }
    }
}
