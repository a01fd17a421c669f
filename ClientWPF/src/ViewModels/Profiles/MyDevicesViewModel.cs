/*
 * Shows this member's devices and starts adding a new one. AddDeviceCommand asks BaseCircle to add
 * a device for the current host and profile. The resulting invite arrives later through
 * CircleGotInviteBackEvent, and InviteBack opens the CircleInviteResult dialog with it. The
 * subscription made in the constructor is removed when the dialog closes.
 */
using ClientWPF.Base;
using ClientWPF.Models;
using Prism.Commands;
using Prism.Events;
using Prism.Services.Dialogs;
using System;
using System.Collections.Generic;
using System.Windows;

namespace ClientWPF.ViewModels.Profiles
{
    /// <summary>
    /// This member's devices in the current circle; a new device gets an invite of its own, shown
    /// in CircleInviteResult, to join with.
    /// </summary>
    public class MyDevicesViewModel : DialogViewModel
    {
        readonly IEventAggregator _events;
        readonly IDialogService _dialogService;

        /// <summary>
        /// Read once, when the view model is built.
        /// </summary>
        public List<DeviceModel> Devices { get; } = BaseValues.DeviceDataStore.Devices;
        public DelegateCommand AddDeviceCommand { get; }

        public MyDevicesViewModel(IEventAggregator events, IDialogService dialogService)
        {
            _events = events;
            _dialogService = dialogService;
            Title = "My Devices";
            AddDeviceCommand = new DelegateCommand(() => BaseCircle.AddNewDeviceToCircle(BaseValues.CurrentHost, BaseValues.MyProfile));
            // Stays subscribed until OnDialogClosed, so every invite that comes back while this
            // dialog is open shows its own result dialog.
            events.GetEvent<CircleGotInviteBackEvent>().Subscribe(InviteBack);
        }

        public override void OnDialogClosed()
        {
            _events.GetEvent<CircleGotInviteBackEvent>().Unsubscribe(InviteBack);
        }

        void InviteBack(InviteModel invite)
        {
            // Queued on the UI dispatcher with BeginInvoke, so the dialog is shown from the UI
            // thread even when the event is published elsewhere.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                _dialogService.ShowDialog(BaseNavigation.Dialogs.CircleInviteResult, new DialogParameters { { "Invite", invite } }, null)));
        }
    }
}
