/*
 * Shows one file's properties. OnDialogOpened takes the "File" parameter and fetches that file's
 * metadata from the current host by FMapID, and both are bound.
 */
using ClientWPF.Base;
using ClientWPF.Models;
using PAClientShared;
using Prism.Services.Dialogs;

namespace ClientWPF.ViewModels.Files
{
    public class FilePropertiesViewModel : DialogViewModel
    {
        File _file;
        public File File
        {
            get => _file;
            set => SetProperty(ref _file, value);
        }

        FileMetadata _metadata;
        public FileMetadata Metadata
        {
            get => _metadata;
            set => SetProperty(ref _metadata, value);
        }

        public FilePropertiesViewModel()
        {
            Title = "Properties";
        }

        public override void OnDialogOpened(IDialogParameters parameters)
        {
            File = parameters.GetValue<File>("File");
            // Requires a current host. The metadata is fetched once per opening and is not
            // refreshed while the dialog is open.
            Metadata = BaseValues.CurrentHost.GetFileMetadata(File.FMapID);
        }
    }
}
