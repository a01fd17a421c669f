// Stand-in for Prism's container layer and application (Prism.Ioc, Prism.Unity), handing on to the Unity container.
using System;
using System.Collections.Generic;
using System.Windows;
using Prism.Events;
using Prism.Ioc;
using Prism.Regions;
using Prism.Services.Dialogs;
using Unity;

namespace Prism.Ioc
{
    public interface IContainerProvider
    {
        /// <summary>
        /// Only the generic Resolve is offered here. Prism's IContainerProvider also resolves by
        /// Type and with parameters.
        /// </summary>
        T Resolve<T>();
    }

    public interface IContainerRegistry
    {
        void RegisterForNavigation(Type viewType, string name);
        void RegisterForNavigation<TView, TViewModel>();
        void RegisterDialog<TView, TViewModel>();
    }
}

namespace Prism.Unity
{
    internal class UnityContainerExtension : IContainerRegistry, IContainerProvider
    {
        internal static UnityContainerExtension Current;
        internal readonly IUnityContainer Instance = new UnityContainer();
        internal readonly Dictionary<string, Type> Views = new Dictionary<string, Type>(), Dialogs = new Dictionary<string, Type>();
        internal readonly Dictionary<Type, Type> ViewModels = new Dictionary<Type, Type>();

        public T Resolve<T>() => Instance.Resolve<T>();
        internal object Resolve(Type type) => Instance.Resolve(type);

        public void RegisterForNavigation(Type viewType, string name) => Views[name] = viewType;

        public void RegisterForNavigation<TView, TViewModel>()
        {
            Views[typeof(TView).Name] = typeof(TView);
            ViewModels[typeof(TView)] = typeof(TViewModel);
        }

        public void RegisterDialog<TView, TViewModel>()
        {
            Dialogs[typeof(TView).Name] = typeof(TView);
            ViewModels[typeof(TView)] = typeof(TViewModel);
        }
    }

    public static class PrismIocExtensions
    {
        public static IUnityContainer GetContainer(this IContainerRegistry containerRegistry) => ((UnityContainerExtension)containerRegistry).Instance;
    }

    public static class UnityContainerHelper
    {
        public static T TryResolve<T>(IUnityContainer container)
        {
            try { return container.Resolve<T>(); }
            catch (ResolutionFailedException) { return default; }
        }
    }

    /// <summary>After the Startup event: registers the services and the app's types, then builds and shows the shell.</summary>
    public abstract class PrismApplication : Application
    {
        public IContainerProvider Container { get; private set; }

        /// <summary>
        /// Unlike Prism's, this has no module catalog, no region adapter setup and no OnInitialized
        /// step: the shell from CreateShell is shown straight after RegisterTypes.
        /// </summary>
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            var c = UnityContainerExtension.Current = new UnityContainerExtension();
            Container = c;
            c.Instance.RegisterInstance<IEventAggregator>(new EventAggregator());
            c.Instance.RegisterSingleton<IRegionManager, RegionManager>();
            c.Instance.RegisterSingleton<IDialogService, DialogService>();
            RegisterTypes(c);
            MainWindow = CreateShell();
            MainWindow.Show();
        }

        protected abstract void RegisterTypes(IContainerRegistry containerRegistry);
        protected abstract Window CreateShell();
    }
}
