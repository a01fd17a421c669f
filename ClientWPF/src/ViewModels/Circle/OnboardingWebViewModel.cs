using ClientWPF.Base;
using Microsoft.Web.WebView2.Wpf;
using Prism.Mvvm;
using Prism.Regions;
using System.Diagnostics;
using static ClientWPF.ViewModels.Message.MessagePage;

namespace ClientWPF.ViewModels.Circle
{
    /// <summary>
    /// The first page when this device has no circle: what a circle is, and the way on to create
    /// or join one.
    /// </summary>
    public class OnboardingWebViewModel : BindableBase
    {
        readonly IRegionManager _regionManager;

        public OnboardingWebViewModel(IRegionManager regionManager)
        {
            _regionManager = regionManager;
        }

        /// <summary>
        /// Called by the view once the browser's core exists.
        /// </summary>
        public void InitializeWebBrowser(WebView2 webBrowser)
        {
            OnClick(webBrowser, Clicked);
            Show(webBrowser, "<h2>Welcome to Circle</h2><p>A circle is a private workspace for a group: its members, topics, threads, chats and files.</p>"
                + Button("start", "", "Create or join a circle") + " " + Button("learn", "", "Getting started"));
        }

        void Clicked(string action, string id, string text)
        {
            if (action == "start")
                _regionManager.RequestNavigate("MainRegion", nameof(Views.Circle.CreateOrJoinCircle), null);
            else
                Process.Start(BaseConstants.WebSiteGettingStarted);
        }
    }
}
