/*
 * Runs full-text searches on a background task and publishes only the newest search's results.
 * Each call stamps a new SearchId under m_searchLock and sets IsWorking. The task queries the
 * index and converts the entries to SearchObject. It then compares its own ID with SearchId before
 * storing results in LastSearchObjectsList or LastFeedSearchObjectsList and raising the finish
 * notification. ResultsCount and IsWorking change under the same lock, and a faulting search
 * clears IsWorking only while it is still the latest.
 */
using ClientWPF.Models;
using MessagesPCL;
using PAClientShared;
using System;
using System.Collections.Generic;
using static PAClientShared.PaSearchGlobal;

namespace ClientWPF.Base
{
    public class BaseSearch
    {
        #region Members

        private static IPALog m_log = null;
        /// <summary>
        /// The logger is created on first use and reused afterwards.
        /// </summary>
        private static IPALog log
        {
            get
            {
                if (m_log == null)
                {
                    m_log = Logging.GetClassLogger("");
                }

                return m_log;
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Passed to the index search as the maximum number of entries returned.
        /// </summary>
        public static int MaxNumberResults { get; set; } = 200;
        public static string SearchId = string.Empty;
        private static readonly object m_searchLock = new object();
        public static int ResultsCount { get; set; }
        private static bool _isWorking = false;
        public static bool IsWorking
        {
            get => _isWorking;
            set { _isWorking = value; }
        }

        // This is the latest list of search results, in the order returned.
        public static List<SearchObject> LastSearchObjectsList { get; set; } = new List<SearchObject>();

        // This is the latest list of feed search results, in the order returned.
        public static List<SearchObject> LastFeedSearchObjectsList { get; set; } = new List<SearchObject>();

        public static SearchObject ObjectToShow { get; set; }

        #endregion

        #region Functions


        /// <summary>
        /// Returns before the task finishes, handing back the list held at that moment. Reassigning
        /// SearchResults inside the task does not reach the caller, so results are read from the
        /// Last lists after the finish notification.
        /// </summary>
        public static List<SearchObject> SearchObjectsUsingLucene(string searchText, bool joinedTopicsOnly = true, bool isFeed = false)
        {
            List<SearchObject> SearchResults = new List<SearchObject>();

            try
            {
                var searchIdForThisSearch = string.Empty;
                // One lock object for every search, so SearchId and the state fields change
                // together.
                lock (m_searchLock)
                {
                    SearchId = Guid.NewGuid().ToString();
                    searchIdForThisSearch = SearchId;
                    // IsWorking stays true across overlapping searches. Each new call sets it, and
                    // a superseded search returns without clearing it.
                    IsWorking = true;
                    ResultsCount = 0;
                }
                PaTaskFactory.StartNew(() =>
                {
                    log.InfoFormat("{0} searchStr is -->{1}<--  mutex {2}", EH.MethodName(), searchText, searchIdForThisSearch);

                    List<PaQueryResultEntry> queryResults = Instance.LuceneSearch.SearchLucene(searchText, MaxNumberResults, joinedTopicsOnly);
                    // Called with a fresh dtoResult on the raw entries, before they are converted.
                    PopulateTransientPropertiesForSearchResults(new dtoResult(), queryResults);
                    List<SearchObject> SearchResultsTemp = new List<SearchObject>();
                    foreach (PaQueryResultEntry item in queryResults)
                    {
                        var obj = SearchObject.FromPaQueryResultEntry(item);

                        SearchResultsTemp.Add(obj);
                    }
                    bool discardResult = false;
                    lock (m_searchLock)
                    {
                        // Example: searches A and B start in that order. If A finishes after B was
                        // stamped, A's ID differs from SearchId and A's results are dropped.
                        discardResult = searchIdForThisSearch != SearchId;
                    }
                    if (discardResult)
                    {
                        log.InfoFormat("{0} is discarding search results since newer search is in progress", EH.MethodName());
                        return;
                    }
                    SearchResults = SearchResultsTemp;
                    if (isFeed)
                    {
                        LastFeedSearchObjectsList = SearchResultsTemp;
                    }
                    else
                    {
                        LastSearchObjectsList = SearchResultsTemp;
                    }

                    BaseNotifications.PublishSearchDidFinishWithResults();

                    lock (m_searchLock)
                    {
                        // Reached only by a search that was not discarded, so a superseded search
                        // never overwrites the newer search's count.
                        ResultsCount = SearchResultsTemp.Count;
                        IsWorking = false;
                    }
                }).ContinueWith(t =>
                {
                    // A search that throws is logged and, while still the latest, stops working.
                    EH.StdLogException(log, t.Exception);
                    lock (m_searchLock)
                    {
                        if (searchIdForThisSearch == SearchId) IsWorking = false;
                    }
                }, System.Threading.Tasks.TaskContinuationOptions.OnlyOnFaulted);
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex);
            }
            return SearchResults;
        }

        #endregion
    }
}
