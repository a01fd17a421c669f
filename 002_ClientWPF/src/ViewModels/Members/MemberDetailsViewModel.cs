namespace ClientWPF.ViewModels.Members
{
    public class MemberDetailsViewModel : DialogViewModel
    {
        public MemberDetailsViewModel()
        {
            Title = "Member";
        }
    }
}
