/*
 * Shows one thread's title and posts in a WebView2 inside a dialog. The dialog opening and the
 * browser becoming ready can happen in either order, so each stores its input and calls Render.
 * Render draws only once both the browser and the thread are present. The posts come from
 * BaseThread.LoadThreadDetails and are formatted by Posts.
 */
using ClientWPF.Base;
using ClientWPF.Models;
using Microsoft.Web.WebView2.Wpf;
using Prism.Services.Dialogs;
using static ClientWPF.ViewModels.Message.MessagePage;

namespace ClientWPF.ViewModels.Thread
{
    /// <summary>
    /// The posts of the thread given as "ThreadModel".
    /// </summary>
    public class ThreadListMessageHtmlViewModel : DialogViewModel
    {
        public ThreadListMessageHtmlViewModel()
        {
            Title = "Thread";
        }

        WebView2 _webBrowser;
        ThreadModel _thread;

        public override void OnDialogOpened(IDialogParameters parameters)
        {
            _thread = parameters.GetValue<ThreadModel>("ThreadModel");
            Render();
        }

        /// <summary>
        /// Called by the view once the browser's core exists.
        /// </summary>
        public void InitializeWebBrowser(WebView2 webBrowser)
        {
            _webBrowser = webBrowser;
            Render();
        }

        void Render()
        {
            if (_webBrowser != null && _thread != null)
                Show(_webBrowser, $"<h3>{Text(_thread.Thread.MarkupText)}</h3>" + Posts(new BaseThread().LoadThreadDetails(_thread)));
        }
    }
}
