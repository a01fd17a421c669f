using ClientWPF.Base;
using ClientWPF.Models;
using Microsoft.Web.WebView2.Wpf;
using PAClientShared;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;
using static ClientWPF.ViewModels.Message.MessagePage;

namespace ClientWPF.ViewModels.Circle
{
    /// <summary>
    /// The circles as pages: the sidebar beside the current circle and the topic chosen in it, with
    /// the way back to the circle's tabs.
    /// </summary>
    public class MainCirclesHtmlViewModel : BindableBase
    {
        readonly IRegionManager _regionManager;
        WebView2 _webBrowser;

        public MainCirclesHtmlViewModel(IRegionManager regionManager, IEventAggregator eventAggregator)
        {
            _regionManager = regionManager;
            eventAggregator.GetEvent<CirclesChangeSelectedEvent>().Subscribe(CircleSelected);
            eventAggregator.GetEvent<TopicSelectedEvent>().Subscribe(TopicSelected);
        }

        /// <summary>
        /// Called by the view once the browser's core exists.
        /// </summary>
        public void InitializeWebBrowser(WebView2 webBrowser)
        {
            _webBrowser = webBrowser;
            OnClick(webBrowser, (action, id, text) => BaseNavigation.NavigateThreadTabsRegions(_regionManager, BaseNavigation.ThreadTabsRegions.ThreadListHtmlView, null));
            Render();
        }

        void CircleSelected(PrivAppHost host) => Render();

        void TopicSelected(TopicModel topic) => Render();

        void Render()
        {
            var settings = BaseValues.CurrentHost?.Settings;
            var topic = BaseValues.CurrentTopic?.Topic;
            Show(_webBrowser, $"<h2>{Text(settings?.DisplayName)}</h2><p>{Text(settings?.Description)}</p><h3>{Text(topic?.DisplayName)}</h3><p>{Text(topic?.Description)}</p>"
                + $"<p class='muted'>{topic?.MsgCount} messages, {topic?.MemberCount} members</p>" + Button("open", "", "Open the circle"));
        }
    }
}
