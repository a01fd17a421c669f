/*
 * Picks circle members for a new chat and creates it. OnDialogOpened reloads the circle and keeps
 * every member that is not one of this user's devices. FilterMember shows those members that are
 * not chosen and whose name contains the last filter text, ignoring case. Choosing or unchoosing
 * rebuilds Chosen and reapplies the filter, so a member appears in only one of the two lists.
 * Create opens or makes a private chat for a single member, or a room that includes the user for
 * several members, and closes with its ID.
 */
using ClientWPF.Base;
using ClientWPF.Models;
using Prism.Commands;
using Prism.Services.Dialogs;
using System.Collections.Generic;
using System.Linq;

namespace ClientWPF.ViewModels.Message
{
    /// <summary>
    /// The circle's other members, filtered as the user types; the chosen ones get a chat, a
    /// private one for one member. Closes with the chat's ID as "ChatID".
    /// </summary>
    public class NewChatViewModel : DialogViewModel
    {
        /// <summary>
        /// The unfiltered list that FilterMember works from, built when the dialog opens.
        /// </summary>
        List<Profile> _all = new List<Profile>();
        /// <summary>
        /// The last text typed, kept so the choose commands can reapply it.
        /// </summary>
        string _filter = "";

        public string ChatName { get; set; }

        List<Profile> _members = new List<Profile>();
        public List<Profile> Members
        {
            get => _members;
            set => SetProperty(ref _members, value);
        }

        List<Profile> _chosen = new List<Profile>();
        public List<Profile> Chosen
        {
            get => _chosen;
            set => SetProperty(ref _chosen, value);
        }

        public DelegateCommand<Profile> ChooseCommand { get; }
        public DelegateCommand<Profile> UnchooseCommand { get; }
        public DelegateCommand CreateCommand { get; }

        public NewChatViewModel()
        {
            Title = "New Chat";
            // Builds a new list instead of changing Chosen in place, so SetProperty receives a new
            // value and notifies the view.
            ChooseCommand = new DelegateCommand<Profile>(p => { Chosen = Chosen.Append(p).ToList(); FilterMember(_filter); });
            // Drops every entry equal to p. Reapplying the filter then puts the member back into
            // Members.
            UnchooseCommand = new DelegateCommand<Profile>(p => { Chosen = Chosen.Where(c => c != p).ToList(); FilterMember(_filter); });
            CreateCommand = new DelegateCommand(Create);
        }

        public override void OnDialogOpened(IDialogParameters parameters)
        {
            BaseProfile.LoadCircleMembers();
            _all = CircleMember.ProfilesMembersList.Where(p => !BaseProfile.IsThisOneOfMyDevices(p.ProfileId)).ToList();
            FilterMember("");
        }

        /// <summary>
        /// Called by the view on every key with the text typed so far.
        /// </summary>
        public void FilterMember(string text)
        {
            _filter = text ?? "";
            // Example: with the filter "an", "Anna" and "Dan" match but "Bob" does not. An empty
            // filter matches every name.
            Members = _all.Where(p => !Chosen.Contains(p) && p.Name.IndexOf(_filter, System.StringComparison.CurrentCultureIgnoreCase) >= 0).ToList();
        }

        void Create()
        {
            if (Chosen.Count == 0)
            {
                BaseNotifications.PublishErrorShowMessage("Choose at least one member to chat with.");
                return;
            }
            // chatID stays null when no chat could be made. With one member, the private chat for
            // that master profile ID is reused or created, and ChatName is ignored. With several
            // members, the room is named ChatName, or the members' names joined by ", " when
            // ChatName is blank, and the user's own profile is added. After AddChatRoom succeeds,
            // the room's ID is read from BaseValues.CurrentChat.
            string chatID = null;
            if (Chosen.Count == 1)
                chatID = BaseChat.GetOrCreatePrivateChatIDForMasterProfileID(Chosen[0].ProfileId);
            else if (BaseChat.AddChatRoom(string.IsNullOrWhiteSpace(ChatName) ? string.Join(", ", Chosen.Select(p => p.Name)) : ChatName.Trim(), Chosen.Append(BaseValues.MyProfile).ToList()))
                chatID = BaseValues.CurrentChat.TopicID;
            // Whether the private chat or the room failed, the dialog stays open with an error.
            if (chatID == null)
            {
                BaseNotifications.PublishErrorShowMessage("The chat could not be created, please try again.");
                return;
            }
            CloseDialog(ButtonResult.OK, new DialogParameters { { "ChatID", chatID } });
        }
    }
}
