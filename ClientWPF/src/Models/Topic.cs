/*
 * Holds a channel's display data: its type, names, IDs, membership counts and creator flags.
 * DisplayName, Description and IsLeavable raise change notifications through BaseModel; the other
 * properties do not. The copy constructor copies each field except AppID.
 */
using ClientWPF.Base;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace ClientWPF.Models
{
  public class Topic : BaseModel
  {
    string displayName;
    string description;
    /// <summary>
    /// Public backing field; writing it directly skips the IsLeavable change notification.
    /// </summary>
    public bool isLeavable = false;
    public eNums.TypeTopic Type { get; set; }
    public string CreatorID { get; set; }
    public string NameImage { get; set; }
    public string OriginalName { get; set; }

    public string DisplayName
    {
      get => displayName;
      set
      {
        displayName = value;
        RaisePropertyChanged(nameof(DisplayName));
      }
    }

    public string Description
    {
      get => description;
      set
      {
        description = value;
        RaisePropertyChanged(nameof(Description));
      }
    }
    public string TopicID { get; set; }
    public bool IsPublicTopic { get; set; }
    public bool IsLeavable
    {
      get => isLeavable;
      set
      {
        isLeavable = value;
        RaisePropertyChanged(nameof(IsLeavable));
      }
    }

    public bool IsDefaultChannel { get; set; }
    public int UnreadCount { get; set; }
    public int MsgCount { get; set; }
    public bool IsCurrentUserCreator { get; set; }
    public int MemberCount { get; set; }
    public string DateCreated { get; set; }
    public string CreatedByUsername { get; set; }
    /// <summary>
    /// Can be set only inside this assembly; TopicModel fills it from the current host.
    /// </summary>
    public string AppID { get; internal set; }

    public Topic()
    {

    }

    /// <summary>
    /// A null source leaves every property at its default. OriginalName is taken from the source's
    /// DisplayName, so the copy's OriginalName starts equal to its DisplayName. AppID is not
    /// copied.
    /// </summary>
    public Topic (Topic topic)
    {
      if (topic == null)
      {
        return;
      }
      Type = topic.Type;
      CreatorID = topic.CreatorID;
      NameImage = topic.NameImage;
      OriginalName = topic.DisplayName;
      DisplayName = topic.DisplayName;
      Description = topic.Description;
      TopicID = topic.TopicID;
      IsPublicTopic = topic.IsPublicTopic;
      IsLeavable = topic.IsLeavable;
      IsDefaultChannel = topic.IsDefaultChannel;
      UnreadCount = topic.UnreadCount;
      MsgCount = topic.MsgCount;
      IsCurrentUserCreator = topic.IsCurrentUserCreator;
      MemberCount = topic.MemberCount;
      DateCreated = topic.DateCreated;
      CreatedByUsername = topic.CreatedByUsername;
    }
  }
}
