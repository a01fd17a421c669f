using ClientWPF.Base;
using ClientWPF.Models;
using Prism.Commands;
using Prism.Services.Dialogs;

namespace ClientWPF.ViewModels.Members
{
    /// <summary>
    /// Asks before the member shown (BaseMember.MemberModelToShow) leaves or is removed from the
    /// circle; an owner leaves only as BaseProfile.CanOwnerLeaveCircle allows.
    /// </summary>
    public class MemberRemoveFromCircleViewModel : DialogViewModel
    {
        public MemberModel Member { get; } = BaseMember.MemberModelToShow;
        public string Question => $"{Member.LabelRemoveFromCircle} \"{BaseValues.CircleName}\": {Member.Name}?";
        public DelegateCommand RemoveCommand { get; }

        public MemberRemoveFromCircleViewModel()
        {
            Title = Member.RemoveOrLeaveTitle;
            RemoveCommand = new DelegateCommand(Remove);
        }

        void Remove()
        {
            if (!BaseProfile.CanOwnerLeaveCircle(Member))
                return;
            if (!BaseMember.RemoveCurrentSelectedMember())
            {
                BaseNotifications.PublishErrorShowMessage(Member.Name + " could not be removed from the circle, please try again");
                return;
            }
            BaseProfile.LoadCircleMembers();
            CloseDialog(ButtonResult.OK);
        }
    }
}
