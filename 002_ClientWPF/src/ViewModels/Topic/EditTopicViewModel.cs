namespace ClientWPF.ViewModels.Topic
{
    public class EditTopicViewModel : DialogViewModel
    {
        public string Name { get; set; }
        public string Description { get; set; }

        public EditTopicViewModel()
        {
            Title = "Edit Topic";
        }
    }
}
