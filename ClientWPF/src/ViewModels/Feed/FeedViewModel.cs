/*
 * Shows the feed of other members' mentions for all circles. On navigation it keeps each circle's
 * previous read time, then sets it to now and starts a search. Results arrive through
 * FeedSearchDoneEvent: entries newer than their circle's previous read time are marked new, and
 * the list is replaced on the UI thread. Dismissing an entry marks it and searches again.
 */
using ClientWPF.Base;
using ClientWPF.Models;
using PAClientShared;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace ClientWPF.ViewModels.Feed
{
    /// <summary>
    /// The other members' messages that mention this member, in every circle; the ones after the
    /// last visit are marked new.
    /// </summary>
    public class FeedViewModel : BindableBase, INavigationAware
    {
        /// <summary>
        /// The read times from before this visit, by circle ID; used only to mark entries new.
        /// </summary>
        Dictionary<string, DateTime> _lastRead = new Dictionary<string, DateTime>();

        public FeedViewModel(IEventAggregator eventAggregator)
        {
            eventAggregator.GetEvent<FeedSearchDoneEvent>().Subscribe(FeedSearchDone);
        }

        public string FilterText { get; set; }

        /// <summary>
        /// The single filter; its selection decides whether dismissed entries are included.
        /// </summary>
        public List<FeedFilterObject> Filters { get; } = new List<FeedFilterObject> { new FeedFilterObject { Name = "Show dismissed" } };

        List<Models.Feed> _feedList = new List<Models.Feed>();
        public List<Models.Feed> FeedList { get => _feedList; set => SetProperty(ref _feedList, value); }

        DelegateCommand _filterCommand;
        public DelegateCommand FilterCommand => _filterCommand ?? (_filterCommand = new DelegateCommand(Load));

        DelegateCommand<Models.Feed> _dismissCommand;
        public DelegateCommand<Models.Feed> DismissCommand => _dismissCommand ?? (_dismissCommand = new DelegateCommand<Models.Feed>(Dismiss));

        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            var hosts = ClientShared.Instance.GetPrivAppHosts();
            // Read before the times are overwritten, or every entry would look old.
            _lastRead = hosts.ToDictionary(h => h.AppID, h => BaseFeed.GetLastMentionFeedReadDate(h));
            hosts.ForEach(h => BaseFeed.SetLastMentionFeedReadDate(h, DateTime.UtcNow));
            Load();
        }

        public bool IsNavigationTarget(NavigationContext navigationContext) => true;

        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
        }

        void Load()
        {
            // Only starts the search; results come back through FeedSearchDone.
            BaseFeed.GetFeedObjects(FilterText ?? string.Empty, Filters[0].IsSelected);
        }

        void Dismiss(Models.Feed feed)
        {
            BaseFeed.SetFeedObjectAsDismissed(feed);
            Load();
        }

        void FeedSearchDone()
        {
            var list = BaseFeed.LastSearchObjectsList;
            // Example: a circle last read at 09:00 marks an entry from 09:30 new and one from
            // 08:00 not; an entry from a circle with no stored time is never new.
            list.ForEach(f => f.IsNew = _lastRead.TryGetValue(f.QueryResultEntry.paqre_AppID, out DateTime read) && f.Date > read);
            // The list is assigned on the UI thread because the search event may arrive on another
            // thread.
            Application.Current.Dispatcher.Invoke(() => FeedList = list);
        }
    }
}
