using ClientWPF.Models;
using Prism.Mvvm;
using System.Collections.ObjectModel;

namespace ClientWPF.ViewModels.Dashboard
{
    public class CirclesDashboardViewModel : BindableBase
    {
        ObservableCollection<CircleModel> _circles;
        public ObservableCollection<CircleModel> Circles
        {
            get => _circles;
            set => SetProperty(ref _circles, value);
        }
    }
}
