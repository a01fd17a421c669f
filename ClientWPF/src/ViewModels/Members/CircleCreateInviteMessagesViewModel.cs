/*
 * Builds the invitation text from the "Invite" parameter when the dialog opens. CopyCommand copies
 * that text to the clipboard and closes the dialog.
 */
using ClientWPF.Base;
using ClientWPF.Models;
using Prism.Commands;
using Prism.Services.Dialogs;
using System.Windows;

namespace ClientWPF.ViewModels.Members
{
    /// <summary>
    /// The message to send to the invited person, copied to the clipboard.
    /// </summary>
    public class CircleCreateInviteMessagesViewModel : DialogViewModel
    {
        public string Message { get; set; }
        public DelegateCommand CopyCommand { get; }

        public CircleCreateInviteMessagesViewModel()
        {
            Title = "Invitation Message";
            CopyCommand = new DelegateCommand(() =>
            {
                // A null message copies an empty string.
                Clipboard.SetText(Message ?? "");
                CloseDialog(ButtonResult.OK);
            });
        }

        public override void OnDialogOpened(IDialogParameters parameters)
        {
            Message = MessageFor(parameters.GetValue<InviteModel>("Invite"));
            // Message is a plain auto-property that raises nothing itself, so the change is
            // announced by hand.
            RaisePropertyChanged(nameof(Message));
        }

        /// <summary>
        /// Shared with the result dialog, which encodes the same text in its QR code. The profile
        /// name and circle name are read each time it is called.
        /// </summary>
        public static string MessageFor(InviteModel invite) =>
            $"Hello {invite.Name}, {BaseValues.MyProfile.Name} invites you to the circle \"{BaseValues.CircleName}\".\n"
            + $"In Circle, choose Join a Circle and enter\nInvitation ID: {invite.InviteID}\nAuth code: {invite.AuthCode}\nThe invitation expires on {invite.ExpireDateStr}.";
    }
}
