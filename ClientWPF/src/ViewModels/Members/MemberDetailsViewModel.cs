/*
 * Reads the member from BaseMember.MemberModelToShow once, at construction, so the caller must set
 * it before opening the dialog. The read-only properties derive the picture, role text and contact
 * line from the profile. The virtual remove members let the circle dialog swap the label, rule and
 * dialog. ChatCommand finds or creates a private chat and hands over to the chat dialog.
 */
using ClientWPF.Base;
using ClientWPF.Models;
using Prism.Commands;
using Prism.Services.Dialogs;
using System;

namespace ClientWPF.ViewModels.Members
{
    /// <summary>
    /// The member chosen in the topic's member list (BaseMember.MemberModelToShow): profile, role,
    /// a private chat with them and their removal from the topic.
    /// </summary>
    public class MemberDetailsViewModel : DialogViewModel
    {
        readonly IDialogService _dialogService;

        public MemberModel Member { get; } = BaseMember.MemberModelToShow;
        /// <summary>
        /// A null thumbnail gives an empty array.
        /// </summary>
        public byte[] Picture => Convert.FromBase64String(Member.Profile.ThumbnailString ?? "");
        public string RoleText => new PermissionsModel().GetPermissionByType(Member.Profile.RoleType);
        /// <summary>
        /// The email and phone are followed by the status for an invite, or by the last-seen time
        /// for a member.
        /// </summary>
        public string Contact => $"{Member.Profile.Email} {Member.Profile.Phone} - {(Member.IsInvite ? Member.Status : Member.LastSeenDateTime)}";
        /// <summary>
        /// There is no chat with an invite or with one of the user's own devices.
        /// </summary>
        public bool CanChat => !Member.IsInvite && !BaseProfile.IsThisOneOfMyDevices(Member.Profile.ProfileId);
        public virtual bool CanRemove => Member.CanLeaveRemoveFromTopic;
        public virtual string RemoveLabel => Member.LabelRemoveFromTopic;
        protected virtual string RemoveDialog => BaseNavigation.Dialogs.MemberRemoveFromTopicView;

        public DelegateCommand ChatCommand { get; }
        public DelegateCommand RemoveCommand { get; }

        public MemberDetailsViewModel(IDialogService dialogService)
        {
            _dialogService = dialogService;
            Title = Member.Name;
            ChatCommand = new DelegateCommand(OpenChat);
            // No parameters go to the remove dialog. When it ends with OK, this dialog closes too.
            RemoveCommand = new DelegateCommand(() => _dialogService.ShowDialog(RemoveDialog, null, r => { if (r.Result == ButtonResult.OK) CloseDialog(ButtonResult.OK); }));
        }

        void OpenChat()
        {
            // Null means no chat could be found or created, and the dialog then stays open.
            string chatID = BaseChat.GetOrCreatePrivateChatIDForMasterProfileID(Member.Profile.ProfileId);
            if (chatID == null)
            {
                BaseNotifications.PublishErrorShowMessage("The chat could not be opened, please try again");
                return;
            }
            var chat = new ChatModel(BaseValues.CurrentHost.GetMergedTopicByID(chatID));
            // The chat becomes current and is announced before this dialog closes and the chat
            // dialog opens with the model.
            BaseValues.SetCurrentChat(chat.Chat);
            BaseNotifications.PublishChatSelected();
            CloseDialog(ButtonResult.OK);
            _dialogService.ShowDialog(BaseNavigation.Dialogs.ChatListMessageHtml, new DialogParameters { { "ChatModel", chat } }, null);
        }
    }
}
