/*
 * Wraps a Topic with its merged settings, UI info and membership state for channel lists. Its
 * constructors build the Topic from a Topic, a TopicForJS or a PaUiTopicInfo, and in the last two
 * HTML-decode names and descriptions. Equality and hashing use TopicId, which is cached on first
 * read. Statistics and TopicIdJS depend on Topic.Type.
 */
using ClientWPF.Base;
using PAClientShared;
using System;
using System.ComponentModel;

namespace ClientWPF.Models
{
  public class TopicModel : BaseModel
  {
    /// <summary>
    /// Cached on first read: the Topic's TopicID, or else a generated "topic-" plus a new Guid.
    /// Later changes to Topic.TopicID do not change it, and two models without an ID never compare
    /// equal.
    /// </summary>
    public string TopicId
    {
      get
      {
        if (string.IsNullOrEmpty(_topicId))
        {
          _topicId = Topic?.TopicID ?? $"topic-{Guid.NewGuid()}";
        }
        return _topicId;
      }
    }
    string _topicId;


    /// <summary>
    /// Backend storage
    /// </summary>
    public Topic Topic { get; set; }
    public TopicMergedSettings TopicMergedSettings { get; set; }
    public PaUiTopicInfo PaUiTopicInfo { get; set; }
    public TopicForJS TopicForJSInfo { get; set; }
    public int TotalMembers { get; set; }
    public int FollowThreads { get; set; }
    public int AllThreads { get; set; }
    public bool StartingMembership { get; set; }

    public int NumberFiles { get; set; }

    bool isMember;
    public bool IsMember
    {
      get => isMember;
      set
      {
        isMember = value;
        RaisePropertyChanged(nameof(IsMember));
      }
    }

    bool isJoining;
    public bool IsJoining
    {
      get => isJoining;
      set
      {
        isJoining = value;
        RaisePropertyChanged(nameof(IsJoining));
      }
    }

    /// <summary>
    /// Reads Topic without a null check, so Topic must be set before binding to this.
    /// </summary>
    public string VisibilityString => Topic.IsPublicTopic == true ? $"Visibility: Public" : $"Visibility: Private";

    /// <summary>
    /// The argument is not used; this only creates an empty Topic.
    /// </summary>
    public TopicModel(bool isEmpty)
    {
      Topic = new Topic();
    }

    /// <summary>
    /// Shares the source's Topic and settings objects rather than copying them.
    /// </summary>
    public TopicModel(TopicModel topicModel)
    {
      Topic = topicModel.Topic;
      TopicMergedSettings = topicModel.TopicMergedSettings;
      TotalMembers = topicModel.TotalMembers;
      FollowThreads = topicModel.FollowThreads;
      AllThreads = topicModel.AllThreads;
      IsMember = topicModel.IsMember;
      StartingMembership = topicModel.StartingMembership;
      NumberFiles = topicModel.NumberFiles;
      PaUiTopicInfo = topicModel.PaUiTopicInfo;
      TopicForJSInfo = topicModel.TopicForJSInfo;
      IsJoining = topicModel.IsJoining;
    }

    /// <summary>
    /// Writes onto old, not onto the new instance, which is left with a null Topic.
    /// </summary>
    public TopicModel(ref TopicModel old, TopicModel topicModel)
    {
      old.Topic = topicModel.Topic;
      old.TopicMergedSettings = topicModel.TopicMergedSettings;
      old.TotalMembers = topicModel.TotalMembers;
      old.FollowThreads = topicModel.FollowThreads;
      old.AllThreads = topicModel.AllThreads;
      old.IsMember = topicModel.IsMember;
      old.StartingMembership = topicModel.StartingMembership;
      old.NumberFiles = topicModel.NumberFiles;
      old.PaUiTopicInfo = topicModel.PaUiTopicInfo;
      old.TopicForJSInfo = topicModel.TopicForJSInfo;
      old.IsJoining = topicModel.IsJoining;
    }

    /// <summary>
    /// Makes a separate Topic through Topic's copy constructor, so later edits to the source topic
    /// do not reach this model.
    /// </summary>
    public TopicModel(Topic topic)
    {
      Topic = new Topic(topic);
    }

    /// <summary>
    /// Names and descriptions are HTML-decoded, and a private topic gets the "lock" image. With no
    /// merged settings, CreatorID is "" and IsCurrentUserCreator is false. IsLeavable is not set
    /// here, so it stays false.
    /// </summary>
    public TopicModel(TopicForJS topicForJS)
    {
      var topicMergedSettings = BaseValues.CurrentHost.GetMergedTopicByID(topicForJS.TopicID);
      var topic = new Topic
      {
        Type = eNums.TypeTopic.Topics,
        NameImage = topicForJS.IsPublicTopic ? "" : "lock",
        OriginalName = BaseUtils.GetStringFromDecodeHtml(topicForJS.DisplayName),
        DisplayName = BaseUtils.GetStringFromDecodeHtml(topicForJS.DisplayName),
        Description = BaseUtils.GetStringFromDecodeHtml(topicForJS.Description),
        TopicID = topicForJS.TopicID,
        IsPublicTopic = topicForJS.IsPublicTopic,
        IsDefaultChannel = topicForJS.IsDefaultChannel,
        UnreadCount = topicForJS.UnreadCount,
        MsgCount = topicForJS.MsgCount,
        IsCurrentUserCreator = GetIsCurrentUserCreator(topicMergedSettings?.PublicSettings?.CreatorID),
        MemberCount = topicForJS.MemberCount,
        DateCreated = topicForJS.DateCreated,
        CreatedByUsername = topicForJS.CreatedByUsername,
        CreatorID = topicMergedSettings?.PublicSettings?.CreatorID ?? "",
        AppID = BaseValues.CurrentHost.AppID
      };

      Topic = topic;
      TopicMergedSettings = topicMergedSettings;
      TopicForJSInfo = topicForJS;
    }

