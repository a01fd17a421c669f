using Microsoft.Web.WebView2.Wpf;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Regions;

namespace ClientWPF.ViewModels.Circle
{
    public class MainCirclesHtmlViewModel : BindableBase, INavigationAware
    {
        INavigationParameters _parameters;
        public INavigationParameters Parameters
        {
            get => _parameters;
            set => SetProperty(ref _parameters, value);
        }

        WebView2 _webBrowser;

        /// <summary>
        /// Called by the view once the browser's core exists.
        /// </summary>
        public void InitializeWebBrowser(WebView2 webBrowser)
        {
            _webBrowser = webBrowser;
        }

        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            Parameters = navigationContext.Parameters;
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
