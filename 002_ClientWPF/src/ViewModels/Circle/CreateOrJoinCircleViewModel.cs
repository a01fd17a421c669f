using Prism.Commands;
using Prism.Mvvm;
using Prism.Services.Dialogs;

namespace ClientWPF.ViewModels.Circle
{
    public class CreateOrJoinCircleViewModel : BindableBase
    {
        IDialogService _dialogService;

        public CreateOrJoinCircleViewModel(IDialogService dialogService)
        {
            _dialogService = dialogService;
        }

        DelegateCommand _createCircleCommand;
        public DelegateCommand CreateCircleCommand => _createCircleCommand ?? (_createCircleCommand = new DelegateCommand(() => BaseCircle.CircleOpenView(TypeCircle.create, _dialogService)));

        DelegateCommand _joinCircleCommand;
        public DelegateCommand JoinCircleCommand => _joinCircleCommand ?? (_joinCircleCommand = new DelegateCommand(() => BaseCircle.CircleOpenView(TypeCircle.join, _dialogService)));
    }
}
