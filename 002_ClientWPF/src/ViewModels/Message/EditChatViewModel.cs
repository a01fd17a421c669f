namespace ClientWPF.ViewModels.Message
{
    public class EditChatViewModel : DialogViewModel
    {
        public string ChatRoomName { get; set; }

        public EditChatViewModel()
        {
            Title = "Edit Chat";
        }
    }
}
