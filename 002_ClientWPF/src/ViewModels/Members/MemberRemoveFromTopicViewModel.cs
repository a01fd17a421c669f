namespace ClientWPF.ViewModels.Members
{
    public class MemberRemoveFromTopicViewModel : DialogViewModel
    {
        public MemberRemoveFromTopicViewModel()
        {
            Title = "Remove from Topic";
        }
    }
}
