namespace ClientWPF.ViewModels.Files
{
    public class FileLoadingViewModel : DialogViewModel
    {
        double _progress;
        public double Progress
        {
            get => _progress;
            set => SetProperty(ref _progress, value);
        }

        public FileLoadingViewModel()
        {
            Title = "Loading";
        }
    }
}
