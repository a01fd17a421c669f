/*
 * Dialog that edits a topic's name and description. OnDialogOpened copies the topic's values into
 * the bound properties. Save checks the name and sends the edit together with the topic's current
 * members. Only on success does it write the new values back to the topic model, tell listeners to
 * refresh topic names, and close with OK.
 */
using ClientWPF.Base;
using ClientWPF.Models;
using Prism.Commands;
using Prism.Services.Dialogs;

namespace ClientWPF.ViewModels.Topic
{
    /// <summary>
    /// Renames and describes the topic passed as "Topic", its members kept as they are.
    /// </summary>
    public class EditTopicViewModel : DialogViewModel
    {
        TopicModel _topic;

        public string Name { get; set; }
        public string Description { get; set; }

        public EditTopicViewModel()
        {
            Title = "Edit Topic";
        }

        public override void OnDialogOpened(IDialogParameters parameters)
        {
            _topic = parameters.GetValue<TopicModel>("Topic");
            Name = _topic.Topic.DisplayName;
            Description = _topic.Topic.Description;
            // An empty property name raises a change for every property, so the view picks up both
            // fields at once.
            RaisePropertyChanged(string.Empty);
        }

        DelegateCommand _saveCommand;
        public DelegateCommand SaveCommand => _saveCommand ?? (_saveCommand = new DelegateCommand(Save));

        /// <summary>
        /// BaseTopic shows why a save failed.
        /// </summary>
        void Save()
        {
            if (string.IsNullOrWhiteSpace(Name))
            {
                BaseNotifications.PublishErrorShowMessage("Please enter a name for the topic.");
                return;
            }
            string topicID = _topic.Topic.TopicID;
            // When the edit fails, the dialog stays open and the model keeps its old name and
            // description.
            if (!BaseTopic.EditPrivateTopic(Name, Description, CircleMember.LoadTopicMembersByTopicID(topicID), topicID))
                return;
            _topic.Topic.DisplayName = Name;
            _topic.Topic.Description = Description;
            BaseNotifications.PublishPopulateTopicNames();
            BaseNotifications.PublishUpdateTopicName();
            CloseDialog(ButtonResult.OK);
        }
    }
}
