namespace ClientWPF.ViewModels.Topic
{
    public class ManageTopicsViewModel : DialogViewModel
    {
        public ManageTopicsViewModel()
        {
            Title = "Manage Topics";
        }
    }
}
