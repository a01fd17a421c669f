/*
 * Runs the join-circle dialog. Join checks both codes, records the circles already known, and
 * starts the join through BaseCircle. Progress text and errors come back as events. The dialog
 * closes when the sync finishes or when a circle not in the snapshot is selected.
 */
using ClientWPF.Base;
using Prism.Commands;
using Prism.Events;
using Prism.Services.Dialogs;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace ClientWPF.ViewModels.Circle
{
    public class JoinCircleViewModel : DialogViewModel
    {
        public string InvitationId { get; set; }
        public string AuthCode { get; set; }
        string _status;
        public string Status
        {
            get => _status;
            set => SetProperty(ref _status, value);
        }

        string _closeText = "Cancel";
        public string CloseText
        {
            get => _closeText;
            set => SetProperty(ref _closeText, value);
        }

        /// <summary>
        /// The circles there were when the join started; the joined circle is the one not among them.
        /// </summary>
        List<string> _known;

        public JoinCircleViewModel(IEventAggregator eventAggregator)
        {
            Title = "Join a Circle";
            // Shows each progress message as the status text.
            eventAggregator.GetEvent<CirclesJoiningEvent>().Subscribe(m => Status = m.Text);
            // After an error the button reads Close, since nothing is pending any more.
            eventAggregator.GetEvent<CircleJoinFoundErrorEvent>().Subscribe(b => CloseText = "Close");
            eventAggregator.GetEvent<SyncJoinCircleCompleteEvent>().Subscribe(hosts => Joined());
            // _known is null until Join runs, so no selection before a join closes the dialog;
            // afterwards a selected ID outside the snapshot, say C when A and B were known, counts
            // as the joined circle.
            eventAggregator.GetEvent<CreatedOrJoinOrSelectedCircleEvent>().Subscribe(h => { if (_known != null && !_known.Contains(h.AppID)) Joined(); });
        }

        DelegateCommand _joinCommand;
        public DelegateCommand JoinCommand => _joinCommand ?? (_joinCommand = new DelegateCommand(Join));

        void Join()
        {
            // Blank or whitespace-only codes stop here, before any snapshot or join attempt.
            if (string.IsNullOrWhiteSpace(InvitationId) || string.IsNullOrWhiteSpace(AuthCode))
            {
                BaseNotifications.PublishErrorShowMessage("Please enter the invitation ID and the authorization code.");
                return;
            }
            // The snapshot must be taken before the join starts, or the new circle could already
            // be in it.
            _known = BaseDashboard.ListHosts().Select(h => h.AppID).ToList();
            // Surrounding spaces are removed from both codes before they are sent.
            BaseCircle.AttemptJoinCircle(InvitationId.Trim(), AuthCode.Trim());
        }

        /// <summary>
        /// The join ends when its circle is selected, which BaseCircle announces from a pool thread.
        /// </summary>
        void Joined()
        {
            // Dispatched to the UI thread because the closing events can arrive on another thread.
            Application.Current.Dispatcher.Invoke(() => CloseDialog(ButtonResult.OK));
        }
    }
}
