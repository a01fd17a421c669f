/*
 * Turns MessageWithUserID records into ThreadDetailsModel items for a thread's detail view. Each
 * message becomes a ThreadDetail that keeps its date as a ToBinary long, and the comparer sorts
 * models by that date.
 */
using ClientWPF.Base;
using MessagesPCL;
using System;
using System.Collections.Generic;

namespace ClientWPF.Models
{
  public class ThreadDetailsModel : BaseModel
  {
    public ThreadDetail ThreadDetail { get; set; }
    /// <summary>
    /// Orders models by ThreadDetail.MsgTime, oldest first, so a List.Sort with it puts posts in
    /// time order; both models must have a ThreadDetail.
    /// </summary>
    public class ThreadDetailsDateTimeComparer : IComparer<ThreadDetailsModel>
    {
      public int Compare(ThreadDetailsModel x, ThreadDetailsModel y)
      {
        return x.ThreadDetail.MsgTime.CompareTo(y.ThreadDetail.MsgTime);
      }
    }

    public string StarImage { get; set; }
    public string UserName { get; set; } = "";

    /// <summary>
    /// Copies each field one to one, with two defaults: a null MsgID becomes "" and a null AppID
    /// becomes the current host's AppID. MsgTime needs no copy because it is read from _date.
    /// </summary>
    public static ThreadDetail FromMessageWithUserID(MessageWithUserID messageWithUserID)
    {
      return new ThreadDetail()
      {
        MsgID = messageWithUserID.MsgID ?? "",
        UserID = messageWithUserID.UserID,
        TargetUsers = messageWithUserID.TargetUsers,
        AppID = messageWithUserID.AppID ?? BaseValues.CurrentHost.AppID,
        MsgType = messageWithUserID.MsgType,
        ChannelID = messageWithUserID.ChannelID,
        ContextInt = messageWithUserID.ContextInt,
        ObjectPath = messageWithUserID.ObjectPath,
        Context = messageWithUserID.Context,
        _date = messageWithUserID._date,
        MarkupText = messageWithUserID.MarkupText,
        Base64Data = messageWithUserID.Base64Data,
        AdditionalDataJson = messageWithUserID.AdditionalDataJson,
        MsgSubType = messageWithUserID.MsgSubType,
        State = messageWithUserID.State,
        Encrypted = messageWithUserID.Encrypted,
        Deleted = messageWithUserID.Deleted,
        IsRealTimeMessage = messageWithUserID.IsRealTimeMessage
      };
    }

    /// <summary>
    /// Builds one model per message, in input order. StarImage starts empty, and UserName is looked
    /// up from the message's UserID.
    /// </summary>
    public static List<ThreadDetailsModel> PopulateFromMessageWithUserID(List<MessageWithUserID> listMessageWithUserID)
    {
      var listThreadDetailsModel = new List<ThreadDetailsModel>();
      foreach (var item in listMessageWithUserID)
      {
        listThreadDetailsModel.Add(new ThreadDetailsModel()
        {
          ThreadDetail = FromMessageWithUserID(item),
          StarImage = "",
          UserName = BaseProfile.GetUserName(item.UserID)
        });
      }
      return listThreadDetailsModel;
    }
  }

  public class ThreadDetail
  {
    public string UserID { get; set; }
    public string TargetUsers { get; set; }
    public string AppID { get; set; }
    public int MsgType { get; set; }
    public string ChannelID { get; set; }
    public int ContextInt { get; set; }
    public string ObjectPath { get; set; }
    public string Context { get; set; }
    public long _date { get; set; }

    /// <summary>
    /// Same conversion as Thread.MsgTime: it reads and writes _date through DateTime.FromBinary and
    /// ToBinary.
    /// </summary>
    public DateTime MsgTime
    {
      get
      {
        return DateTime.FromBinary(_date);
      }
      set
      {
        _date = value.ToBinary();
      }
    }
    public string MarkupText { get; set; }

    public string MsgID { get; set; }
    public string Base64Data { get; set; }
    public string AdditionalDataJson { get; set; }
    public int MsgSubType { get; set; } = 1;
    public int State { get; set; }
    public bool Encrypted { get; set; }
    public bool Deleted { get; set; }
    public bool IsRealTimeMessage { get; set; }

    public ThreadDetail(){}

    /// <summary>
    /// Takes only AppID and ChannelID from the model's Thread. Every other field keeps its default,
    /// so MsgSubType is 1 and the date is 0.
    /// </summary>
    public ThreadDetail(ThreadModel threadModel)
    {
      AppID = threadModel.Thread.AppID;
      ChannelID = threadModel.Thread.ChannelID;
    }

  }
}
