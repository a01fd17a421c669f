/*
 * Saves a comment or chat message entered in the editor, either as an edit of an existing message
 * or as a new one. The work runs on a background task without being awaited, and its outcome
 * reaches the UI only through BaseNotifications events. Errors inside the task are logged and
 * shown as a message, while the outer catch covers only trimming, logging and starting the task.
 */
using MessagesPCL;
using Newtonsoft.Json;
using PAClientShared;
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using UI = PAClientShared.UserInterfaceShared;
using static ClientWPF.Base.BaseValues;
using static ClientWPF.BaseCircle;
using static ClientWPF.Base.BaseNotifications;

namespace ClientWPF.Base
{
    /// <summary>
    /// Base for comments and msg related
    /// </summary>
    public static class BaseComment
    {
        /// <summary>
        /// Uses the application-wide logger rather than a per-class one.
        /// </summary>
        static IPALog log { get { return App.log;  } }

        /// <summary>
        /// when the Editor has finished entering text and the user hit SAVE, this event is triggered
        /// </summary>
        /// <param name="msgCache"></param>
        public static void OnChatMessageEntered(
            PAClientShared.PrivAppHost host,
            string messageText,
            bool isEditing,
            string topicId,
            string msgIdEdited,
            PAClientShared.ClientSideMessageCache msgCache,
            string fmapId,
            string commentThreadId,
            DocumentCommentDetails docCommentDetails,
            ChatHostType chatHostType,
            EventHandler onMessageEntered)
        {
            string markupText = string.Empty;
            try
            {
                // Leading and trailing whitespace and newlines are removed before both the length
                // log and the save.
                markupText = messageText.TrimWhitespaceAndNewlines();

                log.InfoFormat($"{PAClientShared.EH.MethodName()} len:{markupText.Length}");

                // Runs without being awaited; errors inside are logged and shown by the inner
                // catch, and results reach the UI only through the published events.
                Task.Factory.StartNew(() =>
                {
                    try
                    {
                        if (isEditing)
                        {
                            // Edits go through msgCache and its own Host, not the host parameter.
                            // A failed result shows its MessageText as an error.
                            var result = msgCache.SaveEditedMessage(msgCache.Host, topicId, chatHostType,
                                commentThreadId, markupText, msgIdEdited);

                            if (!result.Result)
                            {
                                BaseNotifications.PublishErrorShowMessage(result.MessageText);
                            }

                            // Published whether or not the edit succeeded, so listeners must check
                            // the result themselves.
                            BaseNotifications.PublishFileCommentEditFinished(result);

                        }
                        else
                        {
                            //make a new one
                            MessageSubTypes msgSubType = UI.GetMsgSubType(chatHostType);
                            // Stays empty when docCommentDetails is null; otherwise it holds the
                            // JSON of the details.
                            string docCommentDetailsJSON = string.Empty;
                            if (docCommentDetails != null)
                            {
                                //serialize
                                docCommentDetailsJSON = JsonConvert.SerializeObject(docCommentDetails);
                            }

                            string forLogs = PAClientShared.Logging.IsDebug() ? markupText : string.Empty;
                            log.InfoFormat("{0}about to SendMarkupTextMessage  len:{1} ===> {2}", PAClientShared.EH.MethodName(), markupText.Length, forLogs);
                            // fmapId is passed as the seventh argument, which the chat senders in
                            // BaseChat fill with msgIDEdited.
                            var ret = UI.SendMarkupTextMessage(MessageTypes.QandA_Answer, msgSubType, host, markupText, topicId, commentThreadId, fmapId, docCommentDetailsJSON);

                            BaseNotifications.PublishFileCommentAddFinished(ret);
                        }                     
                    }
                    catch (Exception ex)
                    {
                        EH.StdLogException(log, ex);
                        BaseNotifications.PublishErrorShowMessage("The comment could not be saved, please try again");
                    }
                });
            }
            catch (Exception ex)
            {
                EH.StdLogException(log, ex,
                    ReflectionHelper.PrintNameVal(() => markupText, false)
                    ); //I don't think the rest of the param print could ever fail
            }
        }
    }
}
