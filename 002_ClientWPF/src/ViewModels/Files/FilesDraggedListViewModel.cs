using ClientWPF.Models;
using System.Collections.Generic;

namespace ClientWPF.ViewModels.Files
{
    public class FilesDraggedListViewModel : DialogViewModel
    {
        List<FileDragged> _listOfFilesDragged;
        public List<FileDragged> ListOfFilesDragged
        {
            get => _listOfFilesDragged;
            set => SetProperty(ref _listOfFilesDragged, value);
        }

        public FilesDraggedListViewModel()
        {
            Title = "Add Files";
        }
    }
}