    public TopicModel(PaUiTopicInfo paUiTopicInfo)
    {
      if (paUiTopicInfo != null)
      {
        // Same build as the TopicForJS constructor, but IsLeavable is true for every channel that
        // is not the default one. A null paUiTopicInfo leaves Topic null.
        var topicMergedSettings = BaseValues.CurrentHost.GetMergedTopicByID(paUiTopicInfo.TopicForJSInfo.TopicID);
        var topic = new Topic
        {
          Type = eNums.TypeTopic.Topics,
          NameImage = paUiTopicInfo.TopicForJSInfo.IsPublicTopic ? "" : "lock",
          TopicID = paUiTopicInfo.TopicForJSInfo.TopicID,
          IsPublicTopic = paUiTopicInfo.TopicForJSInfo.IsPublicTopic,
          IsLeavable = !paUiTopicInfo.TopicForJSInfo.IsDefaultChannel,
          OriginalName = BaseUtils.GetStringFromDecodeHtml(paUiTopicInfo.TopicForJSInfo.DisplayName),
          DisplayName = BaseUtils.GetStringFromDecodeHtml(paUiTopicInfo.TopicForJSInfo.DisplayName),
          Description = BaseUtils.GetStringFromDecodeHtml(paUiTopicInfo.TopicForJSInfo.Description),
          IsDefaultChannel = paUiTopicInfo.TopicForJSInfo.IsDefaultChannel,
          UnreadCount = paUiTopicInfo.TopicForJSInfo.UnreadCount,
          MsgCount = paUiTopicInfo.TopicForJSInfo.MsgCount,
          IsCurrentUserCreator = GetIsCurrentUserCreator(topicMergedSettings?.PublicSettings?.CreatorID),
          MemberCount = paUiTopicInfo.TopicForJSInfo.MemberCount,
          DateCreated = paUiTopicInfo.TopicForJSInfo.DateCreated,
          CreatedByUsername = paUiTopicInfo.TopicForJSInfo.CreatedByUsername,
          CreatorID = topicMergedSettings?.PublicSettings?.CreatorID ?? "",
          AppID = BaseValues.CurrentHost.AppID
        };

        Topic = topic;
        TotalMembers = paUiTopicInfo.TopicForJSInfo.MemberCount;
        // The default channel always counts as joined, whatever isJoined says.
        IsMember = paUiTopicInfo.isJoined || paUiTopicInfo.TopicForJSInfo.IsDefaultChannel;
        StartingMembership = paUiTopicInfo.isJoined || paUiTopicInfo.TopicForJSInfo.IsDefaultChannel;
        TopicMergedSettings = topicMergedSettings;
        PaUiTopicInfo = paUiTopicInfo;
        TopicForJSInfo = paUiTopicInfo.TopicForJSInfo;
      }
    }

    /// <summary>
    /// A null ID returns false without checking devices.
    /// </summary>
    bool GetIsCurrentUserCreator(string id)
    {
      return (id != null) ? BaseProfile.IsThisOneOfMyDevices(id) : false;
    }

    #region Equals and GetHashCode
    //Used by the GroupedList
    public override bool Equals(object obj)
    {
      var topicModel = obj as TopicModel;
      if (topicModel is null)
      {
        return false;
      }
      else
      {
        return topicModel.TopicId == this.TopicId;
      }
    }

    /// <summary>
    /// Uses the same TopicId as Equals, so equal models hash the same.
    /// </summary>
    public override int GetHashCode()
    {
      return this.TopicId.GetHashCode();
    }
    #endregion

    /// <summary>
    /// Inbox topics show the count of new threads from BaseInbox, recomputed on every read; other
    /// topics show followed and total thread counts.
    /// </summary>
    public string Statistics
    {
      get
      {
        var stats = $"Following {FollowThreads} of {AllThreads} Threads";
        if (Topic != null && Topic.Type == eNums.TypeTopic.InBox)
        {
          var listThreadsNew = BaseInbox.GetThreadModels(BaseValues.CurrentHost);
          stats = $"{listThreadsNew.Count} New Threads";

        }
        return stats;
      }
    }

    public string TopicIdJS
    {
      get
      {
        // Inbox, AllTopics and Starred map to fixed keys; every other type uses TopicId.
        switch (Topic.Type)
        {
          case eNums.TypeTopic.InBox:
            return "inbox";
          case eNums.TypeTopic.AllTopics:
            return "alljoined";
          case eNums.TypeTopic.Starred:
            return "starred";
          default:
            return TopicId;
        }
      }
    }
  }
}
