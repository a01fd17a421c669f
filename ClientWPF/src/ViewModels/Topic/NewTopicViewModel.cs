using ClientWPF.Base;
using ClientWPF.Models;
using Prism.Commands;
using Prism.Services.Dialogs;

namespace ClientWPF.ViewModels.Topic
{
    public class NewTopicViewModel : DialogViewModel
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public bool IsPublic { get; set; } = true;

        public NewTopicViewModel()
        {
            Title = "New Topic";
        }

        DelegateCommand _createCommand;
        public DelegateCommand CreateCommand => _createCommand ?? (_createCommand = new DelegateCommand(Create));

        /// <summary>
        /// BaseTopic refuses an empty name with a message; the new topic goes back to the topic list
        /// as "TopicAdded".
        /// </summary>
        void Create()
        {
            TopicModel topic = new BaseTopic().AddTopic(Name, Description ?? "", IsPublic);
            if (topic == null)
                return;
            BaseNotifications.PublishTopicNewTopicCreated(topic);
            CloseDialog(ButtonResult.OK, new DialogParameters { { "TopicAdded", topic } });
        }
    }
}
