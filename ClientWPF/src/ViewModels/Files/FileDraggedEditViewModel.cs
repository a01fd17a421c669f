/*
 * Edits the name and description of one dropped file in place. OnDialogOpened copies the fields of
 * the FileDragged passed under "FileDragged" into the bound properties. SaveCommand writes them
 * back to that same object and then closes with OK.
 */
using ClientWPF.Base;
using ClientWPF.Models;
using Prism.Commands;
using Prism.Services.Dialogs;

namespace ClientWPF.ViewModels.Files
{
    public class FileDraggedEditViewModel : DialogViewModel
    {
        /// <summary>
        /// Held from OnDialogOpened so that SaveCommand changes the caller's own object. The list
        /// dialog relies on this and reads no returned parameters.
        /// </summary>
        FileDragged _file;

        string _fileName;
        public string FileName
        {
            get => _fileName;
            set => SetProperty(ref _fileName, value);
        }

        string _description;
        public string Description
        {
            get => _description;
            set => SetProperty(ref _description, value);
        }

        /// <summary>
        /// A blank name is refused and changes nothing.
        /// </summary>
        public DelegateCommand SaveCommand => new DelegateCommand(() =>
        {
            if (string.IsNullOrWhiteSpace(FileName))
            {
                BaseNotifications.PublishErrorShowMessage("A file needs a name.");
                return;
            }
            // The name is trimmed on save, so " a.txt " becomes "a.txt". The description is stored
            // exactly as typed.
            _file.NameEditabled = FileName.Trim();
            _file.Description = Description;
            CloseDialog(ButtonResult.OK);
        });

        public FileDraggedEditViewModel()
        {
            Title = "Edit File";
        }

        public override void OnDialogOpened(IDialogParameters parameters)
        {
            _file = parameters.GetValue<FileDragged>("FileDragged");
            FileName = _file.NameEditabled;
            Description = _file.Description;
        }
    }
}
