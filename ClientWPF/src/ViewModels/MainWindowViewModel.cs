using ClientWPF.Base;
using PAClientShared;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;
using Prism.Services.Dialogs;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ClientWPF.ViewModels
{
    public class MainWindowViewModel : BindableBase
    {
        IRegionManager _regionManager;

        IDialogService _dialogService;

        public MainWindowViewModel(IRegionManager regionManager, IEventAggregator eventAggregator, IDialogService dialogService)
        {
            _regionManager = regionManager;
            _dialogService = dialogService;

            BaseValues.BaseReload = new BaseReloadView(eventAggregator);

            eventAggregator.GetEvent<ReceivedAppLoadArgsEvent>().Subscribe(ReceivedAppLoadArgs);
            eventAggregator.GetEvent<CircleCreatedOrJoinedEvent>().Subscribe(CircleCreatedOrJoined);
            eventAggregator.GetEvent<ErrorShowMessageEvent>().Subscribe(ErrorShowMessage);
            eventAggregator.GetEvent<GoFeedEvent>().Subscribe(GoFeed);
            eventAggregator.GetEvent<CreateMasterProfileEvent>().Subscribe(CreateMasterProfile);
        }

        /// <summary>
        /// The launch view while the circles load, off the UI thread.
        /// </summary>
        public void Load()
        {
            _regionManager.RequestNavigate("MainRegion", nameof(Views.Circle.Launch), null);
            Task.Run(() => ClientShared.Instance.GetPrivAppHosts()).ContinueWith(t => ShowCircles(t.Result), TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Onboarding when this device has no circle, else the first circle with its tabs; then a
        /// link kept by BaseDeepLink from the launch is processed.
        /// </summary>
        private void ShowCircles(List<PrivAppHost> hosts)
        {
            if (hosts.Count == 0)
            {
                BaseValues.IsShowingOnboarding = true;
                _regionManager.RequestNavigate("MainRegion", BaseNavigation.Regions.OnboardingWebView, null);
            }
            else
            {
                foreach (PrivAppHost host in hosts)
                {
                    BaseListeners.SetupPVPeerEventHandlers(host);
                }

                BaseValues.SetListHosts();
                BaseValues.SetCurrentHost(hosts.FirstOrDefault(h => h.AppID == PrivAppConfig.GetSelectedCircle()) ?? hosts[0]);
                BaseNavigation.NavigateThreadTabsRegions(_regionManager, BaseNavigation.Regions.ThreadTabsHtmlView, null);
            }

            if (BaseValues.UrlUsedToOpen != null)
            {
                string url = BaseValues.UrlUsedToOpen;
                BaseValues.UrlUsedToOpen = null;
                BaseDeepLink.ProcessUrl(url, _dialogService);
            }
        }

        /// <summary>
        /// The first circle made or joined ends the onboarding: the circles view follows.
        /// </summary>
        private void CircleCreatedOrJoined(PrivAppHost host)
        {
            if (!BaseValues.IsShowingOnboarding)
                return;
            BaseValues.IsShowingOnboarding = false;
            Application.Current.Dispatcher.Invoke(() => BaseNavigation.NavigateThreadTabsRegions(_regionManager, BaseNavigation.Regions.ThreadTabsHtmlView, null));
        }

        /// <summary>
        /// A later launch's arguments; the first is that program's path.
        /// </summary>
        private void ReceivedAppLoadArgs(string[] args)
        {
            foreach (string url in args.Skip(1))
            {
                BaseDeepLink.ProcessUrl(url, _dialogService);
            }
        }

        private void ErrorShowMessage(string message)
        {
            Application.Current.Dispatcher.Invoke(() => MessageBox.Show(message, "Circle"));
        }

        private void GoFeed()
        {
            BaseNavigation.NavigateThreadTabsRegions(_regionManager, "Feed", null);
        }

        /// <summary>
        /// After a join the new member is asked for their profile.
        /// </summary>
        private void CreateMasterProfile()
        {
            Application.Current.Dispatcher.BeginInvoke(new System.Action(() => _dialogService.ShowDialog(BaseNavigation.Dialogs.Profiles, null, null)));
        }
    }
}
