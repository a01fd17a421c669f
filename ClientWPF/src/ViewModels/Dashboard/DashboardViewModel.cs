/*
 * Edits the current circle's name, description and image in a dialog. Opening it makes the current
 * circle the dashboard's selected host and loads its values. Choosing an image reads the file into
 * base64 and marks it chosen. Save checks the name, writes the changes, asks for the circle lists
 * to reload and closes.
 */
using ClientWPF.Base;
using Prism.Commands;
using Prism.Services.Dialogs;
using System;
using System.IO;

namespace ClientWPF.ViewModels.Dashboard
{
    /// <summary>
    /// The current circle's name, description and image, saved for every member.
    /// </summary>
    public class DashboardViewModel : DialogViewModel
    {
        /// <summary>
        /// The image is kept as base64 text, as loaded from the circle or read from a file.
        /// </summary>
        string _imageB64;
        /// <summary>
        /// Set only by picking a file, so an unchanged image is never sent back on save.
        /// </summary>
        bool _imageChosen;

        public string Name { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Decodes the text again on every get; null when the circle has no image.
        /// </summary>
        public byte[] Image => _imageB64 == null ? null : Convert.FromBase64String(_imageB64);

        public DashboardViewModel()
        {
            Title = "Dashboard";
        }

        public override void OnDialogOpened(IDialogParameters parameters)
        {
            // Makes the current circle the one the dashboard saves to.
            BaseDashboard.SelectedHost = BaseValues.CurrentHost;
            Name = BaseDashboard.SelectedHost.Settings.DisplayName;
            Description = BaseDashboard.SelectedHost.Settings.Description;
            _imageB64 = BaseCircle.GetImageCircle(BaseDashboard.SelectedHost);
            // Refreshes every binding after the fields are loaded.
            RaisePropertyChanged(string.Empty);
        }

        DelegateCommand _chooseImageCommand;
        public DelegateCommand ChooseImageCommand => _chooseImageCommand ?? (_chooseImageCommand = new DelegateCommand(() =>
        {
            var dialog = new Microsoft.Win32.OpenFileDialog { Filter = "Images|*.png;*.jpg;*.jpeg;*.gif;*.bmp" };
            // A cancelled file dialog keeps the current image.
            if (dialog.ShowDialog() != true)
                return;
            _imageB64 = Convert.ToBase64String(File.ReadAllBytes(dialog.FileName));
            _imageChosen = true;
            RaisePropertyChanged(nameof(Image));
        }));

        DelegateCommand _saveCommand;
        public DelegateCommand SaveCommand => _saveCommand ?? (_saveCommand = new DelegateCommand(Save));

        /// <summary>
        /// The image goes only when one was chosen; the circle lists show the change.
        /// </summary>
        void Save()
        {
            if (string.IsNullOrWhiteSpace(Name))
            {
                BaseNotifications.PublishErrorShowMessage("Please enter a name for the circle.");
                return;
            }
            // Surrounding spaces are removed from the name only; null for the image leaves it
            // unchanged.
            BaseDashboard.SaveChangesToCurrentHost(Name.Trim(), Description, _imageChosen ? _imageB64 : null);
            BaseNotifications.PublishCirclesReload(BaseValues.ListHosts);
            CloseDialog(ButtonResult.OK);
        }
    }
}
