namespace ClientWPF.ViewModels.Circle
{
    public class NewCircleViewModel : DialogViewModel
    {
        public string Name { get; set; }
        public string Description { get; set; }

        public NewCircleViewModel()
        {
            Title = "New Circle";
        }
    }
}
