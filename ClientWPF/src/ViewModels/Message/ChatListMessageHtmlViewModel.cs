/*
 * Renders the chat passed as "ChatModel" into a WebView2, as HTML built with MessagePage's
 * helpers, and handles the clicks the page reports back. Render needs both the browser from
 * InitializeWebBrowser and the chat from OnDialogOpened, so whichever arrives second draws the
 * first page. After that, chat events redraw it. Clicked dispatches on the action name: header
 * buttons open dialogs or calls, while sending and editing a post go through BaseChat with the box
 * text turned into markup. The event subscriptions made in the constructor are removed in
 * OnDialogClosed.
 */
using ClientWPF.Base;
using ClientWPF.Models;
using MessagesPCL;
using Microsoft.Web.WebView2.Wpf;
using Prism.Events;
using Prism.Services.Dialogs;
using System;
using System.Collections.Generic;
using System.Linq;
using static ClientWPF.ViewModels.Message.MessagePage;

namespace ClientWPF.ViewModels.Message
{
    /// <summary>
    /// The messages of the chat given as "ChatModel": sending, editing one's own, renaming the chat
    /// and adding members.
    /// </summary>
    public class ChatListMessageHtmlViewModel : DialogViewModel
    {
        readonly IEventAggregator _events;
        readonly IDialogService _dialogService;
        ChatModel _chat;

        public ChatListMessageHtmlViewModel(IEventAggregator events, IDialogService dialogService)
        {
            Title = "Chat";
            _events = events;
            _dialogService = dialogService;
            // ChatSelectedEvent and new-message events redraw whatever chat this dialog holds.
            // PopulateMessageChatEvent redraws only when the topic matches; see Populate.
            events.GetEvent<ChatSelectedEvent>().Subscribe(Render);
            events.GetEvent<NewChatMessageAddedNotificationEvent>().Subscribe(Render);
            events.GetEvent<PopulateMessageChatEvent>().Subscribe(Populate);
        }

        public override void OnDialogOpened(IDialogParameters parameters)
        {
            _chat = parameters.GetValue<ChatModel>("ChatModel");
            Render();
        }

        /// <summary>
        /// Unsubscribing stops the shared events from reaching this dialog after it closes.
        /// </summary>
        public override void OnDialogClosed()
        {
            _events.GetEvent<ChatSelectedEvent>().Unsubscribe(Render);
            _events.GetEvent<NewChatMessageAddedNotificationEvent>().Unsubscribe(Render);
            _events.GetEvent<PopulateMessageChatEvent>().Unsubscribe(Populate);
        }

        WebView2 _webBrowser;

        /// <summary>
        /// Called by the view once the browser's core exists.
        /// </summary>
        public void InitializeWebBrowser(WebView2 webBrowser)
        {
            _webBrowser = webBrowser;
            OnClick(webBrowser, Clicked);
            Render();
        }

        void Populate(ChatModel chatModel)
        {
            // The match is decided by topic ID, so a model for a different chat is ignored.
            if (chatModel?.Chat.TopicID == _chat?.Chat.TopicID)
                Render();
        }

        void Render()
        {
            // Either the browser or the chat may arrive first, and nothing is drawn until both
            // exist.
            if (_webBrowser == null || _chat == null)
                return;
            // The header buttons carry the actions rename, add, call and share, each with an empty
            // ID. The chat name passes through Text before it goes into the HTML. The messages
            // come from BaseChat.GetChatList, and each gets an EditBox with false, where the
            // thread view passes true.
            Show(_webBrowser, $"<h3>{Text(_chat.ChatRoomName)}</h3>{Button("rename", "", "Rename")} {Button("add", "", "Add people")} {Button("call", "", "Call")} {Button("share", "", "Copy call link")}"
                + Posts(BaseChat.GetChatList(_chat.Chat), (d, i) => EditBox(d, i, false)) + Box("send") + Button("send", "", "Send", "send"));
        }

        void Clicked(string action, string id, string text)
        {
            // Header actions return immediately, so the empty-text check below applies only to
            // sending and editing.
            switch (action)
            {
                case "rename":
                    // Redraws when the rename dialog closes, whatever its result, because
                    // EditChatViewModel writes the new ChatRoomName onto this same model.
                    _dialogService.ShowDialog(BaseNavigation.Dialogs.EditChat, new DialogParameters { { "ChatModel", _chat } }, r => Render());
                    return;
                case "add":
                    // No callback is passed, so nothing here redraws when that dialog closes.
                    _dialogService.ShowDialog(BaseNavigation.Dialogs.AddNewParticipant, new DialogParameters { { "ChatModel", _chat } }, null);
                    return;
                case "call":
                    BaseVideo.OpenVideoPlayer(_chat.Chat.TopicID);
                    return;
                case "share":
                    // The topic ID is passed as both arguments.
                    BaseVideo.ShareConference(_chat.Chat.TopicID, _chat.Chat.TopicID);
                    return;
            }
            // Any remaining action is either a send or an edit of the message whose ID is id, and
            // both need text.
            if (string.IsNullOrWhiteSpace(text))
            {
                BaseNotifications.PublishErrorShowMessage("Write a message first.");
                return;
            }
            if (action == "send")
            {
                // Unlike an edit, a send is not followed by a Render call here.
                BaseChat.SendMessageWithText(Markup(text), _chat.Chat);
                return;
            }
            // Every other action is treated as an edit. A new Chat carries only the app, topic and
            // message IDs that identify the message to change.
            BaseChat.EditMessage(new ChatModel(new Chat { AppID = _chat.Chat.AppID, TopicID = _chat.Chat.TopicID, MsgID = id }) { MessageText = Markup(text) });
            Render();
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
