namespace ClientWPF.ViewModels.Files
{
    public class FileListRevisionViewModel : DialogViewModel
    {
        public FileListRevisionViewModel()
        {
            Title = "Revisions";
        }
    }
}
