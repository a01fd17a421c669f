using PAClientShared;
using Prism.Mvvm;
using Prism.Regions;
using System.Collections.Generic;

namespace ClientWPF.ViewModels.Circle
{
    public class MainCirclesViewModel : BindableBase, INavigationAware
    {
        List<PrivAppHost> _listCircle;
        public List<PrivAppHost> ListCircle
        {
            get => _listCircle;
            set => SetProperty(ref _listCircle, value);
        }

        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            // Only the first navigation of the app carries the circle list.
            if (navigationContext.Parameters.ContainsKey("ListCircle"))
            {
                ListCircle = navigationContext.Parameters.GetValue<List<PrivAppHost>>("ListCircle");
            }
        }

        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            return true;
        }

        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
        }
    }
}
