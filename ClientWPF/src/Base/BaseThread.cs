/*
 * Helpers for working with conversation threads on the current host. They create, follow, edit and
 * remove threads, load a thread's messages, and mark threads as read. The static properties act as
 * a process-wide cache of thread models: a flat list and a per-topic dictionary.
 * GetAllThreadsForAllTopicsForHost fills that cache, StaticNewThread clears it, and
 * UpdateCachedThredModelFromMessage updates cached entries in place. Edits and removals resolve
 * the host from the item's AppID and send a markup message of type THREAD or THREAD_REMOVE. They
 * report success only when the send returns a non-null result.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using ClientWPF.Models;
using PAClientShared;
using MessagesPCL;

namespace ClientWPF.Base
{
  public class BaseThread
  {
    #region PROPERTIES
    public static string MsgIDToScrollTo { get; set; }
    /// <summary>
    /// The cache is shared by all callers. The list holds the thread models of every topic
    /// together, and the dictionary holds the same models grouped under their topic ID.
    /// </summary>
    public static List<ThreadModel> TempAllThreadModelsList { get; set; } = new List<ThreadModel>();
    public static Dictionary<string, List<ThreadModel>> TempAllThreadModelsDic { get; set; } = new Dictionary<string, List<ThreadModel>>();
    #endregion

    #region UTILS
    /// <summary>
    /// Returns true when Unfollow returns a non-null result. Exceptions are not caught here and
    /// propagate to the caller.
    /// </summary>
    public static bool UnFollowThread(Thread thread)
    {
      bool returnValue = false;
      if (thread.PvThread.Unfollow() != null)
      {
        returnValue = true;
      }
      return returnValue;
    }

    public static bool FollowThread(Thread thread)
    {
      var returnValue = false;
      if (thread.PvThread.Follow() != null)
      {
        returnValue = true;
      }
      return returnValue;

    }

    /// <summary>
    /// Creates the thread in the current topic of the current host, loads it, then follows it; the
    /// result of Follow is not checked.
    /// </summary>
    public PAClientShared.PVThread NewThread(Thread thread)
    {
      var pvThread = PVThreads.NewThread(BaseValues.CurrentHost, BaseValues.CurrentTopic.Topic.TopicID, thread.MarkupText);

      pvThread.LoadItUp();
      pvThread.Follow();

      return pvThread;
    }

    /// <summary>
    /// If LoadItUp or a later step throws, the exception is logged and the thread that was already
    /// created is still returned. Null comes back only when creation itself fails.
    /// </summary>
    public static PVThread StaticNewThread(string threadName)
    {
      PVThread returnValue = null;
      try
      {
        returnValue = PVThreads.NewThread(BaseValues.CurrentHost, BaseValues.CurrentTopic.Topic.TopicID, threadName);
        returnValue.LoadItUp();
        // FollowThread takes a Thread, so the new PVThread is first converted through
        // ThreadModel.ThreadFromPVThread.
        FollowThread(ThreadModel.ThreadFromPVThread(returnValue));
        // The cache is emptied so that the next GetAllThreadsForAllTopicsForHost call rebuilds it
        // and includes the new thread.
        TempAllThreadModelsList.Clear();
        TempAllThreadModelsDic.Clear();
      }
      catch (Exception exc)
      {
        BaseUtils.LogException(exc);
      }
      return returnValue;
    }

    /// <summary>
    /// A rename resends a THREAD message with the thread's own channel ID and MsgID. If no host
    /// matches the AppID, nothing is sent and false is returned.
    /// </summary>
    public static bool EditThreadName(Thread thread)
    {
      bool returnValue = false;
      var host = BaseCircle.GetPrivappHostFromAppID(thread.AppID);
      MessageWithUserID sendMessageResult = null;

      if (host != null)
      {
        sendMessageResult = UserInterfaceShared.SendMarkupTextMessage(MessageTypes.THREAD, MessageSubTypes.TEXT, host, thread.MarkupText, thread.ChannelID, thread.MsgID, "", "");
      }

      if (sendMessageResult != null)
      {
        returnValue = true;
      }
      return returnValue;
    }
    /// <summary>
    /// In each overload, LoadItUp runs before Messages is read, so the details are built from the
    /// freshly loaded messages.
    /// </summary>
    public List<ThreadDetailsModel> LoadThreadDetails(ThreadModel threadModel)
    {
      threadModel.Thread.PvThread.LoadItUp();
      return ThreadDetailsModel.PopulateFromMessageWithUserID(threadModel.Thread.PvThread.Messages);
    }
    public List<ThreadDetailsModel> LoadThreadDetails(Thread thread)
    {
      thread.PvThread.LoadItUp();
      return ThreadDetailsModel.PopulateFromMessageWithUserID(thread.PvThread.Messages);
    }
    public List<ThreadDetailsModel> LoadThreadDetails(PVThread pvThread)
    {
      pvThread.LoadItUp();
      return ThreadDetailsModel.PopulateFromMessageWithUserID(pvThread.Messages);
    }

    public static List<ThreadDetailsModel> StaticLoadThreadDetails(Thread thread)
    {
      var pvThread = thread.PvThread;
      pvThread.LoadItUp();
      return ThreadDetailsModel.PopulateFromMessageWithUserID(pvThread.Messages);
    }

    public void NewMessage(string message)
    {
      BaseValues.Thread.AddMessaage(message);
    }

    public MessageWithUserID AddNewMessage(string message, PVThread pVThread)
    {
      MessageWithUserID returnValue = null;
      // Each empty-paragraph marker is removed before the emptiness test. For example,
      // "<p><br></p><p><br></p>" becomes "", so nothing is sent and null is returned. The
      // original, unstripped text is what gets sent.
      if (!String.IsNullOrEmpty(message.Replace("<p><br></p>","")))
      {
        returnValue = pVThread.AddMessaage(message);
      }
      return returnValue;
    }
    public void GetDetailsThread()
    {
      // The header copies type, time, ID, state and encryption from the current thread, so a
      // PVThread can be built for it under the current topic.
      MessageWithUserID threadHeader = new MessageWithUserID
      {
        MsgType = BaseValues.CurrentThread.Thread.MsgType,
        MsgTime = BaseValues.CurrentThread.Thread.MsgTime,
        MsgID = BaseValues.CurrentThread.Thread.MsgID,
        State = BaseValues.CurrentThread.Thread.State,
        Encrypted = BaseValues.CurrentThread.Thread.Encrypted
      };
      var pvThread = new PVThread(BaseValues.CurrentHost, BaseValues.CurrentTopic.Topic.TopicID, threadHeader);
      pvThread.LoadItUp();
    }
    #endregion

    public static List<ThreadModel> GetAllThreadsForAllTopics()
    {
      return GetAllThreadsForAllTopicsForHost(BaseValues.CurrentHost);
    }

    public static List<ThreadModel> GetAllThreadsForAllTopicsForHost(PrivAppHost host)
    {
      List<ThreadModel> returnValue = new List<ThreadModel>();
      if (null != host)
      {
        // The cache is reused only if it is non-empty, BaseInbox.ForceReload is false and the
        // first cached thread belongs to this host's AppID. The cached list itself is returned, so
        // callers share one list object.
        if (TempAllThreadModelsList.Count > 0 && BaseInbox.ForceReload == false )
        {
          if (TempAllThreadModelsList.FirstOrDefault()?.Thread?.AppID == host.AppID)
          {
            return TempAllThreadModelsList;
          }
        }

        // Topics are taken from the current circle's joined topics whatever host was passed in.
        foreach (var topic in BaseValues.TopicDataStore.AllJoinedTopicsFromCurrentCircle)
        {
          var allThreads = PVThreads.GetThreadsOnTopic(host, topic.Topic.TopicID);
          var allSelectedThreadModel = new ThreadModel().PopulateFromPVThreads(allThreads);
          foreach (var threadModel in allSelectedThreadModel)
          {
            returnValue.Add(threadModel);
          }
          // Each topic's entry is overwritten. Entries for topics that are not in this loop stay
          // in the dictionary.
          TempAllThreadModelsDic[topic.Topic.TopicID] = allSelectedThreadModel;
        }
        TempAllThreadModelsList = returnValue;
      }
      return returnValue;
    }

    public static bool RemoveMessage(ThreadDetail threadDetail)
    {
      bool returnValue = false;
      try
      {
        var host = BaseCircle.GetPrivappHostFromAppID(threadDetail.AppID);
        if (host != null)
        {
          // A removal is a THREAD_REMOVE message with empty text, aimed at the item's channel and
          // MsgID.
          var sendRevokeResult = UserInterfaceShared.SendMarkupTextMessage(MessageTypes.THREAD_REMOVE, MessageSubTypes.TEXT, host, "", threadDetail.ChannelID, threadDetail.MsgID, "", "");
          if (sendRevokeResult != null)
          {
            returnValue = true;
          }
        }
      }
      catch (Exception exc)
      {
        EH.StdLogException(Logging.GetClassLogger("App"), exc);
      }
      return returnValue;
    }

    public static bool EditMessage(ThreadDetail threadDetail)
    {
      bool returnValue = false;
      try
      {
        var host = BaseCircle.GetPrivappHostFromAppID(threadDetail.AppID);
        if (host != null)
        {
          var sendEditResult = UserInterfaceShared.SendMarkupTextMessage(MessageTypes.THREAD, MessageSubTypes.TEXT, host, threadDetail.MarkupText, threadDetail.ChannelID, threadDetail.MsgID, "", "");
          if (sendEditResult != null)
          {
            returnValue = true;
          }
        }
      }
      catch (Exception exc)
      {
        EH.StdLogException(Logging.GetClassLogger("App"), exc);
      }
      return returnValue;
    }

    public static bool ReadAllSelectedThreads(List<ThreadModel> selectedThreads)
    {
      bool returnValue = false;
      var host = BaseValues.CurrentHost;
      try
      {
        // The read date starts 30 days back and moves forward to the newest LastPostUpdate among
        // threads whose removal succeeded. For example, successful threads last updated 5 and 40
        // days ago give a date 5 days back. An empty list sets the date 30 days back and returns
        // false.
        var recentDate = DateTime.Now.AddDays(-30);
        foreach (var thread in selectedThreads)
        {
          // The return value reflects only the last thread's RemoveObject result.
          returnValue = BaseInbox.RemoveObject(host, thread.Thread.ChannelID, thread.Thread.MsgID, BaseInbox.InboxType.Thread);
          if (returnValue && recentDate < thread.LastPostUpdate)
          {
            recentDate = thread.LastPostUpdate;
          }
        }
        BaseInbox.SetLastReadDateForType(host, BaseInbox.InboxType.Thread, recentDate);
      }
      catch (Exception exception)
      {
        Logging.GetClassLogger("App").Error($"{EH.MethodName("ReadAllSelectedThreads")} - {exception.Message}");
        EH.StdLogException(Logging.GetClassLogger("App"), exception);
      }
      return returnValue;
    }

    public static void UpdateCachedThredModelFromMessage(MessageWithUserID msg)
    {
      // The cache dictionary is looked up by the message's ChannelID. The inbox list is updated
      // whether or not that lookup finds an entry.
      if (TempAllThreadModelsDic.TryGetValue(msg.ChannelID, out var cachedThreads))
      {
        UpdateListThreadModel(cachedThreads, msg);
      }
      UpdateListThreadModel(BaseInbox.ListThreadModels, msg);
    }

    private static void UpdateListThreadModel(List<ThreadModel> threadsList, MessageWithUserID msg)
    {
      // A message belongs to the thread whose MsgID equals the message's Context.
      var threadModel = threadsList.FirstOrDefault((t) => t.Thread.MsgID == msg.Context);
      if (threadModel != null)
      {
        threadModel.LastPostUpdate = msg.MsgTime;
        threadModel.MessageText = msg.MarkupText;
        threadModel.LastPostUserID = msg.UserID;
        threadModel.LastPostDisplayName = BaseProfile.GetUserName(msg.UserID);
        // Sorting ascending by LastPostUpdate and then reversing leaves the list newest first.
        threadsList.Sort(delegate (ThreadModel cm1, ThreadModel cm2)
        {
          return cm1.LastPostUpdate.CompareTo(cm2.LastPostUpdate);
        });
        threadsList.Reverse();
      }
    }

    public static bool RemoveThread(ThreadModel threadModel)
    {
      bool returnValue = false;
      try
      {
        var host = BaseCircle.GetPrivappHostFromAppID(threadModel.Thread.AppID);
        if (host != null)
        {
          var sendRevokeResult = UserInterfaceShared.SendMarkupTextMessage(MessageTypes.THREAD_REMOVE, MessageSubTypes.TEXT, host, "", threadModel.Thread.ChannelID, threadModel.Thread.MsgID, "", "");
          if (sendRevokeResult != null)
          {
            returnValue = true;
          }
        }
      }
      catch (Exception exc)
      {
        BaseUtils.LogException(exc);
      }
      return returnValue;
    }

  }
}
