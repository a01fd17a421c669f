namespace ClientWPF.ViewModels.Profiles
{
    public class ProfilesViewModel : DialogViewModel
    {
        public string Name { get; set; }
        public string Email { get; set; }
        public string Phone { get; set; }

        public ProfilesViewModel()
        {
            Title = "Profile";
        }
    }
}
