/*
 * Lists the circle's members who are not yet in a chat's topic, and joins a clicked one to it.
 * OnDialogOpened stores the chat, reloads the circle members and calls Refresh. Refresh filters
 * CircleMember.ProfilesMembersList against the member IDs of the merged topic. Add sends a single
 * Join request for that topic and then refreshes, so the joined member drops out of the list.
 */
using ClientWPF.Base;
using ClientWPF.Models;
using PAClientShared;
using Prism.Commands;
using Prism.Services.Dialogs;
using System.Collections.Generic;
using System.Linq;

namespace ClientWPF.ViewModels.Message
{
    /// <summary>
    /// The circle's members not yet in the chat given as "ChatModel"; a click joins one to it.
    /// </summary>
    public class AddNewParticipantViewModel : DialogViewModel
    {
        /// <summary>
        /// Set in OnDialogOpened, and read by both Refresh and Add, so neither of them can run
        /// before the dialog opens.
        /// </summary>
        ChatModel _chat;

        List<Profile> _members = new List<Profile>();
        public List<Profile> Members
        {
            get => _members;
            set => SetProperty(ref _members, value);
        }

        public DelegateCommand<Profile> AddCommand { get; }

        public AddNewParticipantViewModel()
        {
            Title = "Add Participant";
            AddCommand = new DelegateCommand<Profile>(Add);
        }

        public override void OnDialogOpened(IDialogParameters parameters)
        {
            _chat = parameters.GetValue<ChatModel>("ChatModel");
            BaseProfile.LoadCircleMembers();
            Refresh();
        }

        void Refresh()
        {
            var topic = BaseValues.CurrentHost.GetMergedTopicByID(_chat.Chat.TopicID);
            // Membership is matched by ProfileId against the topic's MembersMasterProfileIDs.
            Members = CircleMember.ProfilesMembersList.Where(p => !topic.PublicSettings.MembersMasterProfileIDs.Contains(p.ProfileId)).ToList();
        }

        void Add(Profile profile)
        {
            var result = BaseValues.CurrentHost.TopicMembershipManage(new List<MemberManageTopic>
            {
                new MemberManageTopic { Action = MemberManageAction.Join, MemberMpfId = profile.ProfileId, TopicId = _chat.Chat.TopicID }
            });
            // A failed join shows the host's message text. The list is refreshed in either case.
            if (!result.Result)
                BaseNotifications.PublishErrorShowMessage(result.MessageText);
            Refresh();
        }
    }
}
