using Prism.Services.Dialogs;

namespace ClientWPF.ViewModels.Circle
{
    public class NewCirclePermanentIHaveViewModel : DialogViewModel
    {
        public string Name { get; set; }
        public string Description { get; set; }
        string _userCode;
        public string UserCode
        {
            get => _userCode;
            set => SetProperty(ref _userCode, value);
        }

        public NewCirclePermanentIHaveViewModel()
        {
            Title = "New Circle";
        }

        /// <summary>
        /// BaseDeepLink.CallCreateCircle passes the licence code of the link as "userCode".
        /// </summary>
        public override void OnDialogOpened(IDialogParameters parameters)
        {
            UserCode = parameters.GetValue<string>("userCode");
        }
    }
}
