/*
 * Dialog that splits the current host's topics into joined and not-joined lists and moves a topic
 * between them. Load rebuilds both lists from the host's channel list, leaving out topics whose
 * public settings carry the chat-room marker. The Join and Leave commands pass the selected topic
 * to JoinLeave. JoinLeave shows any failure text; otherwise it announces the change and calls Load
 * again.
 */
using ClientWPF.Base;
using ClientWPF.Models;
using PAClientShared;
using Prism.Commands;
using System.Collections.Generic;
using System.Linq;

namespace ClientWPF.ViewModels.Topic
{
    /// <summary>
    /// The current circle's topics this member can see, joined and not joined; chat rooms are left
    /// out.
    /// </summary>
    public class ManageTopicsViewModel : DialogViewModel
    {
        List<TopicModel> _joined;
        /// <summary>
        /// Replaced as a whole by Load; SetProperty raises the change so the view rebinds to the
        /// new list.
        /// </summary>
        public List<TopicModel> Joined
        {
            get => _joined;
            set => SetProperty(ref _joined, value);
        }

        List<TopicModel> _notJoined;
        public List<TopicModel> NotJoined
        {
            get => _notJoined;
            set => SetProperty(ref _notJoined, value);
        }

        public TopicModel SelectedJoined { get; set; }
        public TopicModel SelectedNotJoined { get; set; }

        /// <summary>
        /// When set, the topic list opens JoinATopic instead of this dialog.
        /// </summary>
        public bool NotShowAgain
        {
            // Kept in BaseStates, so the choice outlasts this dialog.
            get => BaseStates.Instance.ManageTopicsNotShowAgain;
            set => BaseStates.Instance.ManageTopicsNotShowAgain = value;
        }

        public ManageTopicsViewModel()
        {
            Title = "Manage Topics";
            Load();
        }

        void Load()
        {
            var topics = BaseValues.CurrentHost.GetChannelsList().Select(t => new TopicModel(t))
                .Where(t => t.TopicMergedSettings?.PublicSettings.AdditionalDataJson != BaseChat.IdentifieChatRoom).ToList();
            Joined = topics.Where(t => t.IsMember).ToList();
            NotJoined = topics.Where(t => !t.IsMember).ToList();
        }

        DelegateCommand _joinCommand;
        public DelegateCommand JoinCommand => _joinCommand ?? (_joinCommand = new DelegateCommand(() => JoinLeave(MemberManageAction.Join, SelectedNotJoined)));

        DelegateCommand _leaveCommand;
        public DelegateCommand LeaveCommand => _leaveCommand ?? (_leaveCommand = new DelegateCommand(() => JoinLeave(MemberManageAction.Leave, SelectedJoined)));

        /// <summary>
        /// A failure shows its text; the circle's default topic cannot be left.
        /// </summary>
        void JoinLeave(MemberManageAction action, TopicModel topic)
        {
            // With no selection the command does nothing and shows no message.
            if (topic == null)
                return;
            // Leaving a topic that is not leavable never reaches BaseTopic. The fixed text then
            // fails the "Success" check below and is shown as the error.
            string result = action == MemberManageAction.Leave && !topic.Topic.IsLeavable ? "The circle's default topic cannot be left." : BaseTopic.JoinLeaveTopic(action, topic);
            if (result != "Success")
            {
                BaseNotifications.PublishErrorShowMessage(result);
                return;
            }
            BaseNotifications.PublishTopicJoinedOrLeaved(topic);
            // Reloads from the host so the topic moves to its new list.
            Load();
        }
    }
}
