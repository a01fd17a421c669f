// Stand-in for Prism's regions and navigation (Prism.Regions): a region is a ContentControl named by RegionManager.RegionName.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Unity;

namespace Prism.Regions
{
    public interface INavigationAware
    {
        void OnNavigatedTo(NavigationContext navigationContext);
        bool IsNavigationTarget(NavigationContext navigationContext);
        void OnNavigatedFrom(NavigationContext navigationContext);
    }

    public class NavigationContext
    {
        public NavigationContext(INavigationParameters parameters) { Parameters = parameters; }
        public INavigationParameters Parameters { get; }
    }

    public class NavigationResult
    {
        public NavigationResult(Exception error = null) { Error = error; }
        public Exception Error { get; }
        public bool? Result => Error == null;
    }

    public interface IRegionManager
    {
        void RequestNavigate(string regionName, string source, Action<NavigationResult> navigationCallback, INavigationParameters navigationParameters);
        void RequestNavigate(string regionName, string source, INavigationParameters navigationParameters);
    }

    public class RegionManager : IRegionManager
    {
        private static readonly Dictionary<string, ContentControl> Regions = new Dictionary<string, ContentControl>();
        private static readonly Dictionary<ContentControl, List<FrameworkElement>> Views = new Dictionary<ContentControl, List<FrameworkElement>>();

        /// <summary>
        /// Only a ContentControl can be a region here, and names go into one static table for the
        /// whole process. Prism also adapts ItemsControl and Selector and scopes names to a region
        /// manager.
        /// </summary>
        public static readonly DependencyProperty RegionNameProperty = DependencyProperty.RegisterAttached(
            "RegionName", typeof(string), typeof(RegionManager),
            new PropertyMetadata(null, (d, e) => Regions[(string)e.NewValue] = (ContentControl)d));

        public static string GetRegionName(DependencyObject obj) => (string)obj.GetValue(RegionNameProperty);
        public static void SetRegionName(DependencyObject obj, string value) => obj.SetValue(RegionNameProperty, value);

        public void RequestNavigate(string regionName, string source, INavigationParameters navigationParameters)
            => RequestNavigate(regionName, source, null, navigationParameters);

        /// <summary>Shows the view the region holds of the requested kind that agrees to be the target, else a
        /// new one, which the region keeps; the view navigated away from stays.</summary>
        public void RequestNavigate(string regionName, string source, Action<NavigationResult> navigationCallback, INavigationParameters navigationParameters)
        {
            var context = new NavigationContext(navigationParameters ?? new NavigationParameters());
            Exception error = null;
            try
            {
                var region = Regions[regionName];
                var c = UnityContainerExtension.Current;
                // source is looked up as a bare registered name. A query string, which Prism
                // parses from the navigation URI into parameters, makes the lookup fail, and the
                // callback gets the error.
                var viewType = c.Views[source];
                if (!Views.TryGetValue(region, out var views)) Views[region] = views = new List<FrameworkElement>();
                Aware(region.Content as FrameworkElement)?.OnNavigatedFrom(context);
                var view = views.Find(v => v.GetType() == viewType && Aware(v)?.IsNavigationTarget(context) != false);
                if (view == null)
                {
                    view = (FrameworkElement)c.Resolve(viewType);
                    if (view.DataContext == null) ViewModelLocator.Wire(view);
                    views.Add(view);
                }
                region.Content = view;
                Aware(view)?.OnNavigatedTo(context);
            }
            catch (Exception e)
            {
                error = e;
                log4net.LogManager.GetLogger(typeof(RegionManager)).Error($"Navigation of {regionName} to {source} failed", e);
            }
            navigationCallback?.Invoke(new NavigationResult(error));
        }

        private static INavigationAware Aware(FrameworkElement view) => view as INavigationAware ?? view?.DataContext as INavigationAware;
    }
}
