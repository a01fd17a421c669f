/*
 * Lists the revisions of the file passed as "File" and opens any of them. OnDialogOpened fetches
 * the revision details by the file's FMapID and converts them into FileRevision items. OpenCommand
 * passes the chosen revision's FileRecord to BaseFile.OpenFile.
 */
using ClientWPF.Base;
using ClientWPF.Models;
using Prism.Commands;
using Prism.Services.Dialogs;
using System.Collections.Generic;

namespace ClientWPF.ViewModels.Files
{
    public class FileListRevisionViewModel : DialogViewModel
    {
        List<FileRevision> _revisions;
        public List<FileRevision> Revisions
        {
            get => _revisions;
            set => SetProperty(ref _revisions, value);
        }

        readonly IDialogService _dialogService;

        /// <summary>
        /// A new command is built on every read of the property. It acts on the revision given as
        /// its parameter.
        /// </summary>
        public DelegateCommand<FileRevision> OpenCommand => new DelegateCommand<FileRevision>(r => BaseFile.OpenFile(r.FileRecord, _dialogService));

        public FileListRevisionViewModel(IDialogService dialogService)
        {
            _dialogService = dialogService;
            Title = "Revisions";
        }

        public override void OnDialogOpened(IDialogParameters parameters)
        {
            var file = parameters.GetValue<File>("File");
            Revisions = FilesModel.GetRevisionFromRevisionItemForJS(BaseFile.GetRevisionDetails(file.FMapID));
        }
    }
}
