/*
 * Backs the onboarding choice between creating a circle, joining one, starting a trial or using a
 * licence code. Create and join go through BaseCircle.CircleOpenView; trial and licence open their
 * dialogs directly and ignore the result. Each command is built on first use and then reused.
 */
using ClientWPF.Base;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Services.Dialogs;

namespace ClientWPF.ViewModels.Circle
{
    /// <summary>
    /// The onboarding's choice: a new circle (plain, trial or with a licence code) or joining one.
    /// </summary>
    public class CreateOrJoinCircleViewModel : BindableBase
    {
        IDialogService _dialogService;

        public CreateOrJoinCircleViewModel(IDialogService dialogService)
        {
            _dialogService = dialogService;
        }

        DelegateCommand _createCircleCommand;
        /// <summary>
        /// Created once and cached, so bindings always get the same command instance.
        /// </summary>
        public DelegateCommand CreateCircleCommand => _createCircleCommand ?? (_createCircleCommand = new DelegateCommand(() => BaseCircle.CircleOpenView(TypeCircle.create, _dialogService)));

        DelegateCommand _joinCircleCommand;
        public DelegateCommand JoinCircleCommand => _joinCircleCommand ?? (_joinCircleCommand = new DelegateCommand(() => BaseCircle.CircleOpenView(TypeCircle.join, _dialogService)));

        DelegateCommand _trialCommand;
        /// <summary>
        /// The dialog's result is not used.
        /// </summary>
        public DelegateCommand TrialCommand => _trialCommand ?? (_trialCommand = new DelegateCommand(() => _dialogService.ShowDialog(BaseNavigation.Dialogs.NewCircleTrial, null, r => { })));

        DelegateCommand _licenceCommand;
        /// <summary>
        /// Hands the user's licence code to the dialog as "userCode".
        /// </summary>
        public DelegateCommand LicenceCommand => _licenceCommand ?? (_licenceCommand = new DelegateCommand(() =>
            _dialogService.ShowDialog(BaseNavigation.Dialogs.NewCirclePermanentIHave, new DialogParameters { { "userCode", BaseStates.Instance.UserLicenseCode } }, r => { })));
    }
}
