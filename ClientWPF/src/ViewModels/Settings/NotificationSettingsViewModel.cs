/*
 * Edits the computer and mobile notification settings held in BaseValues.SettingsDataStore, and
 * the advanced-mode flag in BaseStates. Opening reloads the store and takes its two settings
 * objects and the current flag. Saving writes them back and saves the store. It publishes an
 * interface update only when the flag changed.
 */
using ClientWPF.Base;
using ClientWPF.Models;
using Prism.Commands;
using Prism.Services.Dialogs;
using System;

namespace ClientWPF.ViewModels.Settings
{
    /// <summary>
    /// The computer and mobile notification settings of the current circle, and the basic or
    /// advanced interface.
    /// </summary>
    public class NotificationSettingsViewModel : DialogViewModel
    {
        public NotificationSettingsViewModel()
        {
            Title = "Notification Settings";
        }

        /// <summary>
        /// Every value of eNums.TypeNotification, for the view to offer as choices.
        /// </summary>
        public Array TypesNotification { get; } = Enum.GetValues(typeof(eNums.TypeNotification));

        public NotificationSettings Computer { get; private set; }
        public NotificationSettings Mobile { get; private set; }
        public bool IsAdvancedMode { get; set; }

        DelegateCommand _saveCommand;
        public DelegateCommand SaveCommand => _saveCommand ?? (_saveCommand = new DelegateCommand(Save));

        public override void OnDialogOpened(IDialogParameters parameters)
        {
            BaseValues.SettingsDataStore.LoadDataStore();
            Computer = BaseValues.SettingsDataStore.SettingsModel.ComputerNotificationSettings;
            Mobile = BaseValues.SettingsDataStore.SettingsModel.MobileNotificationSettings;
            IsAdvancedMode = BaseStates.Instance.IsAdvancedModeEnabled;
            // An empty property name tells bindings that every property may have changed, since
            // the setters here raise no notification themselves.
            RaisePropertyChanged(string.Empty);
        }

        void Save()
        {
            // The store may have been read again since (each pop-up reads it), so the edited settings go back in.
            BaseValues.SettingsDataStore.SettingsModel.ComputerNotificationSettings = Computer;
            BaseValues.SettingsDataStore.SettingsModel.MobileNotificationSettings = Mobile;
            BaseValues.SettingsDataStore.SaveDataStore();
            // Comparing first means the update event is not published when the mode was left
            // unchanged.
            if (IsAdvancedMode != BaseStates.Instance.IsAdvancedModeEnabled)
            {
                BaseStates.Instance.IsAdvancedModeEnabled = IsAdvancedMode;
                BaseNotifications.PublishBasicAdvancedInterfaceUpdated();
            }
            CloseDialog(ButtonResult.OK);
        }
    }
}
