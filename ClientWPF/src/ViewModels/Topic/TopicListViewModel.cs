/*
 * Keeps a Prism view model's topic list in step with the current circle's joined topics. Events
 * from the event aggregator and user actions all end in PopulateList, which filters the shared
 * TopicDataStore list by basic or advanced mode, the topic-visibility toggle and the joining
 * state, then swaps in a new collection on the UI thread. The TopicSelected setter sorts each pick
 * by topic type: real topics are stored and their threads loaded, action rows open dialogs, and
 * title rows are ignored. The IsPopulating flag keeps selection changes out while the list is
 * rebuilt.
 */
using ClientWPF.Base;
using ClientWPF.Models;
using ClientWPF.Views.Topic;
using PAClientShared;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services.Dialogs;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using TypeTopic = ClientWPF.eNums.TypeTopic;


namespace ClientWPF.ViewModels.Topic
{
    public class TopicListViewModel : BindableBase, IDestructible
    {
        IEventAggregator _eventAggregator;

        IDialogService _dialogService;

        ObservableCollection<TopicModel> _topicList;
        public ObservableCollection<TopicModel> TopicList
        {
            get { return _topicList; }
            set { SetProperty(ref _topicList, value); }
        }

        /// <summary>
        /// Local copy of BaseStates.Instance.IsTopicsVisible, taken in the constructor and written
        /// back to it whenever it changes.
        /// </summary>
        bool _isTopicsVisible;

        public TopicListViewModel(IDialogService dialogService, IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
            _dialogService = dialogService;

            // Subscriptions come before the first PopulateTopics call, so events published from
            // then on also rebuild the list.
            _eventAggregator.GetEvent<PopulateTopicEvent>().Subscribe(PopulateTopics);
            _eventAggregator.GetEvent<PopulateTopicNamesEvent>().Subscribe(PopulateList);
            _eventAggregator.GetEvent<TopicNewTopicCreatedEvent>().Subscribe(NewTopicCreated);

            _eventAggregator.GetEvent<TopicJoinedOrLeavedEvent>().Subscribe(TopicJoinedOrLeaved);
            _eventAggregator.GetEvent<BasicAdvancedInterfaceUpdatedEvent>().Subscribe(BasicAdvancedInterfaceUpdated);
            _isTopicsVisible = BaseStates.Instance.IsTopicsVisible;
            PopulateTopics(BaseCircle.GetCircleFromAppHost(BaseValues.CurrentHost));

            // Prefers the topic with this fixed ID and otherwise takes the first row. If that row
            // is a Title, the setter ignores it and nothing is selected.
            TopicSelected = TopicList.FirstOrDefault(t => t.Topic.TopicID == "87654321-a314-4202-b959-c981a6bc3c24") ?? TopicList.FirstOrDefault();

        }

        private void TopicJoinedOrLeaved(TopicModel topicModel)
        {
            PopulateList();
        }

