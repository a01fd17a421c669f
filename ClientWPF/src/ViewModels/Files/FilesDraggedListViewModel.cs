/*
 * Holds the dropped files and the target topic taken from the dialog parameters. EditCommand opens
 * the per-file edit dialog on one entry, which changes that object in place. AddCommand closes
 * with OK and hands back the list and topic ID under the keys the loading dialog reads.
 */
using ClientWPF.Base;
using ClientWPF.Models;
using Prism.Commands;
using Prism.Services.Dialogs;
using System.Collections.Generic;
using System.Linq;

namespace ClientWPF.ViewModels.Files
{
    /// <summary>
    /// The dropped files, each to be renamed and described before they are all added to the topic.
    /// </summary>
    public class FilesDraggedListViewModel : DialogViewModel
    {
        IDialogService _dialogService;
        /// <summary>
        /// Kept only to be handed back unchanged by AddCommand.
        /// </summary>
        string _topicID;

        List<FileDragged> _listOfFilesDragged;
        public List<FileDragged> ListOfFilesDragged
        {
            get => _listOfFilesDragged;
            set => SetProperty(ref _listOfFilesDragged, value);
        }

        /// <summary>
        /// A new command is built on every read. The edit dialog receives the very object from the
        /// list, not a copy.
        /// </summary>
        public DelegateCommand<FileDragged> EditCommand => new DelegateCommand<FileDragged>(file =>
            _dialogService.ShowDialog(BaseNavigation.Dialogs.FileDraggedEdit, new DialogParameters { { "FileDragged", file } }, r =>
            {
                // The objects already hold the edits. Replacing the list with a copy is a new
                // reference, so SetProperty raises PropertyChanged and the bindings redraw names
                // and descriptions.
                if (r.Result == ButtonResult.OK) ListOfFilesDragged = ListOfFilesDragged.ToList();
            }));

        public DelegateCommand AddCommand => new DelegateCommand(() =>
            CloseDialog(ButtonResult.OK, new DialogParameters { { "ListOfFilesDragged", ListOfFilesDragged }, { "TopicID", _topicID } }));

        public FilesDraggedListViewModel(IDialogService dialogService)
        {
            Title = "Add Files";
            _dialogService = dialogService;
        }

        public override void OnDialogOpened(IDialogParameters parameters)
        {
            ListOfFilesDragged = parameters.GetValue<List<FileDragged>>("ListOfFilesDragged");
            _topicID = parameters.GetValue<string>("TopicID");
        }
    }
}
