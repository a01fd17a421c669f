/*
 * Sends an invitation built from the typed name, email and phone to the current host. The answer
 * arrives later as CircleGotInviteBackEvent rather than as a return value. InviteBack closes this
 * dialog and opens the result dialog with the invite. The subscription is dropped when the dialog
 * closes.
 */
using ClientWPF.Base;
using ClientWPF.Models;
using Prism.Commands;
using Prism.Events;
using Prism.Services.Dialogs;
using System;
using System.Windows;

namespace ClientWPF.ViewModels.Members
{
    /// <summary>
    /// Sends an invitation to the current circle; the invite that comes back is shown in
    /// CircleInviteResult.
    /// </summary>
    public class CircleInviteNewMemberViewModel : DialogViewModel
    {
        readonly IEventAggregator _events;
        readonly IDialogService _dialogService;

        public string Name { get; set; }
        public string Email { get; set; }
        public string Phone { get; set; }
        public DelegateCommand SendCommand { get; }

        public CircleInviteNewMemberViewModel(IEventAggregator events, IDialogService dialogService)
        {
            _events = events;
            _dialogService = dialogService;
            Title = "Invite a Member";
            // Name, Email and Phone are read at the moment of sending.
            SendCommand = new DelegateCommand(() => BaseCircle.SendInvite(BaseValues.CurrentHost, Name, Email, Phone));
            events.GetEvent<CircleGotInviteBackEvent>().Subscribe(InviteBack);
        }

        public override void OnDialogClosed()
        {
            // Unsubscribing here keeps a closed dialog from reacting to later invites.
            _events.GetEvent<CircleGotInviteBackEvent>().Unsubscribe(InviteBack);
        }

        void InviteBack(InviteModel invite)
        {
            // Closing and opening are queued on the UI dispatcher, whichever thread published the
            // event. This dialog closes before the result dialog opens.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                CloseDialog(ButtonResult.OK);
                _dialogService.ShowDialog(BaseNavigation.Dialogs.CircleInviteResult, new DialogParameters { { "Invite", invite } }, null);
            }));
        }
    }
}
