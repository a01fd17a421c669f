namespace ClientWPF.ViewModels.Thread
{
    public class NewThreadViewModel : DialogViewModel
    {
        public string ThreadTitle { get; set; }
        public string Message { get; set; }

        public NewThreadViewModel()
        {
            Title = "New Thread";
        }
    }
}
