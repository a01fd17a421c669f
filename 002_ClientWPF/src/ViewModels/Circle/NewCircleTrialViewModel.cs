namespace ClientWPF.ViewModels.Circle
{
    public class NewCircleTrialViewModel : DialogViewModel
    {
        public string Name { get; set; }
        public string Description { get; set; }

        public NewCircleTrialViewModel()
        {
            Title = "New Trial Circle";
        }
    }
}
