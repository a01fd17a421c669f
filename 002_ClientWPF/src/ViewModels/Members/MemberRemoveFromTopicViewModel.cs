using ClientWPF.Base;
using ClientWPF.Models;
using Prism.Commands;
using Prism.Services.Dialogs;

namespace ClientWPF.ViewModels.Members
{
    /// <summary>
    /// Asks before the member shown (BaseMember.MemberModelToShow) leaves or is removed from the
    /// selected topic.
    /// </summary>
    public class MemberRemoveFromTopicViewModel : DialogViewModel
    {
        public MemberModel Member { get; } = BaseMember.MemberModelToShow;
        public string Question => $"{Member.LabelRemoveFromTopic} \"{BaseValues.CurrentTopic?.Topic?.DisplayName}\": {Member.Name}?";
        public DelegateCommand RemoveCommand { get; }

        public MemberRemoveFromTopicViewModel()
        {
            Title = Member.LabelRemoveFromTopic;
            RemoveCommand = new DelegateCommand(Remove);
        }

        void Remove()
        {
            if (!BaseMember.RemoveMemberFromTopic(Member, BaseValues.CurrentTopic))
            {
                BaseNotifications.PublishErrorShowMessage(Member.Name + " could not be removed from the topic, please try again");
                return;
            }
            BaseProfile.LoadCircleMembers();
            CloseDialog(ButtonResult.OK);
        }
    }
}
