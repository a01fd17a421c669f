using ClientWPF.Models;
using Prism.Mvvm;
using System.Collections.Generic;

namespace ClientWPF.ViewModels.Files
{
    public class FileListManagerViewModel : BindableBase
    {
        bool _isDraggingAndDropping;
        public bool IsDraggingAndDropping
        {
            get => _isDraggingAndDropping;
            set => SetProperty(ref _isDraggingAndDropping, value);
        }
        public List<FileDragged> ListOfFilesDragged { get; set; }
    }
}
