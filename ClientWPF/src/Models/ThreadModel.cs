/*
 * Wraps a Thread for a thread-list row and builds it from PVThread data. PopulateFromPVThreads
 * reads the master profile once and hands it to PopulateThreadModelFromPvThread for each PVThread.
 * That method derives the last-post preview, mention flag, follower counts and star state,
 * converts the PVThread with FromPVThread, and may add a "following" tag. Several getters read
 * shared static state (CircleMember, BaseValues, BaseStates) on every access, and reading
 * Participants also rewrites NameOwner and IFollow.
 */
using ClientWPF.Base;
using MessagesPCL;
using PAClientShared;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace ClientWPF.Models
{
  public class ThreadModel : BaseModel
  {
    private bool isLoadingStart = false;

    private string avatar;
    /// <summary>
    /// Public, and replaced with a new list each time Participants is read.
    /// </summary>
    public List<Profile> participants = null;
    bool hasMention;
    string _LastPostDisplayName;

    public Thread Thread { get; set; }
    public bool IsStarred { get; set; }
    public string TagImage { get; set; }
    /// <summary>
    /// Raises a change notification on every set, even when the value is unchanged.
    /// </summary>
    public bool IsLoadingStart {
      get => isLoadingStart;
      set
      {
        isLoadingStart = value;
        RaisePropertyChanged("IsLoadingStart");
      }
    }
    public string Avatar
    {
      get => avatar;
      set
      {
        avatar = value;
        RaisePropertyChanged("Avatar");
      }
    }
    public int ThreadFollow { get; set; }
    public int AllThreads { get; set; }
    public string NameOwner { get; set; }

    /// <summary>
    /// Rebuilds the list on every read. For each ID in Thread.ListOfUsers it wraps the matching
    /// circle member in a new Profile and tags the thread owner. Example: if ListOfUsers holds "u1"
    /// and "u2" and u1 owns the thread with the name "A", the result is "A (Owner)" followed by
    /// u2's profile, and NameOwner becomes "Created by A (Owner)".
    /// </summary>
    public List<Profile> Participants
    {
      get
      {
        participants = new List<Profile>();
        NameOwner = "";

        try
        {
          // When the member dictionary is empty the loop is skipped, so the list ends up holding
          // only the placeholder added below.
          if (CircleMember.ProfileMembersDictionary.Count > 0)
          {
            // Null when Thread is null or when the owner is not among the circle members; no
            // profile is tagged in either case.
            var threadOwner = CircleMember.ProfilesMembersList.FirstOrDefault(f => f.UserID == Thread?.UserID);

            if (Thread?.ListOfUsers != null)
              foreach (var item in (Thread?.ListOfUsers))
              {
                Profile profile = new Profile(CircleMember.ProfilesMembersList.FirstOrDefault(f => f.UserID == item));

                // The Contains check keeps the suffix from being added twice when a profile's name
                // already carries it.
                if (profile.UserID == threadOwner?.UserID && !profile.Name.Contains("(Owner)"))
                {
                  NameOwner = "Created by "+profile.Name + " (Owner)";
                  profile.Name += " (Owner)";
                }

                participants.Add(profile);
              }
          }
          // Side effect: IFollow is set on every read, true when the current profile's UserID is
          // in the list.
          IFollow = participants?.Where(w => w.UserID == BaseValues.MyProfile.UserID).Count() > 0;

          // The owner is detected by the "(Owner)" text in a name, so a missing owner adds a
          // nameless-ID placeholder profile.
          if (participants.FirstOrDefault(f => f.Name.Contains("(Owner)")) is null)
          {
            participants.Add(new Profile() { Name = "Creator is no longer in this Circle" });
            NameOwner = "Creator is no longer in this Circle";
          }
        }
        catch (Exception ex)
        {
          // Errors are logged rather than thrown, and whatever was collected so far is returned.
          App.log.Error(EH.MethodName("Participants") + " - " + ex.Message);
          EH.StdLogException(App.log, ex);
        }

        return participants;
      }
    }
    /// <summary>
    /// Uses PvThread, which is set only by ThreadFromPVThread or FromPVThread.
    /// </summary>
    public int Followers { get { return Thread.PvThread.Followers.Count(); } }
    public int AllPostsOfThisThread { get; set; }
    public bool IFollow { get; set; }
    public DateTime LastPostUpdate { get; set; }

    public bool HasMention
    {
      get { return hasMention; }
      set
      {
        hasMention = value;
        RaisePropertyChanged("HasMention");
      }
    }

    public string LastPostUserID { get; set; }
    public string MessageText { get; set; }
    public string LastPostDisplayName
    {
      get { return _LastPostDisplayName; }
      set
      {
        // A non-empty name is cut with ChopStringAtFirstPositionOf(" ") and then gets ": "
        // appended; an empty value stores null.
        _LastPostDisplayName = (value.NotNullEmpty()) ? (value.ChopStringAtFirstPositionOf(" ") + ": ") : null;
      }
    }


    public double HeightCell => 60;
    /// <summary>
    /// The left margin is 30 in the inbox and 10 elsewhere.
    /// </summary>
    public double MarginLeftCell => IsTypeInBox? 30 : 10;

    public bool IsCellCompacted =>
      BaseStates.Instance.IsThreadCellCompacted;

    /// <summary>
    /// The null-conditionals make this false when there is no current topic.
    /// </summary>
    public bool IsTypeInBox =>
      BaseValues.CurrentTopic?.Topic?.Type == eNums.TypeTopic.InBox;

    BaseTag _baseTag;
    public BaseTag BaseTag
    {
      get
      {
        // Created on first read, and only when AppID and ChannelID are both non-empty; otherwise
        // it stays null and the check runs again on the next read. The setter can replace the
        // cached value.
        if (_baseTag == null && !string.IsNullOrEmpty(Thread.AppID) && !string.IsNullOrEmpty(Thread.ChannelID))
        {
          _baseTag = new BaseTag(Thread.AppID, Thread.ChannelID, Thread.MsgID);
        }
        return _baseTag;
      }
      set { _baseTag = value; }
    }

    /// <summary>
    /// Gives "" when no BaseTag could be built.
    /// </summary>
    public string Tag => BaseTag?.TagsString ?? "";

    /// <summary>
    /// Set only inside PopulateThreadModelFromPvThread; copying constructors leave these null.
    /// </summary>
    public string MessageUser { get; private set; }
    public string FollowersText { get; private set; }

    public ThreadModel()
    {
      Thread = new Thread();
    }

    /// <summary>
    /// Shares the same Thread object with the source. NameOwner, IFollow, MessageUser and
    /// FollowersText are not copied. A null source leaves Thread null, because this constructor
    /// does not create one.
    /// </summary>
    public ThreadModel(ThreadModel threadModel)
    {
      if (threadModel == null)
        return;
      Thread = threadModel.Thread;
      IsStarred = threadModel.IsStarred;
      TagImage = threadModel.TagImage;
      Avatar = threadModel.Avatar;
      ThreadFollow = threadModel.ThreadFollow;
      AllThreads = threadModel.AllThreads;
      BaseTag = threadModel.BaseTag;
      AllPostsOfThisThread = threadModel.AllPostsOfThisThread;
      LastPostUserID = threadModel.LastPostUserID;
      LastPostUpdate = threadModel.LastPostUpdate;
      HasMention = threadModel.HasMention;
      MessageText = threadModel.MessageText;
    }

    /// <summary>
    /// Unlike FromPVThread, this does not fill ListOfUsers. MsgTime is assigned after _date in the
    /// initializer, so _date ends up as pvThread.MsgTime.ToBinary().
    /// </summary>
    public static Thread ThreadFromPVThread(PVThread pvThread)
    {
      return new Thread()
      {
        MsgID = pvThread.MsgID ?? "",
        UserID = pvThread.UserID,
        TargetUsers = pvThread.TargetUsers,
        AppID = pvThread.AppID,
        MsgType = pvThread.MsgType,
        ChannelID = pvThread.ChannelID,
        ContextInt = pvThread.ContextInt,
        ObjectPath = pvThread.ObjectPath,
        Context = pvThread.Context,
        _date = pvThread._date,
        MarkupText = pvThread.MarkupText,
        Base64Data = pvThread.Base64Data,
        AdditionalDataJson = pvThread.AdditionalDataJson,
        MsgSubType = pvThread.MsgSubType,
        State = pvThread.State,
        Encrypted = pvThread.Encrypted,
        Deleted = pvThread.Deleted,
        IsRealTimeMessage = pvThread.IsRealTimeMessage,
        MsgTime = pvThread.MsgTime,
        PvThread = pvThread
      };
    }

    /// <summary>
    /// Writes the values onto old, not onto the instance being constructed, which keeps its
    /// defaults. A null threadModel leaves old untouched.
    /// </summary>
    public ThreadModel(ref ThreadModel old, ThreadModel threadModel)
    {
      if (threadModel == null)
        return;
      old.Thread = threadModel.Thread;
      old.IsStarred = threadModel.IsStarred;
      old.TagImage = threadModel.TagImage;
      old.Avatar = threadModel.Avatar;
      old.ThreadFollow = threadModel.ThreadFollow;
      old.AllThreads = threadModel.AllThreads;
      old.BaseTag = threadModel.BaseTag;
      old.AllPostsOfThisThread = threadModel.AllPostsOfThisThread;
      old.LastPostUserID = threadModel.LastPostUserID;
      old.LastPostUpdate = threadModel.LastPostUpdate;
      old.HasMention = threadModel.HasMention;
      old.MessageText = threadModel.MessageText;
    }

    /// <summary>
    /// Replaces only old.Thread, built by FromPVThread so that ListOfUsers holds the followers; a
    /// null pvThread changes nothing.
    /// </summary>
    public ThreadModel(ref ThreadModel old, PVThread pvThread)
    {
      if (pvThread == null)
        return;

      old.Thread = FromPVThread(pvThread);
    }

    /// <summary>
    /// Same mapping as ThreadFromPVThread, and ListOfUsers also points to pvThread.Followers, which
    /// Participants walks.
    /// </summary>
    public Thread FromPVThread(PVThread pvThread)
    {
      return new Thread()
      {
        MsgID = pvThread.MsgID ?? "",
        UserID = pvThread.UserID,
        TargetUsers = pvThread.TargetUsers,
        AppID = pvThread.AppID,
        MsgType = pvThread.MsgType,
        ChannelID = pvThread.ChannelID,
        ContextInt = pvThread.ContextInt,
        ObjectPath = pvThread.ObjectPath,
        Context = pvThread.Context,
        _date = pvThread._date,
        MarkupText = pvThread.MarkupText,
        Base64Data = pvThread.Base64Data,
        AdditionalDataJson = pvThread.AdditionalDataJson,
        MsgSubType = pvThread.MsgSubType,
        State = pvThread.State,
        Encrypted = pvThread.Encrypted,
        Deleted = pvThread.Deleted,
        IsRealTimeMessage = pvThread.IsRealTimeMessage,
        MsgTime = pvThread.MsgTime,
        PvThread = pvThread,
        ListOfUsers = pvThread.Followers
      };
    }

    /// <summary>
    /// Carries only type, time, ID, state and encryption; every other MessageWithUserID field keeps
    /// its default.
    /// </summary>
    public MessageWithUserID GetMessageWithUserID(Thread thread)
    {
      return new MessageWithUserID()
      {
        MsgType = thread.MsgType,
        MsgTime = thread.MsgTime,
        MsgID = thread.MsgID,
        State = thread.State,
        Encrypted = thread.Encrypted
      };
    }

    /// <summary>
    /// The master profile is read once and shared by every item. The output keeps the input order.
    /// </summary>
    public List<ThreadModel> PopulateFromPVThreads(List<PVThread> listPvThread)
    {
      var listThreadModel = new List<ThreadModel>();
      var mp = BaseValues.CurrentHost.MasterProfile();
      foreach (var item in listPvThread)
      {
        listThreadModel.Add(PopulateThreadModelFromPvThread(item, mp));
      }
      return listThreadModel;
    }

    public ThreadModel PopulateThreadModelFromPvThread(PVThread item, MasterProfileSettings pf)
    {
      var lastPostMessage = string.Empty;
      var lastPostUserName = string.Empty;
      var msgHasMention = false;
      var userID = string.Empty;


      // Starts as the thread's own time and is replaced by the last message's time whenever any
      // messages exist, even when that message's markup is empty.
      var msgTime = item.MsgTime;

      msgHasMention = false;

      if (item.Messages?.Count > 0)
      {
        var lastMessage = item.Messages.LastOrDefault();
        if (!lastMessage.MarkupText.IsNullEmpty())
        {
          // Tags are removed with a regex and &nbsp; becomes a space; a post with only an image
          // and no text shows "📷 added".
          lastPostMessage = Regex.Replace(lastMessage.MarkupText, @"<.*?>", String.Empty);
          lastPostMessage = lastPostMessage.Replace("&nbsp;", " ");
          if (lastPostMessage.Trim().IsNullEmpty() && lastMessage.MarkupText.Contains("<img"))
          {
            lastPostMessage = "📷 added";
          }

          var userName = BaseProfile.GetUserName(lastMessage.UserID);

          if (userName.Length > 0)
          {
            lastPostUserName = userName.ChopStringAtFirstPositionOf(" ");
          }

          // Checks the raw markup, tags included, for the current ProfileId with its hyphens
          // removed; for example, an ID "ab-cd" is searched for as "abcd".
          if (lastMessage.MarkupText.Contains(BaseValues.MyProfile.ProfileId.Replace("-", "")))
          {
            msgHasMention = true;
          }

          userID = lastMessage.UserID;

          if (!userID.IsNullEmpty())
            BaseProfile.GetUserName(userID);
        }

        msgTime = lastMessage.MsgTime;
      }

      //get the followers
      var listProfileFollowers = BaseProfile.LoadProfiles(item.Followers);
      int threadFollow = listProfileFollowers.Where(w => w.ProfileId == pf.MasterProfileID).Count();

      bool iFollow = false;

      if (threadFollow > 0)
      {
        iFollow = true;
      }

      var thread = FromPVThread(item);

      var privappHost = BaseCircle.GetPrivappHostFromAppID(item.AppID);

      var threadModel = new ThreadModel
      {
        AllThreads = 1,
        Thread = thread,
        MessageText = lastPostMessage,
        MessageUser = lastPostUserName,
        TagImage = ""
      };
      threadModel.AllPostsOfThisThread = item.Messages?.Count ?? 0;
      threadModel.ThreadFollow = threadFollow;
      threadModel.LastPostUpdate = msgTime;
      threadModel.HasMention = msgHasMention;
      // When privappHost is null, the lifted comparison null > 0 is false, so the thread is not
      // starred.
      threadModel.IsStarred = privappHost?.GetUserStars(item.MsgID) > 0;
      threadModel.Avatar = BaseProfile.ThumbnailBase64(item.UserID ?? "");
      threadModel.LastPostUserID = userID;
      // Examples: null or 0 followers gives "No Followers", 1 gives "1 Follower", and 3 gives "3
      // Followers".
      threadModel.FollowersText = item.Followers?.Count > 0 ?
        item.Followers?.Count == 1 ? $"1 Follower" : $"{item.Followers.Count} Followers"
        : $"No Followers";
      threadModel.IFollow = iFollow;
      // BaseTag is null when AppID or ChannelID is missing, and then no tag is added; "following"
      // is added only once.
      var l = threadModel.BaseTag?.Tags;
      // The tag list is changed in place, so the change shows up through Tag on this model.
      if (iFollow && l != null && !l.Contains("following"))
      {
        l.Add("following");
      }

      return threadModel;
    }
  }
}
