namespace ClientWPF.ViewModels.Members
{
    public class CircleInviteResultViewModel : DialogViewModel
    {
        public CircleInviteResultViewModel()
        {
            Title = "Invitation";
        }
    }
}
