/*
 * Shared base for Prism dialog view models: a title, a close command, and closing by raising
 * RequestClose with a result. The dialog hooks are overridable and do nothing by default.
 */
using Prism.Commands;
using Prism.Mvvm;
using Prism.Services.Dialogs;
using System;

namespace ClientWPF.ViewModels
{
    /// <summary>
    /// What every dialog view model shares: its title, and closing through RequestClose.
    /// </summary>
    public abstract class DialogViewModel : BindableBase, IDialogAware
    {
        public string Title { get; protected set; }

        public event Action<IDialogResult> RequestClose;

        /// <summary>
        /// Dialogs can always close unless a subclass says otherwise.
        /// </summary>
        public virtual bool CanCloseDialog()
        {
            return true;
        }

        public virtual void OnDialogClosed()
        {
        }

        public virtual void OnDialogOpened(IDialogParameters parameters)
        {
        }

        /// <summary>
        /// With no arguments it closes as Cancel and no parameters.
        /// </summary>
        protected void CloseDialog(ButtonResult result = ButtonResult.Cancel, IDialogParameters parameters = null)
        {
            // Nothing happens when no dialog host has subscribed.
            RequestClose?.Invoke(new DialogResult(result, parameters));
        }

        DelegateCommand _closeCommand;
        public DelegateCommand CloseCommand => _closeCommand ?? (_closeCommand = new DelegateCommand(() => CloseDialog()));
    }
}
