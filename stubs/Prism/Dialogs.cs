// Stand-in for Prism's dialog service (Prism.Services.Dialogs): a registered view shown in a modal window.
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using Prism.Mvvm;
using Prism.Unity;

namespace Prism.Services.Dialogs
{
    /// <summary>
    /// Only None, OK and Cancel are defined here, with the same numbers as in Prism. Prism's
    /// ButtonResult also has Abort, Retry, Ignore, Yes and No.
    /// </summary>
    public enum ButtonResult { None = 0, OK = 1, Cancel = 2 }

    public interface IDialogResult
    {
        IDialogParameters Parameters { get; }
        ButtonResult Result { get; }
    }

    public class DialogResult : IDialogResult
    {
        public DialogResult(ButtonResult result = ButtonResult.None, IDialogParameters parameters = null)
        {
            Result = result;
            Parameters = parameters ?? new DialogParameters();
        }

        public IDialogParameters Parameters { get; }
        public ButtonResult Result { get; }
    }

    public interface IDialogAware
    {
        bool CanCloseDialog();
        void OnDialogClosed();
        void OnDialogOpened(IDialogParameters parameters);
        string Title { get; }
        event Action<IDialogResult> RequestClose;
    }

    public interface IDialogService
    {
        void ShowDialog(string name, IDialogParameters parameters, Action<IDialogResult> callback);
    }

    public class DialogService : IDialogService
    {
        public void ShowDialog(string name, IDialogParameters parameters, Action<IDialogResult> callback)
        {
            var c = UnityContainerExtension.Current;
            var view = (FrameworkElement)c.Resolve(c.Dialogs[name]);
            if (view.DataContext == null) ViewModelLocator.Wire(view);
            var aware = (IDialogAware)view.DataContext;
            // A plain Window is used here, with no style from the view's Dialog.WindowStyle, which
            // Prism applies to its own dialog window.
            var window = new Window { Content = view, SizeToContent = SizeToContent.WidthAndHeight, ShowInTaskbar = false };
            window.Owner = Application.Current.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive);
            window.WindowStartupLocation = window.Owner == null ? WindowStartupLocation.CenterScreen : WindowStartupLocation.CenterOwner;
            window.SetBinding(Window.TitleProperty, new Binding(nameof(IDialogAware.Title)) { Source = aware });

            IDialogResult result = null;
            Action<IDialogResult> requestClose = r => { result = r; window.Close(); };
            aware.RequestClose += requestClose;
            window.Closing += (s, e) => e.Cancel = !aware.CanCloseDialog();
            window.Closed += (s, e) =>
            {
                aware.RequestClose -= requestClose;
                aware.OnDialogClosed();
                window.Content = null;
                callback?.Invoke(result ?? new DialogResult());
            };
            aware.OnDialogOpened(parameters ?? new DialogParameters());
            window.ShowDialog();
        }
    }
}
