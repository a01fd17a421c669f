namespace ClientWPF.ViewModels.Profiles
{
    public class MyDevicesViewModel : DialogViewModel
    {
        public MyDevicesViewModel()
        {
            Title = "My Devices";
        }
    }
}
