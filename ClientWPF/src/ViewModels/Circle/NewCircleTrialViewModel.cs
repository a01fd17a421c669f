using ClientWPF.Base;
using Prism.Commands;
using System.Diagnostics;

namespace ClientWPF.ViewModels.Circle
{
    /// <summary>
    /// A circle on the program's default customer code, with the way to buy a licence.
    /// </summary>
    public class NewCircleTrialViewModel : NewCircleViewModel
    {
        public NewCircleTrialViewModel()
        {
            Title = "New Trial Circle";
        }

        DelegateCommand _purchaseCommand;
        public DelegateCommand PurchaseCommand => _purchaseCommand ?? (_purchaseCommand = new DelegateCommand(() => Process.Start(BaseConstants.WebSitePurchaseLicense)));
    }
}
