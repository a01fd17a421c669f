/*
 * Fills ThreadModels for the topic row selected in BaseValues.TopicDataStore, picking the source
 * by that row's type. It then publishes the thread count and a ready notice so views can read the
 * new list. Callers must select the topic before loading, since the selection is read here.
 */
using ClientWPF.Base;
using ClientWPF.Models;
using PAClientShared;
using System.Collections.Generic;
using System.Linq;

namespace ClientWPF.DataStore
{
    /// <summary>
    /// The threads of the selected topic row: a topic's own threads, or the inbox, starred or all
    /// joined topics of the current circle.
    /// </summary>
    public class ThreadDataStore
    {
        public List<ThreadModel> ThreadModels { get; private set; } = new List<ThreadModel>();

        public void LoadDataStore()
        {
            var host = BaseValues.CurrentHost;
            var topic = BaseValues.TopicDataStore.TopicSelected?.Topic;
            // With nothing selected, topic?.Type is null, which falls to the default case and an
            // empty list.
            switch (topic?.Type)
            {
                case eNums.TypeTopic.InBox:
                    // The inbox comes from BaseInbox's cache and is rebuilt only when that cache
                    // is stale.
                    ThreadModels = BaseInbox.GetThreadModels(host);
                    break;
                case eNums.TypeTopic.AllTopics:
                    ThreadModels = BaseThread.GetAllThreadsForAllTopicsForHost(host);
                    break;
                case eNums.TypeTopic.Starred:
                    ThreadModels = BaseThread.GetAllThreadsForAllTopicsForHost(host).Where(t => t.IsStarred).ToList();
                    break;
                case eNums.TypeTopic.Topics:
                    ThreadModels = new ThreadModel().PopulateFromPVThreads(PVThreads.GetThreadsOnTopic(host, topic.TopicID));
                    break;
                default:
                    ThreadModels = new List<ThreadModel>();
                    break;
            }
            // Both notices go out for every case, including the empty default, with the badge
            // first.
            BaseNotifications.PublishUpdateThreadBadge(ThreadModels.Count);
            BaseNotifications.PublishThreadDataStoreReady();
        }
    }
}
