namespace ClientWPF.ViewModels.Files
{
    public class FilePropertiesViewModel : DialogViewModel
    {
        public FilePropertiesViewModel()
        {
            Title = "Properties";
        }
    }
}
