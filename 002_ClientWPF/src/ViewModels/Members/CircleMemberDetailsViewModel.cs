namespace ClientWPF.ViewModels.Members
{
    public class CircleMemberDetailsViewModel : DialogViewModel
    {
        public CircleMemberDetailsViewModel()
        {
            Title = "Member";
        }
    }
}
