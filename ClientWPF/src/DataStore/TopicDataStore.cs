using ClientWPF.Base;
using ClientWPF.Models;
using PAClientShared;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ClientWPF.DataStore
{
    /// <summary>
    /// The joined topics of the current circle (chat rooms left out) and the selected one; the
    /// topic list reads them again each time, the thread views use the last ones read.
    /// </summary>
    public class TopicDataStore
    {
        private CircleModel _circle;
        private List<TopicModel> _topics;

        public TopicModel TopicSelected { get; private set; }

        public TopicDataStore(CircleModel circle)
        {
            _circle = circle;
        }

        public Task SetCurrentHostAsync(PrivAppHost host)
        {
            if (host != _circle?.Host)
            {
                _circle = new CircleModel(host);
                _topics = null;
                TopicSelected = null;
            }
            return Task.CompletedTask;
        }

        public void LoadDataStore()
        {
            _topics = _circle.Host.GetChannelsList()
                .Where(t => t.isJoined || t.TopicForJSInfo.IsDefaultChannel)
                .Select(t => new TopicModel(t))
                .Where(t => t.TopicMergedSettings?.PublicSettings.AdditionalDataJson != BaseChat.IdentifieChatRoom)
                .ToList();
        }

        public IEnumerable<TopicModel> AllJoinedTopicsFromCurrentCircle
        {
            get
            {
                if (_topics == null)
                {
                    LoadDataStore();
                }
                return _topics;
            }
        }

        /// <summary>
        /// The rows of the topic list, with the topics read again: the inbox, all topics, starred,
        /// the section titles, the joining row, the topics, then manage and add; the list view
        /// filters them by mode.
        /// </summary>
        public IEnumerable<TopicModel> AllJoinedTopicsListFromCurrentCircle
        {
            get
            {
                LoadDataStore();
                return new[] { BaseTopic.TOPIC_INBOX, BaseTopic.TOPIC_ALL_JOINED, BaseTopic.TOPIC_STARRED, BaseTopic.TOPIC_TITLE_JOINED, BaseTopic.TOPIC_TITLE_NO_ARROW, BaseTopic.TOPIC_JOINING }
                    .Concat(_topics)
                    .Concat(new[] { BaseTopic.TOPIC_MANAGE, BaseTopic.TOPIC_ADD });
            }
        }

        public void SetTopicSelected(TopicModel topic)
        {
            TopicSelected = topic;
        }

        /// <summary>
        /// Counts the inbox again for its row.
        /// </summary>
        public void SetTopicInboxUpdate()
        {
            BaseInbox.ForceReload = true;
            BaseTopic.TOPIC_INBOX.Topic.UnreadCount = BaseInbox.GetThreadModels(_circle.Host).Count;
        }
    }
}