        void NewTopicCreated(TopicModel topicModel)
        {
            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
            { 
                // Writes the backing field directly, so no change notification is raised and the
                // topic store is not touched before the list is rebuilt.
                _topicSelected = new TopicModel(true);

                PopulateTopics(BaseCircle.GetCircleFromAppHost(BaseValues.CurrentHost));
            }));                   
        }

        void PopulateTopics(CircleModel circleModel)
        {
            PopulateList();
            // Another circle leaves the store with no selection: its first topic row is selected.
            if (BaseValues.TopicDataStore.TopicSelected == null) TopicSelected = TopicList.FirstOrDefault(t => t.Topic.Type == TypeTopic.InBox || t.Topic.Type == TypeTopic.Topics);
        }

        /// <summary>
        /// While true, the TopicSelected setter drops every assignment, so a selection pushed
        /// during the collection swap cannot reach the store.
        /// </summary>
        private bool IsPopulating
        {
            get; set;
        } = false;

        TopicModel _topicSelected;
        public TopicModel TopicSelected
        {
            get => _topicSelected;
            set
            {                
                // Null values, topics with no Topic, Title rows and JoiningTopics rows are
                // ignored, so the current selection stays. This is how a failed FirstOrDefault
                // lookup elsewhere leaves the selection unchanged.
                if (IsPopulating == false && value != null && value.Topic != null && value.Topic.Type != TypeTopic.Title && value.Topic.Type != TypeTopic.JoiningTopics)
                {
                    // Only these four types become the stored selection. Any other type, such as
                    // JoinATopic or AddATopic, runs its action without replacing _topicSelected,
                    // so the row behaves like a button.
                    if (value.Topic.Type == TypeTopic.Topics || value.Topic.Type == TypeTopic.InBox || value.Topic.Type == TypeTopic.Starred || value.Topic.Type == TypeTopic.AllTopics)
                    {
                        SetProperty(ref _topicSelected, value);

                        // Skips the store update and thread reload when the store already holds
                        // this topic. Dialog callbacks rely on this when they assign TopicSelected
                        // from the store itself.
                        if (BaseValues.TopicDataStore.TopicSelected != value)
                        {
                            BaseValues.TopicDataStore.SetTopicSelected(value);
                            BaseValues.SetCurrentTopic(value);

                            if (value != null)
                            {
                                if (value != null && value.Topic != null && value.Topic.Type != TypeTopic.Title && value.Topic.Type != TypeTopic.JoiningTopics)
                                { 
                                    BaseValues.ThreadDataStore.LoadDataStore();
                                }

                                TopicSelectedAction(value);
                            }
                        }
                    }
                    else
                    {
                        TopicSelectedAction(value);
                    }
                }
            }
        }

        void PopulateList()
        {
            // The list is built into a fresh collection and assigned as a whole, rather than
            // changing the bound collection in place.
            ObservableCollection<TopicModel> finalList;

            IsPopulating = true;

            try
            {
                
                // Get the joinedTopics
                IEnumerable<TopicModel> joinedTopics = BaseValues.TopicDataStore.AllJoinedTopicsListFromCurrentCircle;

                if (!_isTopicsVisible)
                {
                    // In case the app has just open and the user is in simple or Advanced mode, only show the specific topics
                    if (!BaseStates.Instance.IsAdvancedModeEnabled)
                    {
                        // In basic mode the hidden state is never kept: it is cleared both here
                        // and in the shared state.
                        _isTopicsVisible = true;
                        BaseStates.Instance.IsTopicsVisible = true;
                    }
                    else
                    {
                        // In advanced mode with topics hidden, only the rows of type Topics are
                        // dropped. Title, InBox and the other rows stay.
                        joinedTopics = joinedTopics.Where(w => w.Topic.Type != TypeTopic.Topics);
                    }
                }

                // Clean the topics to the final list
                if (!BaseStates.Instance.IsAdvancedModeEnabled)
                {
                    // Filter the specific topics
                    joinedTopics = joinedTopics.Where(w => w.Topic.Type != TypeTopic.InBox && 
                                                w.Topic.Type != TypeTopic.Starred && 
                                                w.Topic.Type != TypeTopic.AllTopics &&
                                                w != BaseTopic.TOPIC_TITLE_JOINED);
                }
                else
                {
                    // Each filter wraps the previous one lazily, and the query runs only when
                    // finalList is built. For example, in advanced mode with joining off, the
                    // result drops TOPIC_TITLE_NO_ARROW and TOPIC_JOINING but keeps
                    // TOPIC_TITLE_JOINED.
                    joinedTopics = joinedTopics.Where(w => w != BaseTopic.TOPIC_TITLE_NO_ARROW );
                }

                // Show or not the joining arrow
                if (BaseValues.IsJoiningTopics)
                {
                    // Filter the title NoArrow and Title - Joined
                    joinedTopics = joinedTopics.Where(w => w != BaseTopic.TOPIC_TITLE_NO_ARROW && w != BaseTopic.TOPIC_TITLE_JOINED);
                }
                else
                {
                    joinedTopics = joinedTopics.Where(w => w != BaseTopic.TOPIC_JOINING);
                }

                finalList = new ObservableCollection<TopicModel>(joinedTopics);

                // Put or not the indicator icon
                TopicModel titleTopic = finalList.FirstOrDefault(f => f.Topic.Type == TypeTopic.Title && f.Topic.NameImage.NotNullEmpty());
                // This changes the shared Title topic model itself: a down arrow when topics are
                // visible, an up arrow when they are hidden. Title rows with an empty NameImage
                // are left alone.
                if (titleTopic != null) titleTopic.Topic.NameImage = _isTopicsVisible ? "pack://application:,,,/Images/arrow - down.png" : "pack://application:,,,/Images/arrow - up.png";

                // The assignment runs on the UI dispatcher because PopulateList is also called
                // from event handlers. When it is already called from the UI thread, as in
                // NewTopicCreated, Invoke runs the assignment at once.
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() => { TopicList = finalList; }));


                IsPopulating = false;
            }
            catch (Exception ex)
            {
                App.log.Error(EH.MethodName("PopulateList") + " - " + ex.Message);
                EH.StdLogException(App.log, ex);

                BaseNotifications.PublishErrorShowMessage(ex.Message);

                // The flag is reset on failure too; otherwise every later selection would be
                // dropped.
                IsPopulating = false;
            }
        }

        void BasicAdvancedInterfaceUpdated()
        {
            PopulateList();

            // Switching to basic mode removes the InBox, AllTopics and Starred rows, so a
            // selection on one of them is moved to the fixed-ID topic. If that topic is missing,
            // null is assigned and the old selection stays.
            if (!BaseStates.Instance.IsAdvancedModeEnabled && TopicSelected != null)
            {
                switch (TopicSelected.Topic.Type)
                {
                    case TypeTopic.InBox:
                    case TypeTopic.AllTopics:
                    case TypeTopic.Starred:
                      TopicSelected = TopicList.FirstOrDefault(t => t.Topic.TopicID == "87654321-a314-4202-b959-c981a6bc3c24");
                      break;
                }
            }
        }

        private void TopicSelectedAction(TopicModel value)
        {
            try
            {
                switch (value.Topic.Type)
                {                   
                    case TypeTopic.JoinATopic:
                        // Blocks re-entry while a dialog opened from this branch is still showing.
                        // The flag is set before ShowDialog and flipped back after it returns.
                        if (IsJoining) break;

                        IsJoining = !IsJoining;
                        
                        if (BaseStates.Instance.ManageTopicsNotShowAgain)
                        {
                            // Depending on the ManageTopicsNotShowAgain flag, the JoinATopic
                            // dialog or the ManageTopics dialog opens.
                            _dialogService.ShowDialog("JoinATopic", null, r =>
                            {
                                RaisePropertyChanged("TopicList");
                                IsSelectedListBottom = false;

                                if (BaseStates.Instance.IsAdvancedModeEnabled)
                                {
                                    // Advanced mode falls back to the inbox. Basic mode takes the
                                    // first Topics row, which may be null if none is joined.
                                    BaseValues.TopicDataStore.SetTopicSelected(BaseTopic.TOPIC_INBOX);
                                }
                                else
                                {
                                    BaseValues.TopicDataStore.SetTopicSelected(TopicList.FirstOrDefault(f => f.Topic.Type == TypeTopic.Topics));
                                }

                                BaseValues.CurrentTopic = BaseValues.TopicDataStore.TopicSelected;

                                BaseValues.ThreadDataStore.LoadDataStore();
                                
                                // The store already holds this value, so the setter only updates
                                // the bound property. The threads were reloaded just above.
                                TopicSelected = BaseValues.TopicDataStore.TopicSelected;
                            });
                        }
                        else
                        {
                            _dialogService.ShowDialog("ManageTopics", null, r =>
                            {
                                RaisePropertyChanged("TopicList");
                                IsSelectedListBottom = false;

                                TopicSelected = BaseValues.TopicDataStore.TopicSelected;
                            });
                        }

                        IsJoining = !IsJoining;

                        break;

                    case TypeTopic.AddATopic:
                        // Guests get an alert instead of the creation dialog.
                        if (BaseValues.MyProfile.RoleType == BaseRoles.RoleType.Guest)
                        {
                            BaseUtils.ShowAlert("Guest users cannot create Topics. If you need to create a Topic, please ask the Circle Owner.", "Permission denied");
                        }
                        else
                        {
                            _dialogService.ShowDialog("NewTopic", null, r =>
                            {
                                if (r.Parameters.ContainsKey("TopicAdded"))
                                {
                                    TopicModel topicAdded = r.Parameters.GetValue<TopicModel>("TopicAdded");

                                    // Looks the new topic up by ID in the current TopicList, which
                                    // the TopicNewTopicCreatedEvent handler may already have
                                    // rebuilt. If no row matches, null is assigned and the setter
                                    // ignores it.
                                    TopicSelected = TopicList.FirstOrDefault(f => f.TopicId == topicAdded?.TopicId);
                                }
                                else
                                {
                                    IsSelectedListBottom = false;
                                }
                            });
                        }

                        break;

                    case TypeTopic.Title:
                    case TypeTopic.JoiningTopics:
                        break;

                    default:
                        // Reached for the four selectable types passed on from the setter, and for
                        // any type not handled above. The current topic is set and the selection
                        // is published to other listeners.
                        BaseValues.SetCurrentTopic(value);

                        BaseNotifications.PublishTopicSelected(value);
                        break;
                }
            }
            catch (Exception ex)
            {
                EH.StdLogException(App.log, ex);
            }
        }

        bool _isSelectedListBottom;
        public bool IsSelectedListBottom
        {
            get { return _isSelectedListBottom; }
            set { SetProperty(ref _isSelectedListBottom, value); }
        }

        DelegateCommand<string> _topicSelectedCommand;
        public DelegateCommand<string> TopicSelectedCommand
        {
            // The command is created on first access and reused afterwards. Strings other than the
            // three handled cases do nothing.
            get =>
                _topicSelectedCommand ?? (_topicSelectedCommand = new DelegateCommand<string>(s =>
                {
                    switch (s)
                    {
                        case ("JoinATopic"):
                            _dialogService.ShowDialog("JoinATopic", null, r =>
                            {
                                IsSelectedListBottom = false;
                            });

                            break;

                        case ("NewTopic"):
                            _dialogService.ShowDialog("NewTopic", null, r =>
                            {
                                IsSelectedListBottom = false;
                            });

                            break;

                        case ("Archived"):
                            // "Archived" only resets the bottom-list flag and opens no dialog.
                            IsSelectedListBottom = false;
                            break;
                    }
                }));
        }

        bool IsJoining;

        public void Destroy()
        {
        }

        public void TopicTitleTaped()
        {
            try
            {
                // In basic mode tapping the title has no effect, because topics are always visible
                // there.
                if (!BaseStates.Instance.IsAdvancedModeEnabled) return;

                _isTopicsVisible = !_isTopicsVisible;
                BaseStates.Instance.IsTopicsVisible = _isTopicsVisible;

                PopulateList();

                // When topics have just been hidden, no Topics rows remain, so null is assigned
                // and the setter keeps the previous selection.
                TopicSelected = TopicList.FirstOrDefault(t => t.Topic.Type == TypeTopic.Topics);
            }
            catch (Exception ex)
            {
                App.log.Error(EH.MethodName("TopicTitleTaped") + " - " + ex.Message);
                EH.StdLogException(App.log, ex);
            }
        }
    }
}
