using MessagesPCL;
using PAClientShared;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ClientWPF
{
    /*****************************
    Objects in this class 

    1- Contains additional properties
    2- Implement the ToString() to show the values

    *****************************/
    /// <summary>
    /// General notification message carrying values, a result DTO and deep link information.
    /// </summary>
    public class VVMessages
    {
        /// <summary>
        /// Created on first use; the check is unsynchronised, so two threads can each build a
        /// logger, and the last one written is kept.
        /// </summary>
        private static IPALog m_log;
        private static IPALog log { get { if (m_log == null) m_log = Logging.GetClassLogger(""); return m_log; } }

        public string String1 { get; set; }
        public string String2 { get; set; }
        public string String3 { get; set; }

        public int Int1 { get; set; }
        public int Int2 { get; set; }
        public int Int3 { get; set; }

        public bool IsLocalDevice { get; set; }

        public dtoResult DTO { get; set; } 

        public MessageWithUserID NewMessage { get; set; } 

        public List<string> TopicsAffected { get; set; } = new List<string>(); 

        public DeepLinkInfo DeepLink { get; set; } = new DeepLinkInfo(); 

        public string MasterProfileId { get; set; }

        /// <summary>
        /// A public field, unlike the rest; it is separate from DeepLink.TargetMsgId and nothing
        /// shown keeps the two in step.
        /// </summary>
        public string TargetMsgId;

        public string AppID { get; set; } = string.Empty;

        /// <summary>
        /// Formats only the three strings, DTO, NewMessage and MasterProfileId; the ints,
        /// IsLocalDevice, topics, deep link and AppID never appear in the text.
        /// </summary>
        public override string ToString()
        {
            string s = string.Empty;
            try
            {
                s = string.Format("S1:{0} S2:{1}  S3:{2} DTO:{3} NewMessage:{4}  MPFID:{5} ", String1, String2, String3, DTO, NewMessage, MasterProfileId);

            }
            catch (Exception eX)
            {
                // A failing ToString of DTO or NewMessage is logged, and its message becomes the
                // result, so ToString itself never throws.
                EH.StdLogException(log, eX);
                s = eX.Message;
            }
            return s;
        }


        //==========================================
        // DeepLinking support

        internal void ClearDeepLink() { DeepLink = new DeepLinkInfo(); }

    }

    /*****************************
    Objects in this class 

    1- Contains additional properties

    *****************************/
    public class DeepLinkInfo
    {
        private static IPALog m_log;
        private static IPALog log { get { if (m_log == null) m_log = Logging.GetClassLogger(""); return m_log; } }

        // for Deep Link handling - one or more of these values may be present on construction to encode any path

        // If set, use this appID and adjust navigation to that circle
        public string TargetAppId { get; set; }

        // ID of topic (Thread or Chat or Grief)
        public string TargetTopicId { get; set; }
        public string TargetMsgId { get; set; }

        // any valid XPath web anchor into the app model - app has final say, should throw exc if bad path
        public string TargetObjectPath { get; set; }

        // generic dev microcontexts like "profile1"
        public string TargetContext { get; set; }

        // paobjectType from the tap panel or share link.
        // if the panel or share is null (last minute merge change dependency)
        // and there is no path use that to guess a good default.
        public PaObjectType TargetPaObjectType { get; set; }


        /// <summary>
        /// All targets start as empty strings, never null, so readers can test them with
        /// IsNullOrEmpty or a plain comparison.
        /// </summary>
        public DeepLinkInfo() { TargetContext = TargetObjectPath = TargetTopicId = TargetMsgId = TargetAppId = string.Empty;
            TargetPaObjectType = PaObjectType.Unknown; }

        /// <summary>
        /// Every argument defaults to empty or Unknown, so a caller passes only the parts of the
        /// path it knows.
        /// </summary>
        public static void NavTo(string appId = "", string topicId = "", string msgId = "", string objectPath = "", string context = "", PaObjectType paObjectType = PaObjectType.Unknown)
        {
            log.InfoFormat("{0} appId {1} topicId {2} msgId {3} objectPath {4} context {5}  paObjectType {6}",
                EH.MethodName(), appId, topicId, msgId, objectPath, context, paObjectType);

            // The message is filled in here but is never published or returned, so after the log
            // line this call has no visible effect.
            VVMessages msgs = new VVMessages();
            msgs.DeepLink.TargetAppId = appId;
            msgs.DeepLink.TargetTopicId = topicId;
            msgs.DeepLink.TargetMsgId = msgId;
            msgs.DeepLink.TargetObjectPath = objectPath;
            msgs.DeepLink.TargetContext = context;
            msgs.DeepLink.TargetPaObjectType = paObjectType;
        }





    }
}
