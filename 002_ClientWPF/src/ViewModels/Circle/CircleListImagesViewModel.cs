using ClientWPF.Base;
using ClientWPF.Models;
using Prism.Mvvm;
using System.Collections.ObjectModel;

namespace ClientWPF.ViewModels.Circle
{
    public class CircleListImagesViewModel : BindableBase
    {
        ObservableCollection<CircleModel> _circles;
        public ObservableCollection<CircleModel> Circles
        {
            get => _circles;
            set => SetProperty(ref _circles, value);
        }

        public CircleListImagesViewModel()
        {
            Circles = new ObservableCollection<CircleModel>(BaseCircle.GetCirclesFromAppHost(BaseValues.ListHosts));
        }

        /// <summary>
        /// Null when the list's selection is cleared, which selects nothing.
        /// </summary>
        public void CircleChangedFromList(CircleModel circleModel)
        {
            if (circleModel == null) return;

            BaseValues.SetCurrentHost(circleModel.Host);
            BaseNotifications.PublishCreatedOrJoinOrSelectedCircle(circleModel.Host);
        }
    }
}
