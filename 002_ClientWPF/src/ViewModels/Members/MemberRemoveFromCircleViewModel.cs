namespace ClientWPF.ViewModels.Members
{
    public class MemberRemoveFromCircleViewModel : DialogViewModel
    {
        public MemberRemoveFromCircleViewModel()
        {
            Title = "Remove from Circle";
        }
    }
}
