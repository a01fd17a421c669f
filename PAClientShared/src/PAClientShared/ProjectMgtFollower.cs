/*
 * Records that a profile follows some object, as a message whose type the caller chooses, whose
 * text is the profile ID and whose context is the followed object's ID. The receive constructor
 * reads the same fields back and recovers the type from MsgType.
 */
namespace PAClientShared
{
    using MessagesPCL;
    using System;

    public class ProjectMgtFollower : BaseMsgWithHostAndTopic
    {
        /// <summary>
        /// Profile ID of the follower, not the ID of the follow message; deletes use MsgID instead.
        /// </summary>
        private string m_followerID;

        /// <summary>
        /// ID of the followed object.
        /// </summary>
        private string m_parent;

        public string FollowerID
        {
            get
            {
                return m_followerID;
            }
        }

        public MessageTypes FollowingMsgType
        {
            get;private set;
        }

        public ProjectMgtFollower(PrivAppHost host, string topicID, string idToFollow, string masterProfileID, MessageTypes followMsg):base(host,topicID)
        {
            using (MethodLoggerX.Log(""))
            {
                try
                {
                    m_parent = idToFollow;
                    m_followerID = masterProfileID;
                    FollowingMsgType = followMsg;
                    MessageWithUserID msg = m_host.SaveMessageSendEncrypted(FollowingMsgType, MessageSubTypes.ProjMgt, m_followerID, TopicID, m_parent, "", "");
                    // This fills MsgID, the ID that ProjectMgtItem.RemoveFollower later sends in
                    // its delete; failures are rethrown.
                    LoadFromMsg(msg);
                }
                catch (Exception ex)
                {
                    EH.StdLogException(BaseMsgForWrapper.log, ex);
                    throw;

                }
            }
        }

        public ProjectMgtFollower(PrivAppHost host, MessageWithUserID msg) : base(host,msg.ChannelID)
        {
            using (MethodLoggerX.Log(""))
            {
                try
                {
                    LoadFromMsg(msg);
                    m_followerID = MarkupText;
                    m_parent = Context;
                    // MsgType is cast back to MessageTypes, so whichever follow type was sent
                    // comes back unchanged.
                    FollowingMsgType = (MessageTypes)MsgType;
                }
                catch (Exception ex)
                {
                    EH.StdLogException(BaseMsgForWrapper.log, ex);

                }
            }
        }
    }
}
