/*
 * Renames the chat passed as "ChatModel". OnDialogOpened copies the current name into ChatRoomName
 * and raises its change by hand, because the auto-property does not notify. Save checks the name
 * and the member count. It then sends the trimmed name, with the existing user IDs wrapped as
 * Profile objects, to BaseChat.EditChatRoom. Only on success does it write the name back to the
 * shared model and close.
 */
using ClientWPF.Base;
using ClientWPF.Models;
using Prism.Commands;
using Prism.Services.Dialogs;
using System.Linq;

namespace ClientWPF.ViewModels.Message
{
    /// <summary>
    /// Renames the chat given as "ChatModel", keeping its members.
    /// </summary>
    public class EditChatViewModel : DialogViewModel
    {
        ChatModel _chat;

        public string ChatRoomName { get; set; }

        public DelegateCommand SaveCommand { get; }

        public EditChatViewModel()
        {
            Title = "Edit Chat";
            SaveCommand = new DelegateCommand(Save);
        }

        public override void OnDialogOpened(IDialogParameters parameters)
        {
            _chat = parameters.GetValue<ChatModel>("ChatModel");
            ChatRoomName = _chat.ChatRoomName;
            RaisePropertyChanged(nameof(ChatRoomName));
        }

        void Save()
        {
            if (string.IsNullOrWhiteSpace(ChatRoomName))
            {
                BaseNotifications.PublishErrorShowMessage("A chat needs a name.");
                return;
            }
            // A chat with fewer than two users is refused here, before EditChatRoom is ever
            // called.
            if (_chat.Chat.ListOfUsers.Count < 2)
            {
                BaseNotifications.PublishErrorShowMessage("Add someone to this chat before renaming it.");
                return;
            }
            // If EditChatRoom returns false, the dialog stays open and this code shows no message.
            if (BaseChat.EditChatRoom(ChatRoomName.Trim(), _chat.Chat.ListOfUsers.Select(id => new Profile { ProfileId = id }).ToList(), _chat.Chat))
            {
                // Updating the caller's model is what lets the chat dialog's close callback show
                // the new name.
                _chat.ChatRoomName = ChatRoomName.Trim();
                CloseDialog(ButtonResult.OK);
            }
        }
    }
}
