/*
 * Draws the topic header as HTML in a WebView2. It shows the current topic's name, one button per
 * TopicTabEnum value with its badge count, the inbox count, and Profile and Help buttons. Its
 * state is the selected tab, one badge count per tab and the inbox count; events update these and
 * redraw. A tab click publishes the tab change and sends the dashboard region to the matching
 * view. Profile and Help open context menus that the view supplies through the two properties,
 * whose setters fill them with items.
 */
using ClientWPF.Base;
using ClientWPF.Models;
using Microsoft.Web.WebView2.Wpf;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;
using Prism.Services.Dialogs;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Windows.Controls;
using static ClientWPF.ViewModels.Message.MessagePage;

namespace ClientWPF.ViewModels.Topic
{
    /// <summary>
    /// The current topic's name and its tabs with their counts; a tab shows its view in the
    /// dashboard region. The name opens EditTopic; Profile and Help open their menus.
    /// </summary>
    public class TopicTabsHeaderHtmlViewModel : BindableBase
    {
        /// <summary>
        /// Indexed by the tab's enum number, so its order must match TopicTabEnum: the view for tab
        /// n is TabViews[n].
        /// </summary>
        static readonly string[] TabViews = { BaseNavigation.ThreadTabsRegions.LoungeListMessageHtmlView, BaseNavigation.ThreadTabsRegions.ThreadListHtmlView,
            BaseNavigation.ThreadTabsRegions.FileListHtmlView, BaseNavigation.ThreadTabsRegions.MemberListHtmlView };

        /// <summary>
        /// Maps menu text to the dialog it opens; the ContextMenuProfile setter turns each entry
        /// into a menu item.
        /// </summary>
        static readonly Dictionary<string, string> ProfileDialogs = new Dictionary<string, string>
        {
            { "Profile", BaseNavigation.Dialogs.Profiles }, { "My devices", BaseNavigation.Dialogs.MyDevices }, { "Notifications and interface", BaseNavigation.Dialogs.NotificationSettings }
        };

        /// <summary>
        /// Maps menu text to the web address that its item opens.
        /// </summary>
        static readonly Dictionary<string, string> HelpLinks = new Dictionary<string, string>
        {
            { "Getting started", BaseConstants.WebSiteGettingStarted }, { "Introduction", BaseConstants.WebSiteCircleIntroduction },
            { "Managing topics", BaseConstants.WebSiteJoiningPublicTopics }, { "Public and private topics", BaseConstants.WebSitePublicVsPrivateTopics },
            { "Threads", BaseConstants.WebSiteLearnMoreAboutHowToUseThreads }, { "Files", BaseConstants.WebSiteLearnMoreAboutHowToUseFiles }
        };

        readonly IRegionManager _regionManager;
        readonly IDialogService _dialogService;
        WebView2 _webBrowser;
        TopicTabEnum _tab = TopicTabEnum.Threads;
        /// <summary>
        /// Holds one count per tab, indexed by the tab's enum number. It has four slots, so
        /// TopicTabEnum values must stay within 0 to 3 for Render and Badge.
        /// </summary>
        readonly int[] _badges = new int[4];
        int _inbox;

        public TopicTabsHeaderHtmlViewModel(IRegionManager regionManager, IDialogService dialogService, IEventAggregator eventAggregator)
        {
            _regionManager = regionManager;
            _dialogService = dialogService;
            eventAggregator.GetEvent<TopicSelectedEvent>().Subscribe(topic => Render());
            eventAggregator.GetEvent<UpdateTopicNameEvent>().Subscribe(Render);
            // The selected tab changes only through this event, including the tab clicks this
            // header publishes itself, so the bold button always follows the latest change.
            eventAggregator.GetEvent<TopicTabChangedEvent>().Subscribe(tab => { _tab = tab; Render(); });
            // Only Threads, Files and Members get badge events here; any other tab keeps a count
            // of 0 and is drawn without a number.
            eventAggregator.GetEvent<UpdateThreadBadgeEvent>().Subscribe(n => Badge(TopicTabEnum.Threads, n));
            eventAggregator.GetEvent<UpdateFileBadgeEvent>().Subscribe(n => Badge(TopicTabEnum.Files, n));
            eventAggregator.GetEvent<UpdateMembersBadgeEvent>().Subscribe(n => Badge(TopicTabEnum.Members, n));
            eventAggregator.GetEvent<UpdateInboxBadgeEvent>().Subscribe(n => { _inbox = n; Render(); });
        }

