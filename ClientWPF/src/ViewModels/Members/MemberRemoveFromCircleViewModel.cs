using ClientWPF.Base;

namespace ClientWPF.ViewModels.Members
{
    /// <summary>
    /// Asks before the member shown (BaseMember.MemberModelToShow) leaves or is removed from the
    /// circle; an owner leaves only as BaseProfile.CanOwnerLeaveCircle allows.
    /// </summary>
    public class MemberRemoveFromCircleViewModel : MemberRemoveFromTopicViewModel
    {
        public override string Question => $"{Member.LabelRemoveFromCircle} \"{BaseValues.CircleName}\": {Member.Name}?";

        public MemberRemoveFromCircleViewModel()
        {
            Title = Member.RemoveOrLeaveTitle;
        }

        protected override void Remove()
        {
            if (BaseProfile.CanOwnerLeaveCircle(Member))
                Removed(BaseMember.RemoveCurrentSelectedMember(), "circle");
        }
    }
}
