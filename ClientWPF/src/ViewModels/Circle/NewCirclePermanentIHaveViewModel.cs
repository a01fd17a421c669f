/*
 * Creates a circle with a licence code, which comes from the dialog parameters or is typed by the
 * user. Creation goes through BaseCircle with the first configured customer code, or "PRV1" when
 * none is configured. A blank code stops creation with an error message.
 */
using ClientWPF.Base;
using PAClientShared;
using Prism.Commands;
using Prism.Services.Dialogs;
using System.Diagnostics;
using System.Linq;

namespace ClientWPF.ViewModels.Circle
{
    public class NewCirclePermanentIHaveViewModel : NewCircleViewModel
    {
        string _userCode;
        public string UserCode
        {
            get => _userCode;
            set => SetProperty(ref _userCode, value);
        }

        public NewCirclePermanentIHaveViewModel()
        {
            Title = "New Circle with a Licence";
        }

        /// <summary>
        /// BaseDeepLink.CallCreateCircle passes the licence code of the link as "userCode".
        /// </summary>
        public override void OnDialogOpened(IDialogParameters parameters)
        {
            UserCode = parameters.GetValue<string>("userCode");
        }

        /// <summary>
        /// The licence code is the token offered with the customer code; the service checks it.
        /// </summary>
        protected override PrivAppHost CreateCircle()
        {
            // Whitespace alone counts as empty. Returning null makes the base Create return early,
            // so no circle is published and the dialog stays open.
            if (string.IsNullOrWhiteSpace(UserCode))
            {
                BaseNotifications.PublishErrorShowMessage("Please enter your licence code.");
                return null;
            }
            // The code is trimmed before it is sent: " ABC " goes as "ABC".
            return BaseCircle.CreateCircle(Name, Description, PrivAppConfig.Settings.CodesAndTokens.FirstOrDefault()?.String1 ?? "PRV1", UserCode.Trim());
        }

        DelegateCommand _helpCommand;
        /// <summary>
        /// Built on first use and reused afterwards; passes
        /// BaseConstants.WebSiteCreateCricleLicense to Process.Start.
        /// </summary>
        public DelegateCommand HelpCommand => _helpCommand ?? (_helpCommand = new DelegateCommand(() => Process.Start(BaseConstants.WebSiteCreateCricleLicense)));
    }
}
