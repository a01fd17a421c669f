/*
 * Runs a text search and opens a chosen result. Search trims the text, shows a "Searching…" head
 * and starts BaseSearch.SearchObjectsUsingLucene. Results come back through
 * SearchDidFinishWithResultsEvent, and SearchDidFinish then copies
 * BaseSearch.LastSearchObjectsList on the UI thread. Choosing a result calls Open, which switches
 * to the result's circle if needed. It then opens a chat room directly, or selects the topic,
 * reloads its threads and navigates to a thread, the lounge list or the thread tabs.
 */
using ClientWPF.Base;
using ClientWPF.Models;
using PAClientShared;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace ClientWPF.ViewModels.Search
{
    /// <summary>
    /// A text searched in the joined topics of every circle; a result opens its chat, thread or topic.
    /// </summary>
    public class SearchViewModel : BindableBase
    {
        readonly IRegionManager _regionManager;

        public SearchViewModel(IRegionManager regionManager, IEventAggregator eventAggregator)
        {
            _regionManager = regionManager;
            eventAggregator.GetEvent<SearchDidFinishWithResultsEvent>().Subscribe(SearchDidFinish);
        }

        /// <summary>
        /// A plain property: the view writes into it and nothing here raises a change.
        /// </summary>
        public string SearchText { get; set; }

        List<SearchObject> _results = new List<SearchObject>();
        public List<SearchObject> Results { get => _results; set => SetProperty(ref _results, value); }

        SearchTitleHeadModel _head;
        public SearchTitleHeadModel Head { get => _head; set => SetProperty(ref _head, value); }

        DelegateCommand _searchCommand;
        /// <summary>
        /// Created on first use and reused after that.
        /// </summary>
        public DelegateCommand SearchCommand => _searchCommand ?? (_searchCommand = new DelegateCommand(Search));

        /// <summary>
        /// Acts as a click: setting it opens the result, and the getter always returns null, so
        /// nothing is held as selected here.
        /// </summary>
        public SearchObject SelectedResult
        {
            get => null;
            set => Open(value);
        }

        void Search()
        {
            if (string.IsNullOrWhiteSpace(SearchText))
            {
                // Blank text clears the results and the head instead of starting a search.
                Results = new List<SearchObject>();
                Head = null;
                return;
            }
            Head = new SearchTitleHeadModel { Title = SearchText.Trim(), NumberResult = "Searching…" };
            BaseSearch.SearchObjectsUsingLucene(SearchText.Trim());
        }

        void SearchDidFinish()
        {
            // Invoke runs this block on the UI dispatcher and waits until it finishes.
            Application.Current.Dispatcher.Invoke(() =>
            {
                // A null head means the search was cleared in the meantime, so late results are
                // dropped.
                if (Head == null) return;
                Results = BaseSearch.LastSearchObjectsList;
                Head = new SearchTitleHeadModel { Title = Head.Title, NumberResult = Results.Count + " results" };
            });
        }

        void Open(SearchObject result)
        {
            PaQueryResultEntry e = result?.QueryResultEntry;
            // Stops here if the result or its entry is null, or if no host has the entry's app ID.
            PrivAppHost host = e == null ? null : ClientShared.Instance.GetPrivappHostByID(e.paqre_AppID);
            if (host == null) return;
            BaseSearch.ObjectToShow = result;
            // Switches circle only when the result's host differs from the current one, and
            // publishes the switch.
            if (host.AppID != BaseValues.CurrentHost?.AppID)
            {
                BaseValues.SetCurrentHost(host);
                BaseNotifications.PublishCreatedOrJoinOrSelectedCircle(host);
            }
            // A topic whose AdditionalDataJson equals BaseChat.IdentifieChatRoom is opened as a
            // chat by its channel ID, skipping the topic and thread steps.
            if (host.GetMergedTopicByID(e.paqre_ChannelID)?.PublicSettings.AdditionalDataJson == BaseChat.IdentifieChatRoom)
            {
                BaseChat.OpenChat(_regionManager, e.paqre_ChannelID);
                return;
            }
            // Only the joined topics of the circle that is now current can be opened. Any other
            // result does nothing.
            TopicModel topic = BaseValues.TopicDataStore.AllJoinedTopicsFromCurrentCircle.FirstOrDefault(t => t.TopicId == e.paqre_ChannelID);
            if (topic == null) return;
            BaseValues.TopicDataStore.SetTopicSelected(topic);
            BaseValues.SetCurrentTopic(topic);
            // The thread store is reloaded after the topic is set and before the thread lookup
            // below.
            BaseValues.ThreadDataStore.LoadDataStore();
            // Only thread results name a thread: its ID is paqre_Context, or paqre_SourceMsgID
            // when the context is empty. Every other type leaves threadID null.
            string threadID = e.paqre_PaObjectType != SearchObjectType.ContextThread ? null : string.IsNullOrEmpty(e.paqre_Context) ? e.paqre_SourceMsgID : e.paqre_Context;
            ThreadModel thread = BaseValues.ThreadDataStore.ThreadModels.FirstOrDefault(t => t.Thread.MsgID == threadID);
            BaseNotifications.PublishTopicSelected(topic);
            if (thread != null) BaseValues.SetCurrentThread(thread);
            // Navigates to the thread view when a thread was found, to the lounge list for
            // question-and-answer results, and to the thread tabs view otherwise.
            BaseNavigation.NavigateThreadTabsRegions(_regionManager, thread != null ? BaseNavigation.ThreadTabsRegions.ThreadHtmlView
                : e.paqre_PaObjectType == SearchObjectType.ContextQuestionAnswer ? BaseNavigation.ThreadTabsRegions.LoungeListMessageHtmlView
                : BaseNavigation.Regions.ThreadTabsHtmlView, null);
        }
    }
}
