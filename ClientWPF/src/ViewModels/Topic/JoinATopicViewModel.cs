/*
 * Dialog that lists the current host's channels this member has not joined and joins the one
 * picked. The list is built once in the constructor, so a current host must exist when the dialog
 * is created. Join checks that a choice was made, joins through BaseTopic, announces the joined
 * topic and closes with OK.
 */
using ClientWPF.Base;
using ClientWPF.Models;
using Prism.Commands;
using Prism.Services.Dialogs;
using System.Collections.Generic;
using System.Linq;

namespace ClientWPF.ViewModels.Topic
{
    /// <summary>
    /// The current circle's public topics this member has not joined.
    /// </summary>
    public class JoinATopicViewModel : DialogViewModel
    {
        public List<TopicModel> Topics { get; }
        public TopicModel SelectedTopic { get; set; }

        public JoinATopicViewModel()
        {
            Title = "Join a Topic";
            Topics = BaseValues.CurrentHost.GetChannelsList().Where(t => !t.isJoined).Select(t => new TopicModel(t)).ToList();
        }

        DelegateCommand _joinCommand;
        public DelegateCommand JoinCommand => _joinCommand ?? (_joinCommand = new DelegateCommand(Join));

        void Join()
        {
            if (SelectedTopic == null)
            {
                BaseNotifications.PublishErrorShowMessage("Please choose a topic to join.");
                return;
            }
            // A failed join keeps the dialog open with the same list, so the member can try again.
            if (!BaseTopic.JoinTopic(SelectedTopic))
            {
                BaseNotifications.PublishErrorShowMessage("The topic could not be joined, please try again.");
                return;
            }
            BaseNotifications.PublishTopicJoinedOrLeaved(SelectedTopic);
            CloseDialog(ButtonResult.OK);
        }
    }
}
