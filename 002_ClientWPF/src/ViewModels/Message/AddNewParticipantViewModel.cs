namespace ClientWPF.ViewModels.Message
{
    public class AddNewParticipantViewModel : DialogViewModel
    {
        public AddNewParticipantViewModel()
        {
            Title = "Add Participant";
        }
    }
}
