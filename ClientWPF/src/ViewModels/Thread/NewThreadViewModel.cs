/*
 * Collects a title, a first message and tags for a new thread. Tags arrive from the tag view
 * through TagAddThreadEvent. TagCloseViewEvent hides that view and AddTagsCommand shows it again,
 * and both subscriptions end when the dialog closes. Create makes the thread from the trimmed
 * title and posts the message into it. It then attaches each tag using the new thread's app,
 * channel and message IDs.
 */
using ClientWPF.Base;
using Prism.Commands;
using Prism.Events;
using Prism.Services.Dialogs;
using System.Collections.ObjectModel;
using static ClientWPF.ViewModels.Message.MessagePage;

namespace ClientWPF.ViewModels.Thread
{
    /// <summary>
    /// Title, first message and the tags the Tokenizing control adds; the thread is made in the
    /// current topic.
    /// </summary>
    public class NewThreadViewModel : DialogViewModel
    {
        readonly IEventAggregator _events;

        public string ThreadTitle { get; set; }
        public string Message { get; set; }
        public ObservableCollection<string> Tags { get; } = new ObservableCollection<string>();

        /// <summary>
        /// The tag view starts out visible.
        /// </summary>
        bool _showTags = true;
        public bool ShowTags
        {
            get => _showTags;
            set => SetProperty(ref _showTags, value);
        }

        public DelegateCommand AddTagsCommand { get; }
        public DelegateCommand CreateCommand { get; }

        public NewThreadViewModel(IEventAggregator events)
        {
            Title = "New Thread";
            _events = events;
            AddTagsCommand = new DelegateCommand(() => ShowTags = true);
            CreateCommand = new DelegateCommand(Create);
            events.GetEvent<TagAddThreadEvent>().Subscribe(AddTag);
            events.GetEvent<TagCloseViewEvent>().Subscribe(CloseTags);
        }

        public override void OnDialogClosed()
        {
            _events.GetEvent<TagAddThreadEvent>().Unsubscribe(AddTag);
            _events.GetEvent<TagCloseViewEvent>().Unsubscribe(CloseTags);
        }

        void AddTag(string tag)
        {
            // Tags are stored trimmed and only once each, so "x " after "x" is ignored. The
            // Contains check is case-sensitive, so "X" and "x" are both kept.
            if (!Tags.Contains(tag.Trim()))
                Tags.Add(tag.Trim());
        }

        void CloseTags()
        {
            ShowTags = false;
        }

        void Create()
        {
            // Only the title is checked here.
            if (string.IsNullOrWhiteSpace(ThreadTitle))
            {
                BaseNotifications.PublishErrorShowMessage("A thread needs a title.");
                return;
            }
            var baseThread = new BaseThread();
            // AddNewMessage needs the thread that NewThread returns, and BaseTag needs that
            // thread's IDs, so these steps must run in this order.
            var thread = baseThread.NewThread(new Models.Thread { MarkupText = ThreadTitle.Trim() });
            baseThread.AddNewMessage(Markup(Message), thread);
            var tags = new BaseTag(thread.AppID, thread.ChannelID, thread.MsgID);
            foreach (var tag in Tags)
                tags.AddTag(tag);
            CloseDialog(ButtonResult.OK);
        }
    }
}
