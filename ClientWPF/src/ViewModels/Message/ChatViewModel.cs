/*
 * Lists the member's chats, the one with the newest last message first, and keeps a badge of chats
 * with unseen messages. Reload rebuilds the list from BaseChat.GetChatRooms, fetches each chat's
 * last message and converts its date to local time. It then counts the chats whose last date is
 * later than when that chat's dialog was last closed here; a chat never opened is compared with
 * the construction time. Open shows the chat dialog and records the close time. OpenByID reloads
 * first, so a chat created a moment ago can be found. Navigating here with a "ChatID" opens that
 * chat through the dispatcher.
 */
using ClientWPF.Base;
using ClientWPF.Models;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;
using Prism.Services.Dialogs;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ClientWPF.ViewModels.Message
{
    /// <summary>
    /// The member's chats, newest first, with their last message; the badge counts the chats with
    /// a message newer than when they were last opened here. A "ChatID" navigated with is opened.
    /// </summary>
    public class ChatViewModel : BindableBase, INavigationAware
    {
        readonly IDialogService _dialogService;
        /// <summary>
        /// Maps a topic ID to the local time its chat dialog was last closed. It is held only in
        /// memory, so it starts empty every time this view model is built.
        /// </summary>
        readonly Dictionary<string, DateTime> _seen = new Dictionary<string, DateTime>();
        /// <summary>
        /// Fallback for chats that are not in _seen: only messages newer than this view model's
        /// creation count as unseen.
        /// </summary>
        readonly DateTime _since = DateTime.Now;

        List<ChatModel> _chats = new List<ChatModel>();
        public List<ChatModel> Chats
        {
            get => _chats;
            set => SetProperty(ref _chats, value);
        }

        int _badge;
        public int Badge
        {
            get => _badge;
            set => SetProperty(ref _badge, value);
        }

        public DelegateCommand<ChatModel> OpenChatCommand { get; }
        public DelegateCommand NewChatCommand { get; }

        public ChatViewModel(IEventAggregator events, IDialogService dialogService)
        {
            _dialogService = dialogService;
            OpenChatCommand = new DelegateCommand<ChatModel>(Open);
            NewChatCommand = new DelegateCommand(NewChat);
            events.GetEvent<UpdateChatBadgeEvent>().Subscribe(Reload);
            events.GetEvent<NewChatMessageAddedNotificationEvent>().Subscribe(Reload);
            events.GetEvent<PopulateMessageChatEvent>().Subscribe(Reload);
            Reload();
        }

        /// <summary>
        /// Adapts the ChatModel-typed events to the parameterless Reload. The changed chat is not
        /// used.
        /// </summary>
        void Reload(ChatModel changed)
        {
            Reload();
        }

        void Reload()
        {
            // With no current host, the list and the badge keep their previous values.
            if (BaseValues.CurrentHost == null)
                return;
            var chats = BaseChat.GetChatRooms().Select(t =>
            {
                var chat = new ChatModel(t);
                BaseChat.GetLastMessage(ref chat);
                // Converting to local time puts the date in the same form as the local
                // DateTime.Now stored in _seen and _since.
                chat.LastDate = chat.LastDate.ToLocalTime();
                return chat;
            }).OrderByDescending(c => c.LastDate).ToList();
            Chats = chats;
            // Example: a chat last closed at 10:00 whose last message is from 10:05 counts, while
            // one whose last message is from 09:50 does not.
            Badge = chats.Count(c => c.LastDate > (_seen.TryGetValue(c.Chat.TopicID, out var seen) ? seen : _since));
        }

        void Open(ChatModel chat)
        {
            BaseValues.SetCurrentChat(chat.Chat);
            BaseNotifications.PublishChatSelected();
            _dialogService.ShowDialog(BaseNavigation.Dialogs.ChatListMessageHtml, new DialogParameters { { "ChatModel", chat } }, r =>
            {
                // Stamped when the dialog closes rather than when it opens, so messages that
                // arrived while it was open do not count afterwards.
                _seen[chat.Chat.TopicID] = DateTime.Now;
                Reload();
            });
        }

        void OpenByID(string chatID)
        {
            Reload();
            // A null ID never matches, in which case OpenByID only reloads.
            var chat = Chats.FirstOrDefault(c => chatID != null && c.Chat.TopicID == chatID);
            if (chat != null)
                Open(chat);
        }

        void NewChat()
        {
            // The new chat's ID comes back in the result parameters under "ChatID", and is handed
            // to OpenByID.
            _dialogService.ShowDialog(BaseNavigation.Dialogs.NewChat, null, r => OpenByID(r.Parameters.GetValue<string>("ChatID")));
        }

        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            string chatID = navigationContext.Parameters.GetValue<string>("ChatID");
            // BeginInvoke queues the open on the dispatcher, so it runs after OnNavigatedTo has
            // returned.
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() => OpenByID(chatID)));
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
