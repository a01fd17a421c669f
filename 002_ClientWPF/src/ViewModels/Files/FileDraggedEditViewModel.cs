using ClientWPF.Models;

namespace ClientWPF.ViewModels.Files
{
    public class FileDraggedEditViewModel : DialogViewModel
    {
        public string FileName { get; set; }
        public string Description { get; set; }

        public FileDraggedEditViewModel()
        {
            Title = "Edit File";
        }
    }
}
