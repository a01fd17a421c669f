namespace ClientWPF.ViewModels.Circle
{
    public class JoinCircleViewModel : DialogViewModel
    {
        public string InvitationId { get; set; }
        public string AuthCode { get; set; }
        string _status;
        public string Status
        {
            get => _status;
            set => SetProperty(ref _status, value);
        }

        public JoinCircleViewModel()
        {
            Title = "Join a Circle";
        }
    }
}
