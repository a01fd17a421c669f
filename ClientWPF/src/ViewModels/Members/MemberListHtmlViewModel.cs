/*
 * Draws a member list as HTML in a WebView2 and opens the details dialog for a clicked row. The
 * loading event shows a placeholder. Loaded members, topic selection and a returned invite all
 * redraw, and a circle change starts a new member load. Render decides on each draw whether the
 * circle or the topic is shown and keeps the members in _members, whose positions become row ids.
 */
using ClientWPF.Base;
using ClientWPF.Models;
using Microsoft.Web.WebView2.Wpf;
using PAClientShared;
using Prism.Events;
using Prism.Mvvm;
using Prism.Services.Dialogs;
using System.Collections.Generic;
using System.Text;
using static ClientWPF.ViewModels.Message.MessagePage;

namespace ClientWPF.ViewModels.Members
{
    /// <summary>
    /// The members of the circle, with its pending invites, or of the selected topic when that is
    /// not the circle's default topic.
    /// </summary>
    public class MemberListHtmlViewModel : BindableBase
    {
        WebView2 _webBrowser;
        readonly IDialogService _dialogService;
        /// <summary>
        /// Holds the list from the last Render so a clicked row id can be mapped back to its
        /// member.
        /// </summary>
        List<MemberModel> _members = new List<MemberModel>();
        /// <summary>
        /// Remembered from the last Render so a click opens the circle or the topic variant of the
        /// details dialog.
        /// </summary>
        bool _isCircle;

        public MemberListHtmlViewModel(IEventAggregator events, IDialogService dialogService)
        {
            _dialogService = dialogService;
            events.GetEvent<LoadingMembersEvent>().Subscribe(Loading);
            events.GetEvent<LoadedMembersEvent>().Subscribe(Render);
            events.GetEvent<TopicSelectedEvent>().Subscribe(TopicSelected);
            events.GetEvent<CirclesSelectedEvent>().Subscribe(CircleSelected);
            events.GetEvent<CircleGotInviteBackEvent>().Subscribe(InviteSent);
        }

        /// <summary>
        /// Called by the view once the browser's core exists.
        /// </summary>
        public void InitializeWebBrowser(WebView2 webBrowser)
        {
            _webBrowser = webBrowser;
            OnClick(webBrowser, Clicked);
            // Starts a member load rather than drawing at once.
            BaseProfile.LoadCircleMembers();
        }

        void Loading() => Show(_webBrowser, "<p class='muted'>Loading members...</p>");

        void TopicSelected(TopicModel topic) => Render();

        void CircleSelected(PrivAppHost host) => BaseProfile.LoadCircleMembers();

        void InviteSent(InviteModel invite) => Render();

        void Render()
        {
            if (_webBrowser == null || BaseValues.CurrentHost == null)
                return;
            var topic = BaseValues.CurrentTopic?.Topic;
            // No topic, any type other than a regular topic, or the circle's default channel all
            // show the circle. Only a regular non-default topic lists its own members.
            _isCircle = topic == null || topic.Type != eNums.TypeTopic.Topics || topic.IsDefaultChannel;
            _members = _isCircle ? BaseMember.LoadMembers() : BaseMember.LoadCurrentTopicMembers();
            var html = new StringBuilder($"<h3>{Text(_isCircle ? BaseValues.CircleName : topic.DisplayName)}</h3>" + (_isCircle ? Button("invite", "", "Invite a member") : ""));
            for (int i = 0; i < _members.Count; i++)
            {
                var m = _members[i];
                // Each row carries data-a='member' and its index as data-id. The thumbnail is
                // embedded as base64 PNG data.
                html.Append($"<div class='row' data-a='member' data-id='{i}'><img width='32' height='32' src='data:image/png;base64,{Text(m.Profile.ThumbnailString)}'> <b>{Text(m.Name)}</b> "
                    + $"<span class='muted'>{Text(m.Permissions)} &middot; {Text(m.IsInvite ? m.Status : m.LastSeenDateTime)}</span></div>");
            }
            Show(_webBrowser, html.ToString());
        }

        void Clicked(string action, string id, string text)
        {
            // The invite button is the only action with its own branch, so every other click is
            // taken as a member row.
            if (action == "invite")
            {
                _dialogService.ShowDialog(BaseNavigation.Dialogs.CircleInviteNewMember, null, null);
                return;
            }
            // The id is the row's index in the list from the most recent Render, so "2" picks the
            // third member.
            BaseMember.MemberModelToShow = _members[int.Parse(id)];
            _dialogService.ShowDialog(_isCircle ? BaseNavigation.Dialogs.CircleShowMemberDetails : BaseNavigation.Dialogs.ShowMemberDetails, null, null);
        }
    }
}
