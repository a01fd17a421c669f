namespace ClientWPF.ViewModels.Circle
{
    public class CircleSettingsViewModel : DialogViewModel
    {
        public CircleSettingsViewModel()
        {
            Title = "Circle Settings";
        }
    }
}
