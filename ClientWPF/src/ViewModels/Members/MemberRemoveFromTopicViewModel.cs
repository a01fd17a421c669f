/*
 * A confirmation dialog for the member read from BaseMember.MemberModelToShow when the view model
 * is built. RemoveCommand runs the virtual Remove, which passes its outcome and a place name to
 * Removed. A subclass can therefore remove the member from somewhere else and still reuse the same
 * error message, or the same reload-and-close path.
 */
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
        /// <summary>
        /// Read once, when the view model is built, so a later change to MemberModelToShow does not
        /// reach a dialog that is already open.
        /// </summary>
        public MemberModel Member { get; } = BaseMember.MemberModelToShow;
        /// <summary>
        /// If there is no current topic, or no Topic inside it, the null-conditional chain yields
        /// null. The interpolation then leaves the quotes empty.
        /// </summary>
        public virtual string Question => $"{Member.LabelRemoveFromTopic} \"{BaseValues.CurrentTopic?.Topic?.DisplayName}\": {Member.Name}?";
        public DelegateCommand RemoveCommand { get; }

        public MemberRemoveFromTopicViewModel()
        {
            Title = Member.LabelRemoveFromTopic;
            RemoveCommand = new DelegateCommand(Remove);
        }

        protected virtual void Remove()
        {
            Removed(BaseMember.RemoveMemberFromTopic(Member, BaseValues.CurrentTopic), "topic");
        }

        /// <summary>
        /// On failure the dialog stays open and shows an error naming the place given as from. On
        /// success the circle's members are reloaded before the dialog closes with OK.
        /// </summary>
        protected void Removed(bool removed, string from)
        {
            if (!removed)
            {
                BaseNotifications.PublishErrorShowMessage(Member.Name + " could not be removed from the " + from + ", please try again");
                return;
            }
            BaseProfile.LoadCircleMembers();
            CloseDialog(ButtonResult.OK);
        }
    }
}
