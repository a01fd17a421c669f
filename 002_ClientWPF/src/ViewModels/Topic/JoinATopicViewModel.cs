namespace ClientWPF.ViewModels.Topic
{
    public class JoinATopicViewModel : DialogViewModel
    {
        public JoinATopicViewModel()
        {
            Title = "Join a Topic";
        }
    }
}
