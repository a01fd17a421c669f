/*
 * Edits this user's profile through a Profile built from BaseValues.MyProfile. Name, e-mail and
 * phone are copied into bindable properties at construction. The picture lives only in the
 * profile's ThumbnailString as Base64. It is replaced either by a 200 by 200 thumbnail of a chosen
 * file or by an identicon generated from the current name. Save requires a name, writes the fields
 * onto the profile, saves it through BaseProfile and publishes the profile change.
 */
using ClientWPF.Base;
using ClientWPF.Models;
using Microsoft.Win32;
using Prism.Commands;
using Prism.Services.Dialogs;
using System;
using System.Drawing;

namespace ClientWPF.ViewModels.Profiles
{
    /// <summary>
    /// This user's profile in the current circle: name, e-mail, phone and picture or identicon,
    /// saved through BaseProfile.SaveProfile.
    /// </summary>
    public class ProfilesViewModel : DialogViewModel
    {
        readonly Profile _profile = new Profile(BaseValues.MyProfile);

        public string Name { get; set; }
        public string Email { get; set; }
        public string Phone { get; set; }
        /// <summary>
        /// Decoded again on every read. A null thumbnail gives an empty array.
        /// </summary>
        public byte[] Picture => Convert.FromBase64String(_profile.ThumbnailString ?? "");
        public DelegateCommand PictureCommand { get; }
        public DelegateCommand IdenticonCommand { get; }
        public DelegateCommand DevicesCommand { get; }
        public DelegateCommand SaveCommand { get; }

        public ProfilesViewModel(IDialogService dialogService)
        {
            Title = "Profile";
            Name = _profile.Name;
            Email = _profile.Email;
            Phone = _profile.Phone;
            PictureCommand = new DelegateCommand(ChoosePicture);
            // Uses the name as it is currently typed, not the saved one. A null name becomes an
            // empty string.
            IdenticonCommand = new DelegateCommand(() => SetPicture(BaseProfile.GetBase64GenerateIdentIcon(Name ?? "")));
            DevicesCommand = new DelegateCommand(() => dialogService.ShowDialog(BaseNavigation.Dialogs.MyDevices, null, null));
            SaveCommand = new DelegateCommand(Save);
        }

        void ChoosePicture()
        {
            var dialog = new OpenFileDialog { Filter = "Pictures|*.png;*.jpg;*.jpeg;*.bmp;*.gif" };
            if (dialog.ShowDialog() == true)
            {
                // The Bitmap constructor scales the image to exactly 200 by 200, so a picture that
                // is not square gets stretched. Both images are disposed once the Base64 string
                // has been made.
                using (var image = Image.FromFile(dialog.FileName))
                using (var thumbnail = new Bitmap(image, 200, 200))
                    SetPicture(BaseUtils.ImageToBase64(thumbnail));
            }
        }

        void SetPicture(string base64)
        {
            // A null result keeps the previous picture.
            _profile.ThumbnailString = base64 ?? _profile.ThumbnailString;
            // Picture has no setter, so its change has to be raised by hand.
            RaisePropertyChanged(nameof(Picture));
        }

        void Save()
        {
            if (string.IsNullOrWhiteSpace(Name))
            {
                BaseNotifications.PublishErrorShowMessage("Please enter your name.");
                return;
            }
            _profile.Name = Name.Trim();
            // A blank e-mail or phone is stored as an empty string, not null.
            _profile.Email = Email ?? "";
            _profile.Phone = Phone ?? "";
            BaseProfile.SaveProfile(_profile);
            BaseNotifications.PublishProfileChange(BaseValues.MyProfile);
            CloseDialog(ButtonResult.OK);
        }
    }
}
