using ClientWPF.Base;
using ClientWPF.Models;
using PAClientShared;
using Prism.Events;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Regions;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;

namespace ClientWPF.ViewModels.Dashboard
{
    /// <summary>
    /// All circles of this device; the one picked becomes the current circle, shown in its threads.
    /// </summary>
    public class CirclesDashboardViewModel : BindableBase, IDestructible
    {
        readonly IRegionManager _regionManager;
        readonly IEventAggregator _eventAggregator;

        ObservableCollection<CircleModel> _circles;
        public ObservableCollection<CircleModel> Circles
        {
            get => _circles;
            set => SetProperty(ref _circles, value);
        }

        public CirclesDashboardViewModel(IRegionManager regionManager, IEventAggregator eventAggregator)
        {
            _regionManager = regionManager;
            _eventAggregator = eventAggregator;
            Reload(null);
            eventAggregator.GetEvent<UpdateCircleListEvent>().Subscribe(Reload);
        }

        public void Destroy()
        {
            _eventAggregator.GetEvent<UpdateCircleListEvent>().Unsubscribe(Reload);
        }

        void Reload(List<PrivAppHost> hosts)
        {
            Application.Current.Dispatcher.Invoke(() => Circles = new ObservableCollection<CircleModel>(BaseValues.CircleDataStore.AllListLicenseCirclesForView));
        }

        /// <summary>
        /// Only written by the list; a cleared selection does nothing.
        /// </summary>
        public CircleModel SelectedCircle
        {
            get => null;
            set
            {
                if (value == null)
                    return;
                BaseValues.SetCurrentHost(value.Host);
                BaseNotifications.PublishCreatedOrJoinOrSelectedCircle(value.Host);
                BaseNotifications.PublishTopicTabChanged(TopicTabEnum.Threads);
                BaseNavigation.NavigateThreadTabsRegions(_regionManager, BaseNavigation.ThreadTabsRegions.ThreadListHtmlView, null);
            }
        }
    }
}
