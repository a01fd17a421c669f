using MessagesPCL;
using Microsoft.Web.WebView2.Wpf;
using System;

namespace ClientWPF.ViewModels.Message
{
    public class ChatListMessageHtmlViewModel : DialogViewModel
    {
        public ChatListMessageHtmlViewModel()
        {
            Title = "Chat";
        }

        WebView2 _webBrowser;

        /// <summary>
        /// Called by the view once the browser's core exists.
        /// </summary>
        public void InitializeWebBrowser(WebView2 webBrowser)
        {
            _webBrowser = webBrowser;
        }

        /// <summary>
        /// Carries the message a send returned.
        /// </summary>
        public class CommentEnteredEventArgs : EventArgs
        {
            public CommentEnteredEventArgs(MessageWithUserID message)
            {
                Message = message;
            }

            public MessageWithUserID Message { get; }
        }
    }
}
