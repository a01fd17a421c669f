/*
 * Provides full-text search and a mention feed over the messages of every PrivAppHost that
 * ClientShared returns. LuceneSearch indexes content-type messages in memory. It loads a host's
 * stored messages the first time a search sees that host and picks up later ones through
 * MessageChanged. Hits are rebuilt from the stored message JSON into PaQueryResultEntry, whose
 * display fields PaSearchGlobal fills. NotificationHubGlobal builds the feed by scanning each
 * joined topic directly, not the index, and keeps dismissed IDs in a JSON list per circle.
 */
using Lucene.Net.Analysis.Standard;
using Lucene.Net.Documents;
using Lucene.Net.Index;
using Lucene.Net.QueryParsers.Classic;
using Lucene.Net.Search;
using Lucene.Net.Store;
using Lucene.Net.Util;
using MessagesPCL;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PAClientShared
{
    public enum SearchObjectType
    {
        /// <summary>
        /// The values mirror PaObjectType so a cast keeps their meaning; ContextThread is the
        /// literal 8, which PopulateTransientPropertiesForSearchResults describes itself instead of
        /// casting.
        /// </summary>
        ContextChannel = PaObjectType.ContextChannel,
        ContextDocument = PaObjectType.ContextDocument,
        ContextDocumentComment = PaObjectType.ContextDocumentComment,
        ContextChannelMessage = PaObjectType.ContextChannelMessage,
        ContextQuestionAnswer = PaObjectType.ContextQuestionAnswer,
        ContextThread = 8,
    }

    /// <summary>
    /// One message found by a search or listed in the feed. The _transient members are filled by
    /// PaSearchGlobal.PopulateTransientPropertiesForSearchResults.
    /// </summary>
    public class PaQueryResultEntry
    {
        /// <summary>
        /// Only these types are indexed by LuceneSearch and scanned for the feed.
        /// </summary>
        internal static readonly List<MessageTypes> ContentTypes = new List<MessageTypes>() { MessageTypes.MarkupText, MessageTypes.ThreadNewThread,
            MessageTypes.Question, MessageTypes.Answer, MessageTypes.AnswerComment, MessageTypes.QuestionAnswer, MessageTypes.QuestionComment,
            MessageTypes.FileAdd, MessageTypes.FileNewRevision, MessageTypes.ProjectMgtItem, MessageTypes.ProjectMgtItemComment };

        public string paqre_SourceMsgID;
        public string paqre_SourceMPFID;
        public string paqre_AppID;
        public string paqre_CircleName;
        public string paqre_ChannelID;
        public string paqre_ChannelName;
        public string paqre_Context;
        public string paqre_NotifEntryMessage;
        public DateTime paqre_SourceDateUTC;
        public SearchObjectType paqre_PaObjectType;
        public string paqre_ProfileUserName_transient;
        public string paqre_PaObjTypeDescription_transient;

        static SearchObjectType TypeOf(MessageWithUserID m)
        {
            switch ((MessageTypes)m.MsgType)
            {
                case MessageTypes.FileAdd:
                case MessageTypes.FileNewRevision:
                    return SearchObjectType.ContextDocument;
                case MessageTypes.ThreadNewThread:
                    return SearchObjectType.ContextThread;
                case MessageTypes.MarkupText:
                case MessageTypes.ProjectMgtItem:
                case MessageTypes.ProjectMgtItemComment:
                    // For example, a MarkupText with an ObjectPath is a document comment; without
                    // one, an empty Context makes it a channel message, and otherwise a thread.
                    return m.ObjectPath.NotNullEmpty() ? SearchObjectType.ContextDocumentComment
                        : m.Context.IsNullEmpty() ? SearchObjectType.ContextChannelMessage : SearchObjectType.ContextThread;
                default:
                    // Every other type, such as Question or Answer, counts as Q&A.
                    return SearchObjectType.ContextQuestionAnswer;
            }
        }

        internal static PaQueryResultEntry FromMessage(PrivAppHost host, MessageWithUserID m)
        {
            // The source MPFID is the master profile that owns the sending device, falling back to
            // the raw UserID; the channel name is null when the topic is unknown.
            return new PaQueryResultEntry()
            {
                paqre_SourceMsgID = m.MsgID,
                paqre_SourceMPFID = host.PeerCache.GetMasterProfileForDeviceID(m.UserID)?.MasterProfileID ?? m.UserID,
                paqre_AppID = host.AppID,
                paqre_CircleName = host.Settings.DisplayName,
                paqre_ChannelID = m.ChannelID,
                paqre_ChannelName = host.GetMergedTopicByID(m.ChannelID)?.PrivateSettings.Name,
                paqre_Context = m.Context,
                paqre_NotifEntryMessage = m.MarkupText ?? string.Empty,
                paqre_SourceDateUTC = m.MsgTime,
                paqre_PaObjectType = TypeOf(m)
            };
        }
    }

    /// <summary>
    /// A full-text index (in memory) of the messages of this device's circles. A host's stored
    /// messages are indexed when a search first sees it, later ones as the host stores them.
    /// </summary>
    public class LuceneSearch
    {
        const LuceneVersion V = LuceneVersion.LUCENE_48;
        readonly StandardAnalyzer m_analyzer = new StandardAnalyzer(V);
        readonly IndexWriter m_writer;
        /// <summary>
        /// Hosts already indexed and subscribed, guarded by their own lock.
        /// </summary>
        readonly HashSet<PrivAppHost> m_hosts = new HashSet<PrivAppHost>();

        public LuceneSearch()
        {
            // The index lives only in memory, so it starts empty each run and is rebuilt as hosts
            // are added.
            m_writer = new IndexWriter(new RAMDirectory(), new IndexWriterConfig(V, m_analyzer));
        }

        void Index(PrivAppHost host, MessageWithUserID m)
        {
            if (PaQueryResultEntry.ContentTypes.Contains((MessageTypes)m.MsgType))
            {
                // UpdateDocument deletes any document with the same id term before adding, so
                // indexing a message again replaces it. id and topic are unanalyzed for exact
                // matching; text is analyzed but not stored; msg keeps the whole message as JSON
                // for rebuilding results.
                m_writer.UpdateDocument(new Term("id", m.MsgID), new Document() {
                    new StringField("id", m.MsgID, Field.Store.NO),
                    new StringField("topic", m.ChannelID ?? string.Empty, Field.Store.NO),
                    new StringField("app", host.AppID, Field.Store.YES),
                    new TextField("text", m.MarkupText ?? string.Empty, Field.Store.NO),
                    new StoredField("msg", JsonConvert.SerializeObject(m)) });
            }
        }

        void AddHosts(List<PrivAppHost> hosts)
        {
            foreach (var host in hosts)
            {
                lock (m_hosts)
                {
                    // Add returns false for a host already handled; the lock covers only this
                    // check, so indexing runs outside it.
                    if (!m_hosts.Add(host))
                    {
                        continue;
                    }
                }
                // Subscribing before the initial load means a message stored in the meantime is
                // not lost; if it is indexed twice, UpdateDocument keeps one copy.
                host.MessageChanged += (s, e) => Index(e.Host, e.Msg);
                foreach (var t in host.GetChannelsList())
                {
                    host.GetMessagesWithUserIdForObjectContext(t.TopicForJSInfo.TopicID, PaQueryResultEntry.ContentTypes, null).ForEach(m => Index(host, m));
                }
            }
        }

        /// <summary>
        /// The best max messages for a query in Lucene syntax (taken literally when it does not
        /// parse); with joinedOnly, only those of topics the user is joined to.
        /// </summary>
        public List<PaQueryResultEntry> SearchLucene(string text, int max, bool joinedOnly)
        {
            var hosts = ClientShared.Instance.GetPrivAppHosts();
            // Runs even for empty text, so any search call gets new hosts indexed.
            AddHosts(hosts);
            if (text.IsNullEmpty())
            {
                return new List<PaQueryResultEntry>();
            }
            var parser = new QueryParser(V, "text", m_analyzer);
            Query q;
            try
            {
                q = parser.Parse(text);
            }
            catch (ParseException)
            {
                // Input that does not parse, such as a(b, is escaped and searched as plain words.
                q = parser.Parse(QueryParserBase.Escape(text));
            }
            var query = new BooleanQuery() { { q, Occur.MUST } };
            if (joinedOnly)
            {
                // The SHOULD clauses sit inside a MUST, so a hit must be in at least one joined
                // topic. With no joined topics, the empty query matches nothing; more than
                // BooleanQuery.MaxClauseCount topics (1024 by default) throws.
                var topics = new BooleanQuery();
                foreach (var t in hosts.SelectMany(h => h.GetTopicsUserIsJoinedTo()))
                {
                    topics.Add(new TermQuery(new Term("topic", t.PublicSettings.ID)), Occur.SHOULD);
                }
                query.Add(topics, Occur.MUST);
            }
            // Opened from the writer with deletes applied, so just-updated documents are visible
            // without a commit; ToList finishes before the reader is disposed.
            using (var reader = DirectoryReader.Open(m_writer, true))
            {
                var searcher = new IndexSearcher(reader);
                // A max below 1 is raised to 1, because Search needs a positive count. Hits whose
                // app matches no current host, compared case-sensitively, are dropped, so fewer
                // than max can come back.
                return searcher.Search(query, Math.Max(1, max)).ScoreDocs.Select(sd => searcher.Doc(sd.Doc))
                    .Select(d => new { Host = hosts.FirstOrDefault(h => h.AppID == d.Get("app")), Msg = JsonConvert.DeserializeObject<MessageWithUserID>(d.Get("msg")) })
                    .Where(x => x.Host != null).Select(x => PaQueryResultEntry.FromMessage(x.Host, x.Msg)).ToList();
            }
        }
    }

    public class PaSearchGlobal
    {
        public static PaSearchGlobal Instance { get; } = new PaSearchGlobal();

        public LuceneSearch LuceneSearch { get; } = new LuceneSearch();

        /// <summary>
        /// Fills each entry's sender name and object type description.
        /// </summary>
        public static void PopulateTransientPropertiesForSearchResults(dtoResult result, List<PaQueryResultEntry> entries)
        {
            foreach (var e in entries)
            {
                var mp = ClientShared.Instance.GetPrivappHostByID(e.paqre_AppID)?.PeerCache.GetMasterProfileByID(e.paqre_SourceMPFID);
                // Prefers the user name, then the display name, and is empty when the circle or
                // profile is not found. The lookup also refreshes the profile's Online flag.
                e.paqre_ProfileUserName_transient = mp == null ? string.Empty : mp.MasterProfileUserName.IsNullEmpty() ? mp.MasterProfileDisplayName : mp.MasterProfileUserName;
                e.paqre_PaObjTypeDescription_transient = e.paqre_PaObjectType == SearchObjectType.ContextThread ? "Thread" : PaObjectTypeUiInfo.GetObjectTypeDescription((PaObjectType)e.paqre_PaObjectType);
            }
            // For example, 3 entries give the text "3 results".
            result.Succeeded(string.Format("{0} results", entries.Count));
        }
    }

    /// <summary>
    /// The feed: the other members' messages that mention this member (its master profile ID
    /// without dashes) or answer, comment on or follow up one of its messages or files. Dismissed
    /// message IDs are kept per circle in the member's NTF file.
    /// </summary>
    public class NotificationHubGlobal
    {
        public static NotificationHubGlobal Instance { get; } = new NotificationHubGlobal();

        static string DismissalsFile(PrivAppHost host)
        {
            return PaConverters.GetLocalSysFilePathStatic(NotificationHubSharedDb.GetMasterProfileNTFFileName(host.Settings.MasterProfileID), host.GetAppFolder());
        }

        static IEnumerable<PaQueryResultEntry> Entries(PrivAppHost host, string search, bool showDismissed)
        {
            // Mentions are found by case-sensitive substring, so an ID ab-12 must appear in the
            // text as ab12.
            string mention = host.Settings.MasterProfileID.Replace("-", "");
            var dismissed = PrivAppHost.LoadJson<List<string>>(DismissalsFile(host));
            foreach (var topic in host.GetTopicsUserIsJoinedTo())
            {
                var msgs = host.GetMessagesWithUserIdForObjectContext(topic.PublicSettings.ID, PaQueryResultEntry.ContentTypes, null);
                // Holds the IDs and object paths of this user's messages in this topic only, so
                // replies placed in other topics are not matched.
                var mine = new HashSet<string>(msgs.Where(m => host.PeerCache.IsCurrentUser(m.UserID)).SelectMany(m => new[] { m.MsgID, m.ObjectPath }).Where(s => s.NotNullEmpty()));
                // A message must be someone else's and must mention this user or point at one of
                // this user's messages through Context or ObjectPath. It must also be undismissed
                // unless showDismissed is set, and contain search ignoring case; an empty search
                // passes every message.
                foreach (var m in msgs.Where(m => !host.PeerCache.IsCurrentUser(m.UserID)
                    && ((m.MarkupText ?? string.Empty).Contains(mention) || mine.Contains(m.Context) || mine.Contains(m.ObjectPath))
                    && (showDismissed || !dismissed.Contains(m.MsgID))
                    && (search.IsNullEmpty() || (m.MarkupText ?? string.Empty).IndexOf(search, StringComparison.OrdinalIgnoreCase) >= 0)))
                {
                    // This is lazy: nothing is loaded until the caller enumerates, and the
                    // dismissals file is read again on each enumeration.
                    yield return PaQueryResultEntry.FromMessage(host, m);
                }
            }
        }

        /// <summary>
        /// The feed of one circle, or of all when appID is empty, newest first.
        /// </summary>
        public List<PaQueryResultEntry> GetAllEntries(string appID, string search, bool showDismissed)
        {
            // An empty appID keeps every host; otherwise AppID is matched ignoring case. Entries
            // from all circles are merged and sorted newest first.
            return ClientShared.Instance.GetPrivAppHosts().Where(h => appID.IsNullEmpty() || h.AppID.EqualsInsensitive(appID))
                .SelectMany(h => Entries(h, search, showDismissed)).OrderByDescending(e => e.paqre_SourceDateUTC).ToList();
        }

        public void UserDismissedNotification(string srcMsgID)
        {
            // Rebuilds each host's full feed, dismissed entries included, to find the circles that
            // contain this ID, so an unknown ID changes nothing. The ID is appended without a
            // duplicate check.
            foreach (var host in ClientShared.Instance.GetPrivAppHosts().Where(h => Entries(h, string.Empty, true).Any(e => e.paqre_SourceMsgID == srcMsgID)))
            {
                string file = DismissalsFile(host);
                var dismissed = PrivAppHost.LoadJson<List<string>>(file);
                dismissed.Add(srcMsgID);
                PrivAppHost.SaveJson(file, dismissed);
            }
        }
    }
}
