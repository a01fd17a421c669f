using ClientWPF.Base;
using PAClientShared;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;
using Prism.Services.Dialogs;
using System.Collections.Generic;
using System.Linq;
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
            eventAggregator.GetEvent<ErrorShowMessageEvent>().Subscribe(ErrorShowMessage);
            eventAggregator.GetEvent<GoFeedEvent>().Subscribe(GoFeed);
        }

        /// <summary>
        /// Onboarding when this device has no circle, else the first circle with its tabs; then a
        /// link kept by BaseDeepLink from the launch is processed.
        /// </summary>
        public void Load()
        {
            List<PrivAppHost> hosts = ClientShared.Instance.GetPrivAppHosts();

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
                BaseValues.SetCurrentHost(hosts[0]);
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
    }
}
