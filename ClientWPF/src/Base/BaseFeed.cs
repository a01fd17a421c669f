using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ClientWPF.Models;
using Newtonsoft.Json;
using PAClientShared;

namespace ClientWPF.Base
{
    public class BaseFeed
    {
        #region Properties
        /// <summary>
        /// The List of items that last search return
        /// </summary>
        public static List<Feed> LastSearchObjectsList { get; set; } = new List<Feed>();

        /// <summary>
        /// A Dictionary with Selected Items where the Key is the feedObject.SourceMsgID
        /// </summary>
        public static Dictionary<String, Feed> SelectedFeedObjectsDic { get; set; } = new Dictionary<String, Feed>();

        /// <summary>
        /// The limit of results the search query will return
        /// </summary>
        public static int MaxNumberResults { get; set; } = 200;

        public static int ResultsCount { get; set; } = 0;

        /// <summary>
        /// Unique Id of the last search
        /// </summary>
        public static String SearchId = String.Empty;

        /// <summary>
        /// Return true if it currently working on a search.
        /// </summary>
        public static Boolean IsWorking
        {
            get { return _isWorking; }
            set { _isWorking = value; }
        }
        private static Boolean _isWorking = false;

        /// <summary>
        /// The Feed object being shown meaning when a feed object message is being shown in the message pane.
        /// </summary>
        public static Feed ObjectToShow { get; set; } = null;
        #endregion


        public static bool SetLastMentionFeedReadDate(PrivAppHost host, DateTime dateTime)
        {
          return BaseInbox.SetLastReadDateForType(host, BaseInbox.InboxType.FeedObject, dateTime);
        }

        public static DateTime GetLastMentionFeedReadDate(PrivAppHost host)
        {
            return BaseInbox.GetForLastReadDateForType(host, BaseInbox.InboxType.FeedObject);
        }
        /// <summary>
        /// Given a search term it search for all entries on all pries in Q
        /// </summary>
        public static void GetFeedObjects(String searchText, Boolean showDismissed = false)
        {
            List<Feed> feedResults = new List<Feed>();
            try
            {
                Task.Factory.StartNew(() =>
                {
                    List<PrivAppHost> pHosts = ClientShared.Instance.GetPrivAppHosts();
                    int totalCircles = pHosts.Count;
                    // The batch size equals the host count, so each pass looks at every queued
                    // host once.
                    int maxThreads = totalCircles;
                    int circlesChecked = 0;

                    Queue<PrivAppHost> qHost = new Queue<PrivAppHost>();
                    // Hosts not yet started go back into the queue; the loop waits until every
                    // host has StartComplete before querying entries.
                    pHosts.ForEach(x => qHost.Enqueue(x));
                    while (qHost.Count > 0)
                    {
                        // pHosts is reused as the batch of started hosts; the original list is
                        // cleared.
                        pHosts.Clear();
                        for (int i = 0; i < maxThreads; i++)
                        {
                            if (qHost.Count == 0)
                            {
                                break;
                            }
                            PrivAppHost pah = qHost.Dequeue();
                            if (pah.StartComplete)
                            {
                                pHosts.Add(pah);
                            }
                            else
                            {
                                qHost.Enqueue(pah);
                            }
                        }
                        if (pHosts.Count == 0)
                        {
                            // If none were ready in this pass, it waits 2 seconds before checking
                            // again.
                            System.Threading.Thread.Sleep(2000);
                            continue;
                        }
                        Parallel.ForEach(pHosts, (pah) =>
                        {
                            circlesChecked++;
                        });
                    }

                    List<PaQueryResultEntry> results = NotificationHubGlobal.Instance.GetAllEntries(String.Empty, searchText, showDismissed);
                    string MasterProfileIDs = "";
                    foreach (var item in BaseValues.ListHosts)
                    {
                        var profile = item.MasterProfile();
                        if (profile != null)
                        {
                            // Builds "id1 OR id2 ...", with dashes removed from each ID; e.g. two
                            // profiles give " OR a1 OR b2", and Substring(4) drops the leading "
                            // OR ".
                            MasterProfileIDs += " OR " + profile.MasterProfileID.Replace("-", "");
                        }
                    }
                    if (MasterProfileIDs.Length > 0)
                    {
                        MasterProfileIDs = MasterProfileIDs.Substring(4);

                        // Do a search across all Circles to retrieve any active Instant Messaging channels
                        BaseSearch.SearchObjectsUsingLucene(MasterProfileIDs, false, true);
                    }

                    foreach (PaQueryResultEntry item in results)
                    {
                        try
                        {
                            // An entry that fails to convert is logged and skipped, so one bad
                            // entry does not drop the whole feed.
                            Feed obj = Feed.FromPaQueryResultEntry(item);
                            feedResults.Add(obj);
                        }
                        catch (Exception ex)
                        {
                            App.log.Error(EH.MethodName(nameof(GetFeedObjects)) + " - " + ex.Message);
                            EH.StdLogException(App.log, ex);
                        }
                    }
                    LastSearchObjectsList = feedResults;
                    BaseNotifications.PublishFeedSearchDone();
                }).ContinueWith(t =>
                {
                    // A retrieval or search that throws is logged, and the feed is still told the
                    // search is done; it keeps the last list.
                    EH.StdLogException(App.log, t.Exception);
                    BaseNotifications.PublishFeedSearchDone();
                }, TaskContinuationOptions.OnlyOnFaulted);
            }
            catch (Exception ex)
            {
                App.log.Error(EH.MethodName(nameof(GetFeedObjects)) + " - " + ex.Message);
                EH.StdLogException(App.log, ex);
            }

        }


        /// <summary>
        /// Remove the Feed Object from the Feed any recommendations will be removed as well.
        /// </summary>
        public static void SetFeedObjectAsDismissed(Feed feedObject)
        {
            // Dismissal is keyed by the entry's source message ID.
            NotificationHubGlobal.Instance.UserDismissedNotification(feedObject.QueryResultEntry.paqre_SourceMsgID);
        }
    }
}
