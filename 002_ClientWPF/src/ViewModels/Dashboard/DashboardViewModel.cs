namespace ClientWPF.ViewModels.Dashboard
{
    public class DashboardViewModel : DialogViewModel
    {
        public string Name { get; set; }
        public string Description { get; set; }

        public DashboardViewModel()
        {
            Title = "Dashboard";
        }
    }
}
