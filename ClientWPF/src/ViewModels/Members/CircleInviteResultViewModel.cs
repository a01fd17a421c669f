/*
 * Takes the invite from the "Invite" parameter, builds a QR code of its message, and offers the
 * message dialog for that same invite.
 */
using ClientWPF.Base;
using ClientWPF.Models;
using Prism.Commands;
using Prism.Services.Dialogs;
using QRCoder;

namespace ClientWPF.ViewModels.Members
{
    /// <summary>
    /// The invite that came back: its ID, auth code and expiry, and a QR code of its message.
    /// </summary>
    public class CircleInviteResultViewModel : DialogViewModel
    {
        public InviteModel Invite { get; private set; }
        public byte[] QrCode { get; private set; }
        public DelegateCommand MessageCommand { get; }

        public CircleInviteResultViewModel(IDialogService dialogService)
        {
            Title = "Invitation";
            MessageCommand = new DelegateCommand(() => dialogService.ShowDialog(BaseNavigation.Dialogs.CircleCreateInviteMessages, new DialogParameters { { "Invite", Invite } }, null));
        }

        public override void OnDialogOpened(IDialogParameters parameters)
        {
            Invite = parameters.GetValue<InviteModel>("Invite");
            // Encodes the full invitation message from MessageFor at error-correction level Q, as
            // PNG bytes with 4 pixels per module.
            QrCode = new PngByteQRCode(new QRCodeGenerator().CreateQrCode(CircleCreateInviteMessagesViewModel.MessageFor(Invite), QRCodeGenerator.ECCLevel.Q)).GetGraphic(4);
            // An empty name tells bindings that every property changed. This covers Invite and
            // QrCode, whose private setters raise nothing.
            RaisePropertyChanged(string.Empty);
        }
    }
}
