namespace ClientWPF.ViewModels.Members
{
    public class CircleInviteNewMemberViewModel : DialogViewModel
    {
        public string Name { get; set; }
        public string Email { get; set; }
        public string Phone { get; set; }

        public CircleInviteNewMemberViewModel()
        {
            Title = "Invite a Member";
        }
    }
}
