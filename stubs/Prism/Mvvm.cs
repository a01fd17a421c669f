// Stand-in for Prism's MVVM helpers (Prism.Mvvm, Prism.Commands, Prism.Navigation.IDestructible, the http://prismlibrary.com/ XAML namespace).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Markup;
using Prism.Unity;

[assembly: XmlnsDefinition("http://prismlibrary.com/", "Prism.Mvvm")]
[assembly: XmlnsDefinition("http://prismlibrary.com/", "Prism.Regions")]
[assembly: XmlnsDefinition("http://prismlibrary.com/", "Prism.Unity")]

namespace Prism.Mvvm
{
    public abstract class BindableBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(storage, value)) return false;
            storage = value;
            RaisePropertyChanged(propertyName);
            return true;
        }

        protected void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>Sets a view's DataContext to its view model: the one registered with the view, else
    /// ViewModels.Area.NameViewModel beside Views.Area.Name, built by the container.</summary>
    public static class ViewModelLocator
    {
        public static readonly DependencyProperty AutoWireViewModelProperty = DependencyProperty.RegisterAttached(
            "AutoWireViewModel", typeof(bool), typeof(ViewModelLocator),
            new PropertyMetadata(false, (d, e) => { if ((bool)e.NewValue) Wire((FrameworkElement)d); }));

        public static bool GetAutoWireViewModel(DependencyObject obj) => (bool)obj.GetValue(AutoWireViewModelProperty);
        public static void SetAutoWireViewModel(DependencyObject obj, bool value) => obj.SetValue(AutoWireViewModelProperty, value);

        internal static void Wire(FrameworkElement view)
        {
            var c = UnityContainerExtension.Current;
            var type = view.GetType();
            if (!c.ViewModels.TryGetValue(type, out var vm))
            {
                var name = type.FullName.Replace(".Views.", ".ViewModels.");
                vm = type.Assembly.GetType(name + (name.EndsWith("View") ? "Model" : "ViewModel"));
            }
            if (vm != null) view.DataContext = c.Resolve(vm);
        }
    }
}

namespace Prism.Commands
{
    public class DelegateCommand : ICommand
    {
        private readonly Action _execute;
        public DelegateCommand(Action execute) { _execute = execute; }
        /// <summary>
        /// CanExecute is always true and CanExecuteChanged never fires here. Prism's
        /// DelegateCommand takes a can-execute method and raises the change through
        /// RaiseCanExecuteChanged.
        /// </summary>
        public event EventHandler CanExecuteChanged { add { } remove { } }
        public bool CanExecute(object parameter) => true;
        public void Execute(object parameter) => _execute();
    }

    public class DelegateCommand<T> : ICommand
    {
        private readonly Action<T> _execute;
        public DelegateCommand(Action<T> execute) { _execute = execute; }
        public event EventHandler CanExecuteChanged { add { } remove { } }
        public bool CanExecute(object parameter) => true;
        public void Execute(object parameter) => _execute((T)parameter);
    }
}

namespace Prism.Navigation
{
    public interface IDestructible
    {
        void Destroy();
    }
}
