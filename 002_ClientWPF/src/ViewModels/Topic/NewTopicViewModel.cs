namespace ClientWPF.ViewModels.Topic
{
    public class NewTopicViewModel : DialogViewModel
    {
        public NewTopicViewModel()
        {
            Title = "New Topic";
        }
    }
}
