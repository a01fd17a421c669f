namespace ClientWPF.ViewModels.Settings
{
    public class NotificationSettingsViewModel : DialogViewModel
    {
        public NotificationSettingsViewModel()
        {
            Title = "Notification Settings";
        }
    }
}
