/*
 * Handles the buttons beside the circle list and the first navigation into the circles area.
 * CircleCommand maps a string key to a dialog or a region navigation. Unknown keys go to the HTML
 * main view. OnNavigatedTo forwards the startup circle list to the circle image list.
 */
using ClientWPF.Base;
using PAClientShared;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Regions;
using Prism.Services.Dialogs;
using System.Collections.Generic;

namespace ClientWPF.ViewModels.Circle
{
    public class MainCirclesViewModel : BindableBase, INavigationAware
    {
        readonly IRegionManager _regionManager;
        readonly IDialogService _dialogService;

        public MainCirclesViewModel(IRegionManager regionManager, IDialogService dialogService)
        {
            _regionManager = regionManager;
            _dialogService = dialogService;
        }

        /// <summary>
        /// The buttons beside the circle list: a new circle, a join, all circles in the dashboard
        /// region, the current circle's settings, and the HTML view of the circles.
        /// </summary>
        DelegateCommand<string> _circleCommand;
        /// <summary>
        /// Built once and cached; the command parameter is the key.
        /// </summary>
        public DelegateCommand<string> CircleCommand => _circleCommand ?? (_circleCommand = new DelegateCommand<string>(s =>
        {
            switch (s)
            {
                case "create":
                    BaseCircle.CircleOpenView(TypeCircle.create, _dialogService);
                    break;
                case "join":
                    BaseCircle.CircleOpenView(TypeCircle.join, _dialogService);
                    break;
                case "dashboard":
                    // Shows the dashboard in the thread-tabs region, not as a dialog.
                    BaseNavigation.NavigateThreadTabsRegions(_regionManager, nameof(Views.Dashboard.CirclesDashboard), null);
                    break;
                case "settings":
                    _dialogService.ShowDialog(BaseNavigation.Regions.CircleSettingsView, null, r => { });
                    break;
                // For chat, search and feed, the key itself is the view name.
                case BaseNavigation.Regions.ChatView:
                case BaseNavigation.Regions.SearchView:
                case "Feed":
                    BaseNavigation.NavigateThreadTabsRegions(_regionManager, s, null);
                    break;
                case "licence":
                    // Opens the licence dialog with "Block" false.
                    _dialogService.ShowDialog(BaseNavigation.Dialogs.LicenseView, new DialogParameters { { "Block", false } }, r => { });
                    break;
                default:
                    // Any other key, including null, shows the HTML main view.
                    BaseNavigation.NavigateMainRegionHtml(_regionManager, null);
                    break;
            }
        }));

        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            // Only the first navigation of the app carries the circle list, which the circle list
            // shows.
            if (navigationContext.Parameters.ContainsKey("ListCircle"))
                BaseNotifications.PublishUpdateCircleListImages(navigationContext.Parameters.GetValue<List<PrivAppHost>>("ListCircle"));
        }

        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            // Always true, so Prism reuses this instance on every navigation here.
            return true;
        }

        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
        }
    }
}
