namespace ClientWPF.ViewModels.Members
{
    public class CircleCreateInviteMessagesViewModel : DialogViewModel
    {
        public string Message { get; set; }

        public CircleCreateInviteMessagesViewModel()
        {
            Title = "Invitation Message";
        }
    }
}
