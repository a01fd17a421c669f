/*
 * Shows the current circle's name and description and opens the Dashboard dialog to edit them,
 * refreshing both once that dialog closes.
 */
using ClientWPF.Base;
using Prism.Commands;
using Prism.Services.Dialogs;

namespace ClientWPF.ViewModels.Circle
{
    /// <summary>
    /// The current circle's name and description, edited in the Dashboard dialog.
    /// </summary>
    public class CircleSettingsViewModel : DialogViewModel
    {
        readonly IDialogService _dialogService;

        public string Name => BaseValues.CircleName;
        /// <summary>
        /// Needs a current host; it is read on every binding refresh.
        /// </summary>
        public string Description => BaseValues.CurrentHost.Settings.Description;

        public CircleSettingsViewModel(IDialogService dialogService)
        {
            _dialogService = dialogService;
            Title = "Circle Settings";
        }

        DelegateCommand _editCommand;
        public DelegateCommand EditCommand => _editCommand ?? (_editCommand = new DelegateCommand(() =>
            _dialogService.ShowDialog(BaseNavigation.Regions.DashboardView, null, r => RaisePropertyChanged(string.Empty))));
    }
}
