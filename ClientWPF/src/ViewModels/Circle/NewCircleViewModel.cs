using ClientWPF.Base;
using PAClientShared;
using Prism.Commands;
using Prism.Services.Dialogs;

namespace ClientWPF.ViewModels.Circle
{
    public class NewCircleViewModel : DialogViewModel
    {
        public string Name { get; set; }
        public string Description { get; set; }

        public NewCircleViewModel()
        {
            Title = "New Circle";
        }

        DelegateCommand _createCommand;
        public DelegateCommand CreateCommand => _createCommand ?? (_createCommand = new DelegateCommand(Create));

        /// <summary>
        /// When no circle is made, BaseCircle has shown why (an empty name, the service's answer) and
        /// the dialog stays open; a new circle is shown as the selected one.
        /// </summary>
        void Create()
        {
            PrivAppHost host = CreateCircle();
            if (host == null)
                return;
            BaseNotifications.PublishCreatedOrJoinOrSelectedCircle(host);
            CloseDialog(ButtonResult.OK);
        }

        protected virtual PrivAppHost CreateCircle() => BaseCircle.CreateCircle(Name, Description);
    }
}
