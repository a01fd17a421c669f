/*
 * Models a question-and-answer thread in which every action (asking, answering, commenting,
 * voting, selecting an answer, following) is an encrypted message, and the in-memory objects are
 * rebuilt by replaying those messages. The static loaders fetch every Q&A message for a topic and
 * find the question message. They construct a QandAQuestion from it and call LoadItUp, which
 * attaches comments, votes, answers, answer selection and follower events. Each child is linked by
 * its Context equalling the question's MsgID, and answers repeat this for their own comments and
 * votes. The instance methods send a new message through the static helpers and then append the
 * returned message to the matching local list, so loaded state and local edits share one path.
 * Vote status, vote tallies and the follower set are never stored; they are recomputed on each
 * read from the accumulated message lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;

using MessagesPCL;

using Newtonsoft.Json;

namespace PAClientShared
{
    // Holds a Question record in our object model.
    public class QandAQuestion : BaseMsgForWrapper, INotifyPropertyChanged
    {
        // fields
        private PrivAppHost m_host = null;
        /// <summary>
        /// Answers whose Context equals this question's MsgID, filled by LoadItUp or by AddAnswer;
        /// IsAnswerConfirmedByOwner casts each answer's Parent back to this question.
        /// </summary>
        private List<QandAAnswer> m_answers = null;
        /// <summary>
        /// Raw add-follower and remove-follower events in arrival order; the Followers property
        /// replays them to get the current set, so entries are appended and never removed.
        /// </summary>
        private List<QandAFollower> m_followerMsgs = null;
        private List<QandAComment> m_comments = null;
        /// <summary>
        /// MsgID of the currently selected answer, or empty after a matching unselect; it can be
        /// set while Answer is null when no loaded answer has that ID.
        /// </summary>
        private string m_answerID;
        private string m_keywords;
        private string m_title;
        /// <summary>
        /// Up- and down-vote messages from every user; CurrentUserVoteStatus filters these by
        /// IsOwner, VoteTally does not.
        /// </summary>
        private List<QandAVote> m_votes;

        // construction
        public QandAQuestion(PrivAppHost host, string topicID, string title, string description, string keywords)
        {
            // Creates a brand-new question: the host must be set first because the message is sent
            // through it before any base fields exist.
            m_host = host;

            m_followerMsgs = new List<QandAFollower>();
            m_answers = new List<QandAAnswer>();
            m_comments = new List<QandAComment>();
            m_votes = new List<QandAVote>();

            // Title and keywords travel as JSON in the message's additional-data slot, while the
            // description is sent as the message body and is read back through Description
            // (MarkupText).
            QuestionMetaData qmeta = new QuestionMetaData
            {
                Title = title,
                Keywords = keywords
            };

            string questionJson = JsonConvert.SerializeObject(qmeta);

            m_title = qmeta.Title;
            m_keywords = qmeta.Keywords;

            // The ID arguments after topicID are empty because a question is the root of its
            // thread; children pass the question ID there instead.
            MessageWithUserID msg = m_host.SaveMessageSendEncrypted(MessageTypes.Q_AND_A_QUESTION,
                MessageSubTypes.PA_STUDY_GROUP_CLIENT, description,
                topicID, String.Empty, String.Empty, String.Empty,
                questionJson);

            // Populates the base-class fields (MsgID, MsgTime, ChannelID and so on) from the
            // message the host returned, so QuestionID is only valid after this call.
            LoadFromMsg(msg);

            // Both timestamps come from the base MsgTime that LoadFromMsg just filled, so a new
            // question starts with equal created and modified times.
            CreatedMsgTime = MsgTime;
            ModifiedMsgTime = MsgTime;
            SetIsOwner(m_host);
        }

        /// <summary>
        /// New ability to load a Question from a question's descendant message (such as an answer, or a vote, or a comment).
        /// This allows discussions in an activity stream to show the entire discussion thread without having to load the entire
        /// topic history first.
        /// </summary>
        /// <param name="host"></param>
        /// <param name="topicId"></param>
        /// <param name="descendantMsgId"></param>
        /// <returns>An instantiated <see cref="QandAQuestion"/> object.</returns>
        public static QandAQuestion QandAQuestionByDescendantMsgId(PrivAppHost host, string topicId, string descendantMsgId)
        {
            QandAQuestion questionObjGraph = null;
            try
            {
                ElapsedTimer et = new ElapsedTimer(EH.MethodName("QandAQuestionByDescendantMsgId"));

                // We load the entire Q&A object graph.  We do this by loading all of the Q&A messages for the given topic.
                List<MessageWithUserID> qandaContextMessages = host.GetMessagesWithUserIdForObjectContext(topicId, QandAConstants.QAndAMessageTypes, et);

                // but we only end up returning those whose descendant message is the ID we grabbed from notifiation.
                // The message ID we receive is the messageID of a QandA messageType that has to 
                // belong to some question question
                // it could be an answer, a comment, a vote, etc.

                // get the queston ID of the parent message.
                // first we get the parent message of hte message in the notification
                string parentQuestionId = string.Empty;
                // SingleOrDefault throws if two messages share this ID; the catch below then turns
                // that into a null result.
                MessageWithUserID desendantMsgItem = qandaContextMessages.Where(qry => qry.MsgID == descendantMsgId).SingleOrDefault();
                // A descendant ID not present in the topic's Q&A messages falls through and
                // returns null without a log entry.
                if (desendantMsgItem != null)
                {
                    // in some cases the message coming in from the notification IS the question itself, so obviously we need to check for that case.
                    if (desendantMsgItem.MsgType == (int)MessageTypes.Q_AND_A_QUESTION)
                    {
                        // A question is its own root, so the ID from the caller is already the
                        // question ID.
                        parentQuestionId = descendantMsgId;
                    }
                    else
                    {
                        // well ok then, it's an answer, or vote or whatever it is.
                        parentQuestionId = desendantMsgItem.ObjectPath;
                    }

                    // For non-question messages the question is found through ObjectPath, so this
                    // lookup succeeds only when the descendant's ObjectPath holds the question's
                    // MsgID.
                    MessageWithUserID parentMsg = qandaContextMessages.Where(qry => qry.MsgID == parentQuestionId).SingleOrDefault();
                    if (parentMsg != null)
                    {
                        // now I can load the question
                        questionObjGraph = new QandAQuestion(host, parentMsg);
                        // The same message list is reused for the whole graph, so building it
                        // costs one fetch regardless of how many answers or comments the question
                        // has.
                        questionObjGraph.LoadItUp(qandaContextMessages);
                    }
                    else
                    {
                        // Reached when the descendant exists but its ObjectPath names no message
                        // in the fetched set.
                        log.WarnFormat("{0} unable to load {1}", EH.MethodName("QandAQuestionByDescendantMsgId"), ReflectionHelper.MiniPrint(() => descendantMsgId));
                    }

                }
            }
            catch (Exception ex)
            {
                // Any failure while fetching, constructing or loading yields null rather than a
                // half-built graph.
                questionObjGraph = null;
                EH.StdLogException(log, ex, new object[] { ReflectionHelper.PrintNameVal(() => host), ReflectionHelper.PrintNameVal(() => topicId), ReflectionHelper.PrintNameVal(() => descendantMsgId)});
            }

            return questionObjGraph;
        }

        /// <summary>
        /// full load with the question ID the caller already knows the question ID.
        /// </summary>
        /// <param name="host"></param>
        /// <param name="topicId"></param>
        /// <param name="questionId"></param>
        /// <returns></returns>
        public static QandAQuestion GetQandaObjectGraph(PrivAppHost host, string topicId, string questionId)
        {
            QandAQuestion questionObjGraph = null;
            try
            {
                ElapsedTimer et = new ElapsedTimer(EH.MethodName("GetQandaObjectGraph"));

                // We load the entire Q&A object graph.  We do this by loading all of the Q&A messages for the given topic.
                List<MessageWithUserID> qandaContextMessages = host.GetMessagesWithUserIdForObjectContext(topicId, QandAConstants.QAndAMessageTypes, et);

                // Same single-fetch strategy as QandAQuestionByDescendantMsgId, but the root is
                // known, so no ObjectPath lookup is needed; an unknown ID returns null silently.
                MessageWithUserID question = qandaContextMessages.Where(qry => qry.MsgID == questionId).SingleOrDefault();
                if (question != null)
                {
                    // now I can load the question
                    questionObjGraph = new QandAQuestion(host, question);
                    // LoadItUp must follow the constructor, because the constructor deliberately
                    // leaves answers, comments, votes and followers empty.
                    questionObjGraph.LoadItUp(qandaContextMessages);
                }
            }
            catch (Exception ex)
            {
                // Duplicate IDs (from SingleOrDefault) or malformed metadata land here and the
                // method returns null.
                questionObjGraph = null;
                EH.StdLogException(log, ex, new object[] { ReflectionHelper.PrintNameVal(() => host), ReflectionHelper.PrintNameVal(() => topicId), ReflectionHelper.PrintNameVal(() => questionId) });
            }

            return questionObjGraph;
        }

        /// <summary>
        /// Wraps an already stored question message without sending anything; callers that want
        /// children must call LoadItUp afterwards.
        /// </summary>
        public QandAQuestion(PrivAppHost host, MessageWithUserID msg)
        {
            m_host = host;
            // Only CreatedMsgTime is set here; ModifiedMsgTime keeps its default on this path.
            CreatedMsgTime = msg.MsgTime;

            m_followerMsgs = new List<QandAFollower>();
            m_answers = new List<QandAAnswer>();
            m_comments = new List<QandAComment>();
            m_votes = new List<QandAVote>();

            LoadFromMsg(msg);

            // The title and keywords are read from the JSON written by the sending constructor; a
            // missing or unparseable payload throws out of the constructor, which the static
            // loaders catch.
            QuestionMetaData qmeta = JsonConvert.DeserializeObject<QuestionMetaData>(msg.AdditionalDataJson);
            m_title = qmeta.Title;
            m_keywords = qmeta.Keywords;

            // don't populate this child question object with discussion comments, and answers etc.

            SetIsOwner(m_host);
        }

        // all of the item2p stuff that does the object model hierarchy
        public void LoadItUp(List<MessageWithUserID> msgs)
        {
            // Every child filter matches on Context == QuestionID, so messages belonging to other
            // questions in the same topic are ignored even though the whole topic list is passed
            // in.
            var cmtMsgs = msgs.Where(m => m.MsgType == (int)MessageTypes.Q_AND_A_COMMENT && m.Context == QuestionID).ToList();
            foreach (var cmtMsg in cmtMsgs)
            {
                QandAComment cmt = new QandAComment(cmtMsg);
                cmt.SetIsOwner(m_host);
                cmt.Parent = this;
                m_comments.Add(cmt);
            }

            // Both vote directions go into one list; the direction is kept in each vote's MsgType
            // and is only interpreted by CurrentUserVoteStatus and VoteTally.
            var voteMsgs = msgs.Where(m => (m.MsgType == (int)MessageTypes.Q_AND_A_UPVOTE || m.MsgType == (int)MessageTypes.Q_AND_A_DOWNVOTE) && m.Context == QuestionID).ToList();
            foreach (var voteMsg in voteMsgs)
            {
                QandAVote vote = new QandAVote(voteMsg);
                vote.SetIsOwner(m_host);
                vote.Parent = this;
                m_votes.Add(vote);
            }


            // Answers are loaded before the selection loop below because that loop resolves Answer
            // by searching m_answers; reversing the order would leave Answer null.
            var ansMsgs = msgs.Where(m => (m.MsgType == (int)MessageTypes.Q_AND_A_ANSWER) && m.Context == QuestionID).ToList();
            foreach (var ansMsg in ansMsgs)
            {
                QandAAnswer ans = new QandAAnswer(m_host, ansMsg);
                ans.Parent = this;
                m_answers.Add(ans);
                // Each answer reruns the same filtering over the full list, picking up comments
                // and votes whose Context is its AnswerID.
                ans.LoadItUp(msgs);
            }

            // Selection messages are replayed in list order, so the final state depends on that
            // order: for SELECTED A, SELECTED B, UNSELECTED A, B stays selected because the
            // unselect names a different answer.
            var ansSelectedMsgs = msgs.Where(m => (m.MsgType == (int)MessageTypes.Q_AND_A_ANSWER_SELECTED || m.MsgType == (int)MessageTypes.Q_AND_A_ANSWER_UNSELECTED) && m.Context == QuestionID).ToList();
            foreach (var ansSelectedMsg in ansSelectedMsgs)
            {
                if (ansSelectedMsg.MsgType == (int)MessageTypes.Q_AND_A_ANSWER_SELECTED)
                {
                    // The message body carries the selected answer's ID; a later SELECTED simply
                    // overwrites an earlier one.
                    m_answerID = ansSelectedMsg.MarkupText;
                    Answer = m_answers.Where(a => a.MsgID == m_answerID).FirstOrDefault();
                }
                else if (ansSelectedMsg.MsgType == (int)MessageTypes.Q_AND_A_ANSWER_UNSELECTED)
                {
                    // An unselect clears the selection only if it names the current answer; the
                    // match is case-insensitive here, while the SELECTED lookup above uses ==.
                    if (Answer != null && Answer.AnswerID.EqualsInsensitive(ansSelectedMsg.MarkupText))
                    {
                        m_answerID = string.Empty;
                        Answer = null;
                    }
                }
            }

            // Follower events are stored raw; the Followers property decides membership by
            // replaying them.
            var followerMsgs = msgs.Where(m => (m.MsgType == (int)MessageTypes.Q_AND_A_ADD_FOLLOWER || m.MsgType == (int)MessageTypes.Q_AND_A_REMOVE_FOLLOWER) && m.Context == QuestionID).ToList();
            foreach (var followerMsg in followerMsgs)
            {
                QandAFollower msg = new QandAFollower(followerMsg);
                msg.SetIsOwner(m_host);
                msg.Parent = this;
                m_followerMsgs.Add(msg);
            }
        }
        // static helper methods
        internal static string GetQuestionAnswerBlurb(PrivAppHost host, MessageWithUserID msg)
        {
            string blurb = String.Empty;

            try
            {
                // The notification message's ChannelID is used as the topic and its Context as the
                // question ID; if no question is found, reading Title throws into the catch and an
                // empty blurb is returned.
                QandAQuestion q = QandAQuestion.GetQandaObjectGraph(host, msg.ChannelID, msg.Context);
                blurb = string.Format("An answer was accepted for: '{0}'", q.Title);

            }
            catch (Exception e)
            {
                EH.StdLogException(log, e, ReflectionHelper.PrintNameVal(() => msg));
            }

            return blurb;
        }
        /// <summary>
        /// Returns an empty string instead of throwing when the metadata JSON cannot be parsed.
        /// </summary>
        internal static string ExtractQandaQuestionTitle(string json)
        {
            string qTitle = string.Empty;
            try
            {
                QuestionMetaData qmeta = JsonConvert.DeserializeObject<QuestionMetaData>(json);
                qTitle = qmeta.Title;
            }
            catch (Exception e)
            {
                EH.StdLogException(log, e, ReflectionHelper.PrintNameVal(() => json));
            }

            return qTitle;
        }
        /// <summary>
        /// Same pattern as ExtractQandaQuestionTitle, returning empty keywords on failure.
        /// </summary>
        internal static string ExtractQandaQuestionKeywords(string json)
        {
            string kw = string.Empty;
            try
            {
                QuestionMetaData qmeta = JsonConvert.DeserializeObject<QuestionMetaData>(json);
                kw = qmeta.Keywords;
            }
            catch (Exception e)
            {
                EH.StdLogException(log, e, ReflectionHelper.PrintNameVal(() => json));
            }

            return kw;
        }
        /// <summary>
        /// The question ID goes into both ID slots after the channel; question-level children are
        /// later matched by their Context against QuestionID.
        /// </summary>
        public static MessageWithUserID AddQuestionComment(PrivAppHost host, string channelID, string questionID, string comment)
        {
            return host.SaveMessageSendEncrypted(MessageTypes.Q_AND_A_COMMENT,
                                                                MessageSubTypes.PA_STUDY_GROUP_CLIENT,
                                                                comment,
                                                                channelID, questionID, questionID, String.Empty, String.Empty);
        }
        /// <summary>
        /// Only sends the message; the instance AddAnswer wraps the result and adds it to the local
        /// graph.
        /// </summary>
        public static MessageWithUserID AddAnswer(PrivAppHost host, string channelID, string questionID, string answer)
        {
            return host.SaveMessageSendEncrypted(MessageTypes.Q_AND_A_ANSWER,
                                                                MessageSubTypes.PA_STUDY_GROUP_CLIENT,
                                                                answer,
                                                                channelID, questionID, questionID, String.Empty, String.Empty);
        }
        /// <summary>
        /// The answer ID is sent as the message body, which LoadItUp reads back from MarkupText.
        /// </summary>
        public static MessageWithUserID SelectAnswer(PrivAppHost host, string channelID, string questionID, string answerID)
        {
            return host.SaveMessageSendEncrypted(MessageTypes.Q_AND_A_ANSWER_SELECTED,
                                                                        MessageSubTypes.PA_STUDY_GROUP_CLIENT,
                                                                        answerID,
                                                                        channelID, questionID, questionID, String.Empty, String.Empty);
        }
        /// <summary>
        /// Like SelectAnswer, the answer ID is the body; replay clears the selection only when that
        /// ID matches the current one.
        /// </summary>
        public static MessageWithUserID UnSelectAnswer(PrivAppHost host, string channelID, string questionID, string answerID)
        {
            return host.SaveMessageSendEncrypted(MessageTypes.Q_AND_A_ANSWER_UNSELECTED,
                                                                        MessageSubTypes.PA_STUDY_GROUP_CLIENT,
                                                                        answerID,
                                                                        channelID, questionID, questionID, String.Empty, String.Empty);
        }
        /// <summary>
        /// Votes have an empty body because the direction is carried entirely by the message type.
        /// </summary>
        public static MessageWithUserID VoteQuestionUp(PrivAppHost host, string channelID, string questionID)
        {
            return host.SaveMessageSendEncrypted(MessageTypes.Q_AND_A_UPVOTE,
                                                                MessageSubTypes.PA_STUDY_GROUP_CLIENT,
                                                                String.Empty,
                                                                channelID, questionID, questionID, String.Empty, String.Empty);
        }
        public static MessageWithUserID VoteQuestionDown(PrivAppHost host, string channelID, string questionID)
        {
            return host.SaveMessageSendEncrypted(MessageTypes.Q_AND_A_DOWNVOTE,
                                                                MessageSubTypes.PA_STUDY_GROUP_CLIENT,
                                                                String.Empty,
                                                                channelID, questionID, questionID, String.Empty, String.Empty);
        }

        /// <summary>
        /// The two IDs differ only for answer-level messages: the answer ID takes the first slot,
        /// which Answer.LoadItUp matches against Context, and the question ID follows it.
        /// </summary>
        public static MessageWithUserID AddAnswerComment(PrivAppHost host, string channelID, string answerID, string comment, string questionID)
        {
            return host.SaveMessageSendEncrypted(MessageTypes.Q_AND_A_ANSWER_COMMENT,
                                                                MessageSubTypes.PA_STUDY_GROUP_CLIENT,
                                                                comment,
                                                                channelID, answerID, questionID, String.Empty, string.Empty);
        }
        public static MessageWithUserID VoteAnswerUp(PrivAppHost host, string channelID, string answerID, string questionID)
        {
            return host.SaveMessageSendEncrypted(MessageTypes.Q_AND_A_ANSWER_UPVOTE,
                                                                MessageSubTypes.PA_STUDY_GROUP_CLIENT,
                                                                String.Empty,
                                                                channelID, answerID, questionID, String.Empty, string.Empty);
        }

        public static MessageWithUserID VoteAnswerDown(PrivAppHost host, string channelID, string answerID, string questionID)
        {
            return host.SaveMessageSendEncrypted(MessageTypes.Q_AND_A_ANSWER_DOWNVOTE,
                                                                MessageSubTypes.PA_STUDY_GROUP_CLIENT,
                                                                String.Empty,
                                                                channelID, answerID, questionID, String.Empty, string.Empty);
        }

        /// <summary>
        /// The follower's master profile ID is sent as the message body and is read back as
        /// FollowerID.
        /// </summary>
        public static MessageWithUserID FollowerAdd(PrivAppHost host, string channelID, string questionID, string followerMasterID)
        {
            return host.SaveMessageSendEncrypted(MessageTypes.Q_AND_A_ADD_FOLLOWER,
                                                                MessageSubTypes.PA_STUDY_GROUP_CLIENT,
                                                                followerMasterID,
                                                                channelID, questionID, questionID, String.Empty, String.Empty);
        }
        public static MessageWithUserID FollowerRemove(PrivAppHost host, string channelID, string questionID, string followerMasterID)
        {
            return host.SaveMessageSendEncrypted(MessageTypes.Q_AND_A_REMOVE_FOLLOWER,
                                                                MessageSubTypes.PA_STUDY_GROUP_CLIENT,
                                                                followerMasterID,
                                                                channelID, questionID, questionID, String.Empty, String.Empty);
        }

        /// <summary>
        /// Topic follows carry no question ID, so no question's LoadItUp picks them up.
        /// </summary>
        public static MessageWithUserID FollowTopic(PrivAppHost host, string channelID, string followerMasterID)
        {
            return host.SaveMessageSendEncrypted(MessageTypes.Q_AND_A_FOLLOW_TOPIC,
                                                                MessageSubTypes.PA_STUDY_GROUP_CLIENT,
                                                                followerMasterID,
                                                                channelID, string.Empty, string.Empty, String.Empty, String.Empty);
        }
        public static MessageWithUserID UnfollowTopic(PrivAppHost host, string channelID, string followerMasterID)
        {
            return host.SaveMessageSendEncrypted(MessageTypes.Q_AND_A_UNFOLLOW_TOPIC,
                                                                MessageSubTypes.PA_STUDY_GROUP_CLIENT,
                                                                followerMasterID,
                                                                channelID, string.Empty, string.Empty, String.Empty, String.Empty);
        }

        // non-static helper methods
        public QandAComment AddComment(string comment)
        {
            // Sends first and then wraps the returned message, so the local comment carries the
            // server-assigned ID and time.
            QandAComment qComment = new QandAComment(AddQuestionComment(m_host, ChannelID, QuestionID, comment));
            qComment.Parent = this;
            qComment.SetIsOwner(m_host);
            m_comments.Add(qComment);

            return qComment;
        }
        /// <summary>
        /// A freshly sent answer has no comments or votes yet, so LoadItUp is not needed here.
        /// </summary>
        public QandAAnswer AddAnswer(string answer)
        {
            MessageWithUserID msg = AddAnswer(m_host, ChannelID, QuestionID, answer);
            QandAAnswer ans = new QandAAnswer(m_host, msg);
            ans.Parent = this;
            m_answers.Add(ans);

            return ans;
        }
        /// <summary>
        /// Sends the selection and updates local state to match; if no loaded answer has this ID,
        /// AnswerID is set but Answer becomes null.
        /// </summary>
        public void SelectAnswer(string answerID)
        {
            SelectAnswer(m_host, ChannelID, QuestionID, answerID);
            m_answerID = answerID;
            Answer = m_answers.Where(a => a.MsgID == m_answerID).FirstOrDefault();
        }
        /// <summary>
        /// The unselect message is always sent, even when it does not match the current selection;
        /// its ID is returned in both cases.
        /// </summary>
        public string UnselectAnswer(string answerID)
        {
            MessageWithUserID msg = UnSelectAnswer(m_host, ChannelID, QuestionID, answerID);
            // Local state is cleared under the same case-insensitive rule LoadItUp uses, so live
            // edits and replayed history agree.
            if (Answer == null || !Answer.AnswerID.EqualsInsensitive(answerID))
            {
                return msg.MsgID;
            }
            m_answerID = string.Empty;
            Answer = null;

            return msg.MsgID;
        }
        /// <summary>
        /// Returns false without sending when the current user's net vote is already up.
        /// </summary>
        public bool VoteUp()
        {
            bool bRtn = false;
            // An opposite vote cancels rather than flips: after one down-vote (net −1) an up-vote
            // gives net 0, so the status becomes NoVotes and a second up-vote is allowed.
            if (CurrentUserVoteStatus != VoteStatus.VotedUp)
            {
                QandAVote vUp = new QandAVote(VoteQuestionUp(m_host, ChannelID, QuestionID));
                vUp.SetIsOwner(m_host);
                vUp.Parent = this;
                m_votes.Add(vUp);
                // Raised so bindings on VoteTally refresh; nothing is raised for
                // CurrentUserVoteStatus.
                OnPropertyChanged("VoteTally");
                bRtn = true;
            }
            return bRtn;
        }
        public bool VoteDown()
        {
            bool bRtn = false;
            if (CurrentUserVoteStatus != VoteStatus.VotedDown)
            {
                QandAVote vDn = new QandAVote(VoteQuestionDown(m_host, ChannelID, QuestionID));
                vDn.SetIsOwner(m_host);
                vDn.Parent = this;
                m_votes.Add(vDn);
                OnPropertyChanged("VoteTally");
                bRtn = true;
            }
            return bRtn;
        }
        /// <summary>
        /// Computed from the current user's own vote messages only, as a running sum: up +1, down
        /// −1.
        /// </summary>
        public VoteStatus CurrentUserVoteStatus
        {
            get
            {
                // Example: the user's own votes up, down, up sum to +1, giving VotedUp; other
                // users' votes are skipped through IsOwner.
                int vs = 0;
                foreach (var item in m_votes)
                {
                    if (item.IsOwner)
                    {
                        switch ((MessageTypes)item.MsgType)
                        {
                            case MessageTypes.Q_AND_A_UPVOTE:
                                {
                                    vs++;
                                }
                                break;

                            case MessageTypes.Q_AND_A_DOWNVOTE:
                                {
                                    vs--;
                                }
                                break;
                        }
                    }
                }

                {
                    // Only the sign of the sum matters, so any positive total reads as VotedUp.
                    if (vs == 0)
                        return VoteStatus.NoVotes;
                    else if (vs < 0)
                        return VoteStatus.VotedDown;
                    else
                        return VoteStatus.VotedUp;
                }
            }
        }

        /// <summary>
        /// Rebuilds the Followers list on every read and checks whether the current user's master
        /// profile ID is in it.
        /// </summary>
        public bool CurrentUserIsFollowing
        {
            get
            {
                MasterProfileSettings mpu = m_host.PeerCache.GetMasterProfileCurrentUser();

                return this.Followers.Contains(mpu.MasterProfileID);
            }
        }

        /// <summary>
        /// An empty or null argument means the current user; the method returns false and sends
        /// nothing if that ID is already a follower.
        /// </summary>
        public bool AddFollower(string masterProfileID = "")
        {
            if (string.IsNullOrEmpty(masterProfileID))
            {
                MasterProfileSettings mpu = m_host.PeerCache.GetMasterProfileCurrentUser();
                masterProfileID = mpu.MasterProfileID;
            }
            bool bRtn = false;
            // Membership is checked against the replayed set, so repeated adds for the same ID do
            // not produce duplicate messages from this client.
            if (!this.Followers.Contains(masterProfileID))
            {
                MessageWithUserID followerMsg = FollowerAdd(m_host, ChannelID, QuestionID, masterProfileID);
                m_followerMsgs.Add(new PAClientShared.QandAFollower(followerMsg));
                bRtn = true;
            }

            return bRtn;
        }

        /// <summary>
        /// Mirrors AddFollower, but the removal is also recorded by appending an event rather than
        /// deleting the earlier add.
        /// </summary>
        public bool RemoveFollower(string masterProfileID = "")
        {
            if (string.IsNullOrEmpty(masterProfileID))
            {
                MasterProfileSettings mpu = m_host.PeerCache.GetMasterProfileCurrentUser();
                masterProfileID = mpu.MasterProfileID;
            }
            bool bRtn = false;
            // Returns false without sending if the ID is not currently following.
            if (this.Followers.Contains(masterProfileID))
            {
                MessageWithUserID followerMsg = FollowerRemove(m_host, ChannelID, QuestionID, masterProfileID);
                m_followerMsgs.Add(new PAClientShared.QandAFollower(followerMsg));
                bRtn = true;
            }
            return bRtn;
        }

        // properties

        public string QuestionID
        { get { return MsgID; } }
        public string OwnerID
        { get { return UserID; } }
        public DateTime CreatedMsgTime { get; set; }
        public DateTime ModifiedMsgTime { get; set; }
        public List<QandAAnswer> Answers
        { get { return m_answers; } }

        /// <summary>
        /// Replays follower events in order: add X, add X, remove X gives an empty set, while add
        /// X, remove X, add X gives [X].
        /// </summary>
        public List<string> Followers
        { get { 
                List<string> masterProfileIDs = new List<string>();

                foreach (var follower in m_followerMsgs)
                {
                    // Adds are de-duplicated so one remove is enough to undo any number of adds.
                    if (follower.MsgType == (int)MessageTypes.Q_AND_A_ADD_FOLLOWER && !masterProfileIDs.Contains(follower.FollowerID))
                    {
                        masterProfileIDs.Add(follower.FollowerID);
                    }

                    // A remove for an ID that is not present only logs a warning and leaves the
                    // set unchanged.
                    if (follower.MsgType == (int)MessageTypes.Q_AND_A_REMOVE_FOLLOWER)
                    {
                        if (masterProfileIDs.Contains(follower.FollowerID))
                            masterProfileIDs.Remove(follower.FollowerID);
                        else
                            log.Warn("WHOA!  We tried to remove a follower that wasn't a follower!");
                    }
                }


                return masterProfileIDs;
            } }


        /// <summary>
        /// Counts answer objects in the loaded graph, so it is zero until LoadItUp or AddAnswer has
        /// run.
        /// </summary>
        public int AnswersCount
        { get { return Answers.Count;} }

        public List<QandAComment> Comments
        { get { return m_comments; } }
        
        /// <summary>
        /// Can be non-empty while Answer is null when the selected ID matched no loaded answer.
        /// </summary>
        public string AnswerID
        { get { return m_answerID; } }
        /// <summary>
        /// Set by LoadItUp and the select/unselect methods; QandAAnswer.IsAnswerConfirmedByOwner
        /// compares itself against this value.
        /// </summary>
        public QandAAnswer Answer { get; set; }
        public string Keywords
        { get { return m_keywords; } }

        public string Title
        { get { return m_title; } }

        /// <summary>
        /// The question body is the message's markup text, as sent by the creating constructor.
        /// </summary>
        public string Description
        { get { return MarkupText; } }

        public List<QandAVote> Votes
        { get { return m_votes; } }

        public virtual void OnPropertyChanged(String propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Net score over all users' votes: three ups and one down give 2.
        /// </summary>
        public int VoteTally
        {
            get
            {
                int vote = 0;

                foreach (var item in m_votes)
                {
                    if (item.MsgType == (int)MessageTypes.Q_AND_A_UPVOTE)
                    {
                        vote++;
                    }
                    else if (item.MsgType == (int)MessageTypes.Q_AND_A_DOWNVOTE)
                    {
                        vote--;
                    }
                    else
                    {
                        // Reached only if a non-question vote type got into m_votes, since the
                        // list is otherwise filled with question up and down votes.
                        log.Warn("Unknown type in Question voting collection.");
                    }
                }

                return vote;
            }
        }
    }

    // Holds an Answer record in our object model.
    public class QandAAnswer : BaseMsgForWrapper, INotifyPropertyChanged
    {
        // fields
        private PrivAppHost m_host = null;
        /// <summary>
        /// Created in each constructor; LoadItUp and AddComment append to it.
        /// </summary>
        private List<QandAComment> m_comments = null;
        /// <summary>
        /// Initialized at declaration, unlike m_comments, so both constructors get an empty vote
        /// list.
        /// </summary>
        private List<QandAVote> m_votes = new List<QandAVote>();

        // construction
        public QandAAnswer(PrivAppHost host, string topicID, string questioID, string answerText)
        {
            // Sends a new answer for the given question and then wraps the stored message, so the
            // object carries its server-assigned ID.
            m_host = host;
            MessageWithUserID msg = QandAQuestion.AddAnswer(m_host, topicID, questioID, answerText);

            m_comments = new List<QandAComment>();
            LoadFromMsg(msg);
            SetIsOwner(m_host);
        }

        /// <summary>
        /// Wraps an existing answer message without sending; its comments and votes appear only
        /// after LoadItUp.
        /// </summary>
        public QandAAnswer(PrivAppHost host, MessageWithUserID msg)
        {
            m_host = host;
            m_comments = new List<QandAComment>();
            LoadFromMsg(msg);
            SetIsOwner(m_host);
        }

        /// <summary>
        /// Uses the whole topic message list, keeping only messages whose Context is this answer's
        /// MsgID.
        /// </summary>
        public void LoadItUp(List<MessageWithUserID> msgs)
        {
            // Answer comments have their own message type, so question comments sharing the list
            // are not mixed in.
            var cmtMsgs = msgs.Where(m => m.MsgType == (int)MessageTypes.Q_AND_A_ANSWER_COMMENT && m.Context == AnswerID).ToList();
            foreach (var cmtMsg in cmtMsgs)
            {
                QandAComment cmt = new QandAComment(cmtMsg);
                cmt.Parent = this;
                cmt.SetIsOwner(m_host);
                m_comments.Add(cmt);
            }

            // Only the answer-specific vote types are taken, which keeps these separate from
            // question votes.
            var voteMsgs = msgs.Where(m => (m.MsgType == (int)MessageTypes.Q_AND_A_ANSWER_DOWNVOTE || m.MsgType == (int)MessageTypes.Q_AND_A_ANSWER_UPVOTE) && m.Context == AnswerID).ToList();
            foreach (var voteMsg in voteMsgs)
            {
                QandAVote vote = new QandAVote(voteMsg);
                vote.Parent = this;
                vote.SetIsOwner(m_host);
                m_votes.Add(vote);
            }
        }
        /// <summary>
        /// Sends the answer ID as Context and the question ID after it, matching the filter used by
        /// LoadItUp.
        /// </summary>
        public QandAComment AddComment(string comment)
        {
            QandAComment qComment = new QandAComment(QandAQuestion.AddAnswerComment(m_host, ChannelID, AnswerID, comment, QuestionID));
            qComment.Parent = this;
            qComment.SetIsOwner(m_host);
            m_comments.Add(qComment);

            return qComment;
        }
        /// <summary>
        /// Same cancel-then-reapply rule as QandAQuestion.VoteUp, using the answer vote types.
        /// </summary>
        public bool VoteUp()
        {
            bool bRtn = false;
            if (CurrentUserVoteStatus != VoteStatus.VotedUp)
            {
                QandAVote vUp = new QandAVote(QandAQuestion.VoteAnswerUp(m_host, ChannelID, AnswerID, QuestionID));
                vUp.SetIsOwner(m_host);
                vUp.Parent = this;
                m_votes.Add(vUp);
                // Notifies on "Vote", the name of this class's net-score property.
                OnPropertyChanged("Vote");
                bRtn = true;
            }
            return bRtn;
        }
        public bool VoteDown()
        {
            bool bRtn = false;
            if (CurrentUserVoteStatus != VoteStatus.VotedDown)
            {
                QandAVote vDn = new QandAVote(QandAQuestion.VoteAnswerDown(m_host, ChannelID, AnswerID, QuestionID));
                vDn.SetIsOwner(m_host);
                vDn.Parent = this;
                m_votes.Add(vDn);
                OnPropertyChanged("Vote");
                bRtn = true;
            }
            return bRtn;
        }
        /// <summary>
        /// Sums the current user's own answer votes (+1 up, −1 down) and maps the sign to a status,
        /// as the question version does.
        /// </summary>
        public VoteStatus CurrentUserVoteStatus
        {
            get
            {
                int vs = 0;
                foreach (var item in m_votes)
                {
                    if (item.IsOwner)
                    {
                        switch ((MessageTypes)item.MsgType)
                        {
                            case MessageTypes.Q_AND_A_ANSWER_UPVOTE:
                                {
                                    vs++;
                                }
                                break;

                            case MessageTypes.Q_AND_A_ANSWER_DOWNVOTE:
                                {
                                    vs--;
                                }
                                break;
                        }
                    }
                }

                {
                    if (vs == 0)
                        return VoteStatus.NoVotes;
                    else if (vs < 0)
                        return VoteStatus.VotedDown;
                    else
                        return VoteStatus.VotedUp;
                }
            }
        }

        // properties
        public string QuestionID
        { get { return Context; } }

        /// <summary>
        /// An answer's ID is its own MsgID, which selection messages and answer-level children
        /// refer to.
        /// </summary>
        public string AnswerID
        { get { return MsgID; } }


        public List<QandAComment> Comments
        { get { return m_comments; } }
        public List<QandAVote> Votes
        { get { return m_votes; } }

        /// <summary>
        /// Net score over every user's answer votes, recomputed on each read.
        /// </summary>
        public int Vote
        {
            get
            {
                int vote = 0;
                foreach (var item in m_votes)
                {
                    if (item.MsgType == (int)MessageTypes.Q_AND_A_ANSWER_UPVOTE)
                    {
                        vote++;
                    }
                    else if (item.MsgType == (int)MessageTypes.Q_AND_A_ANSWER_DOWNVOTE)
                    {
                        vote--;
                    }
                    else
                    {
                        log.Warn("Unknown type in Answer voting collection.");
                    }
                }

                return vote;
            }
        }
        /// <summary>
        /// Counts all vote messages in both directions, so two ups and two downs give 4 while Vote
        /// gives 0.
        /// </summary>
        public int VotesCount
        { get { return Votes.Count; } }

        /// <summary>
        /// Depends on Parent being set to the owning QandAQuestion, as LoadItUp and AddAnswer do,
        /// and reports whether this object is that question's selected Answer.
        /// </summary>
        public bool IsAnswerConfirmedByOwner
        {
            get
            {
                QandAQuestion q = (QandAQuestion)this.Parent;
                if (this == q.Answer)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Exposes the instance itself as a property value.
        /// </summary>
        public QandAAnswer Self
        { get { return this; } }

        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(String propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
