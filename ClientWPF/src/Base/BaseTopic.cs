/*
 * Topic operations on the current host. Fixed TopicModel entries describe special topic kinds such
 * as inbox, starred and archived. AddTopic creates a topic. JoinTopic and LeaveTopic send a
 * membership change for the current user's master profile. EditPrivateTopic rewrites a topic's
 * member list and name, then saves both settings blocks. Failures come back as null, false or an
 * error text, and EditPrivateTopic also publishes an error message for the user.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;

using PAClientShared;
using MessagesPCL;
using ClientWPF.Models;
using System.Xaml;
using System.Windows;

namespace ClientWPF.Base
{
  public class BaseTopic : BaseBase
  {
    #region STATIC TOPICS
    /// <summary>
    /// These static fields are not readonly, and each one is a single TopicModel instance shared by
    /// every user of the class. Two of them use TypeTopic.Title. NameImage holds either a short
    /// image name or a pack URI.
    /// </summary>
    public static TopicModel TOPIC_INBOX = new TopicModel(new Topic { Type = eNums.TypeTopic.InBox, DisplayName = BaseConstants.NameTopicInBox, Description = "Inbox", NameImage = "Inbox"});
    public static TopicModel TOPIC_ALL_JOINED = new TopicModel(new Topic {  Type = eNums.TypeTopic.AllTopics, DisplayName = BaseConstants.NameTopicAllTopics, Description = "All Joined Topics", NameImage = "Globeamericas"});
    public static TopicModel TOPIC_STARRED = new TopicModel(new Topic {  Type = eNums.TypeTopic.Starred, DisplayName = BaseConstants.NameTopicStarred, Description = "Starred", NameImage = "Star" });
    public static TopicModel TOPIC_TITLE_JOINED = new TopicModel(new Topic {  Type = eNums.TypeTopic.Title, DisplayName = BaseConstants.NameTopicJoinedTopics, NameImage= "pack://application:,,,/Images/arrow - down.png"});
    public static TopicModel TOPIC_TITLE_NO_ARROW = new TopicModel(new Topic {  Type = eNums.TypeTopic.Title, DisplayName = BaseConstants.NameTopicTopicsNoArrow });
    public static TopicModel TOPIC_JOINING = new TopicModel(new Topic {  Type = eNums.TypeTopic.JoiningTopics, DisplayName = BaseConstants.NameTopicJoiningTopics });
    public static TopicModel TOPIC_MANAGE = new TopicModel(new Topic {  Type = eNums.TypeTopic.JoinATopic, DisplayName = BaseConstants.NameTopicManageTopics, NameImage = "pack://application:,,,/Images/manage.png" });
    public static TopicModel TOPIC_ADD = new TopicModel(new Topic {  Type = eNums.TypeTopic.AddATopic, DisplayName = BaseConstants.NameTopicAddTopic , NameImage = "Plus" });
    public static TopicModel TOPIC_ARCHIVED = new TopicModel(new Topic {  Type = eNums.TypeTopic.Archived, DisplayName = BaseConstants.NameTopicArchived, Description = "Archive", NameImage = "Archive" });
    #endregion

    #region ADD

    /// <summary>
    /// The topic is created with the device profile ID. Null is returned when creation fails or
    /// when ObjectData1 is not a TopicPublicSettings. In that second case the method returns before
    /// the log line, so nothing is logged.
    /// </summary>
    public TopicModel AddTopic(string name, string description, bool isPublic)
    {
      TopicModel returnValue = null;
      var profileID = PrivAppConfig.DeviceProfileID;
      var addTopicResult = BaseValues.CurrentHost.TopicCreate2(name, description, profileID, isPublic);
      if (addTopicResult.Result)
      {
        if (!(addTopicResult.ObjectData1 is TopicPublicSettings tpc)) return returnValue;
        // The new topic is found in the host's channel list by ID; if it is not listed yet, the
        // model is made from what was created.
        returnValue = new TopicModel(BaseValues.CurrentHost.GetChannelsList().FirstOrDefault((w) => w.TopicForJSInfo.TopicID == tpc.ID)?.TopicForJSInfo
          ?? new TopicForJS { TopicID = tpc.ID, DisplayName = name, Description = description, IsPublicTopic = isPublic });
      }
      log.InfoFormat($"{EH.MethodName("AddTopic")} AddTopic - Name: {name} - Result: {addTopicResult.Result} - Result Message:{addTopicResult.MessageText}");

      return returnValue;
    }
    #endregion

    #region JOIN / LEAVE


    public static bool LeaveTopic(Models.TopicModel topicModel)
    {
      // JoinLeaveTopic returns the literal "Success" or an error text, so comparing with that
      // literal is the success test.
      return JoinLeaveTopic(MemberManageAction.Leave, topicModel) == "Success";
    }

    public static bool JoinTopic(Models.TopicModel topicModel)
    {
      return JoinLeaveTopic(MemberManageAction.Join, topicModel) == "Success";
    }


    public static string JoinLeaveTopic(MemberManageAction action, Models.TopicModel topicModel)
    {
      try
      {
        // Membership uses the current user's master profile ID from the peer cache, not the device
        // profile ID that AddTopic uses.
        var ownerProfile = BaseValues.CurrentHost.PeerCache.GetMasterProfileCurrentUser().MasterProfileID;
        var memberManageTopicList = new List<MemberManageTopic>();
        var memberManageTopic = new MemberManageTopic
        {
          Action = action,
          MemberMpfId = ownerProfile,
          TopicId = topicModel.Topic.TopicID,
        };
        memberManageTopicList.Add(memberManageTopic);
        var resultMemberManage = BaseValues.CurrentHost.TopicMembershipManage(memberManageTopicList);
        App.log.InfoFormat("{0} about to {1} for topic {2} - Result: {3}", EH.MethodName("JoinLeaveTopic"), memberManageTopic.Action, topicModel.Topic.DisplayName, resultMemberManage.MessageText);
        // Any exception, including a null host or topic, becomes its message text, so JoinTopic
        // and LeaveTopic then return false.
        return resultMemberManage.Result ? "Success" : resultMemberManage.MessageText;
      }
      catch (Exception exc)
      {
        EH.StdLogException(App.log, exc);
        return exc.Message;
      }
    }


    /// <summary>
    /// Edit the list of particpants in a private topic.
    /// </summary>
    /// <param name="topicModel">Topic to be edited</param>
    /// <param name="participants">A list of participants to be into the topic</param>
    /// <returns>True if the topic was saved, false if it was not saved</returns>
    public static bool EditPrivateTopic(Models.TopicModel topicModel, List<Models.Profile> participants)
    {
      // Name, description and ID are read from the model and passed to the string overload
      // unchanged.
      return EditPrivateTopic(topicModel.Topic.DisplayName, topicModel.Topic.Description, participants, topicModel.Topic.TopicID);
    }


    /// <summary>
    /// Edit the list of particpants in a private topic.
    /// </summary>
    /// <param name="topicName">Name of the topic</param>
    /// <param name="topicDescription">Description of the topic</param>
    /// <param name="participants">A list of participants to be into the topic</param>
    /// <param name="topicID">ID of the topic to be edited</param>
    /// <returns>True if the topic was saved, false if it was not saved</returns>
    public static bool EditPrivateTopic(string topicName, string topicDescription, List<Models.Profile> participants, string topicID)
    {
      // A missing topic ID or an empty or null participant list returns false without publishing
      // an error.
      if (StringExtension.IsNullEmpty(topicID))
      {
        return false;
      }

      if (participants == null || participants.Count < 1)
      {
        return false;
      }

      var ownerProfile = PrivAppConfig.DeviceProfileID;

      // The member list is replaced with exactly these profile IDs in the given order. Duplicates
      // are kept.
      var validParticipants = new List<string>();
      foreach (var participant in participants)
      {
        validParticipants.Add(participant.ProfileId);
      }

      var host = BaseValues.CurrentHost;
      if(host != null)
      {
        var mergedTopicModel = host.GetMergedTopicByID(topicID);
        if(mergedTopicModel != null)
        {
          mergedTopicModel.PublicSettings.MembersMasterProfileIDs = validParticipants;
          mergedTopicModel.PrivateSettings.Name = topicName;
          mergedTopicModel.PrivateSettings.Description = topicDescription;
          mergedTopicModel.PrivateSettings.ID = topicID;
          bool topicUpdated = false;
          // Wait blocks the calling thread until both saves finish, so topicUpdated is read only
          // after the task has set it. An exception thrown inside the task surfaces from Wait
          // wrapped in an AggregateException.
          Task.Factory.StartNew(() =>
          {
            topicUpdated = host.SoMgr.SCU_ChannelAddUpdatePublicSettings(mergedTopicModel.PublicSettings);
            host.SoMgr.SCU_ChannelAddUpdatePrivate(mergedTopicModel.PrivateSettings);
          }).Wait();

          // Only the result of the public-settings save decides success. The private-settings save
          // result is not checked.
          if (!topicUpdated)
          {
            App.log.WarnFormat("{0} could not find new channel, create must have failed for {1}", new StackFrame().GetMethod().Name, topicName);
            BaseNotifications.PublishErrorShowMessage("We had problems to edit the Topic, please try again");
            return false;
          }
        }
        else
        {
          BaseNotifications.PublishErrorShowMessage("We had problems to edit the Topic, please try again");
          return false;
        }
      }
      else
      {
        BaseNotifications.PublishErrorShowMessage("We had problems to edit the Topic, please try again");
        return false;
      }
      // The topic joined-or-left notification is published with a null argument, and only after a
      // successful save.
      BaseNotifications.PublishTopicJoinedOrLeaved(null);

      return true;
    }

    #endregion





  }
}
