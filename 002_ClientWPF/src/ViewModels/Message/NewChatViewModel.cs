namespace ClientWPF.ViewModels.Message
{
    public class NewChatViewModel : DialogViewModel
    {
        public NewChatViewModel()
        {
            Title = "New Chat";
        }

        /// <summary>
        /// Called by the view on every key with the text typed so far.
        /// </summary>
        public void FilterMember(string text)
        {
        }
    }
}