        ContextMenu _contextMenuProfile;
        public ContextMenu ContextMenuProfile
        {
            get => _contextMenuProfile;
            // The view assigns the menu; the setter adds one item per ProfileDialogs entry, each
            // opening its dialog with no parameters and ignoring the result.
            set
            {
                _contextMenuProfile = value;
                foreach (var item in ProfileDialogs)
                    value.Items.Add(new MenuItem { Header = item.Key, Command = new DelegateCommand(() => _dialogService.ShowDialog(item.Value, null, r => { })) });
            }
        }

        ContextMenu _contextMenuHelp;
        public ContextMenu ContextMenuHelp
        {
            get => _contextMenuHelp;
            set
            {
                _contextMenuHelp = value;
                // Each item opens its address through Process.Start.
                foreach (var item in HelpLinks)
                    value.Items.Add(new MenuItem { Header = item.Key, Command = new DelegateCommand(() => Process.Start(item.Value)) });
            }
        }

        /// <summary>
        /// Called by the view once the browser's core exists.
        /// </summary>
        public void InitializeWebBrowser(WebView2 webBrowser)
        {
            _webBrowser = webBrowser;
            OnClick(webBrowser, Clicked);
            Render();
        }

        void Badge(TopicTabEnum tab, int count)
        {
            // Stores the count and redraws; a count of 0 hides the tab's number.
            _badges[(int)tab] = count;
            Render();
        }

        void Render()
        {
            // The name carries action "edit", so clicking it reaches the edit case in Clicked.
            var html = new StringBuilder($"<b data-a='edit'>{Text(BaseValues.CurrentTopic?.Topic.DisplayName)}</b> ");
            foreach (TopicTabEnum tab in Enum.GetValues(typeof(TopicTabEnum)))
            {
                // Example: a badge of 3 on Files draws "Files (3)"; 0 draws just "Files".
                string badge = _badges[(int)tab] > 0 ? $" ({_badges[(int)tab]})" : "";
                html.Append($"<button data-a='tab' data-id='{tab}'{(tab == _tab ? " style='font-weight:bold'" : "")}>{tab}{badge}</button> ");
            }
            html.Append($"<span class='muted'>Inbox {_inbox}</span> " + Button("profile", "", "Profile") + Button("help", "", "Help"));
            Show(_webBrowser, html.ToString());
        }

        void Clicked(string action, string id, string text)
        {
            switch (action)
            {
                case "tab":
                    // The id is the enum name that Render wrote, so parsing it back finds the tab
                    // for any button this header drew.
                    var tab = (TopicTabEnum)Enum.Parse(typeof(TopicTabEnum), id);
                    BaseNotifications.PublishTopicTabChanged(tab);
                    // Publishing first lets this header and other listeners mark the new tab. The
                    // region then shows the view at the tab's index in TabViews.
                    BaseNavigation.NavigateThreadTabsRegions(_regionManager, TabViews[(int)tab], null);
                    break;
                case "profile":
                    ContextMenuProfile.IsOpen = true;
                    break;
                case "help":
                    ContextMenuHelp.IsOpen = true;
                    break;
                case "edit":
                    // Only regular topics can be edited; for other topic types, or with no topic
                    // selected, the name click does nothing. The header redraws after the dialog
                    // closes, whatever its result, so a new name shows.
                    if (BaseValues.CurrentTopic?.Topic.Type == eNums.TypeTopic.Topics)
                        _dialogService.ShowDialog(BaseNavigation.Dialogs.EditTopic, new DialogParameters { { "Topic", BaseValues.CurrentTopic } }, r => Render());
                    break;
            }
        }
    }
}
