using ClientWPF.Base;
using ClientWPF.Models;
using ClientWPF.ViewModels.Circle;
using Prism.Events;
using Prism.Regions;

namespace ClientWPF.ViewModels.Dashboard
{
    /// <summary>
    /// All circles of this device; the one picked becomes the current circle, shown in its threads.
    /// </summary>
    public class CirclesDashboardViewModel : CircleListImagesViewModel
    {
        readonly IRegionManager _regionManager;

        public CirclesDashboardViewModel(IRegionManager regionManager, IEventAggregator eventAggregator) : base(eventAggregator)
        {
            _regionManager = regionManager;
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
                CircleChangedFromList(value);
                BaseNotifications.PublishTopicTabChanged(TopicTabEnum.Threads);
                BaseNavigation.NavigateThreadTabsRegions(_regionManager, BaseNavigation.ThreadTabsRegions.ThreadListHtmlView, null);
            }
        }
    }
}
