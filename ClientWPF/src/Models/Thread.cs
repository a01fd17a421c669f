/*
 * Holds one thread's message fields copied from a PVThread, plus the PVThread itself and its
 * follower IDs in ListOfUsers. The date is kept as a DateTime.ToBinary long in _date, and MsgTime
 * converts it in both directions.
 */
using ClientWPF.Base;
using MessagesPCL;
using PAClientShared;
using System;
using System.Collections.Generic;

namespace ClientWPF.Models
{
  public class Thread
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
    /// Reads and writes _date, so setting either property changes the other; ToBinary keeps the
    /// DateTime Kind along with the ticks.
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
    /// <summary>
    /// Computed on each read by passing UserID to BaseProfile.IsThisOneOfMyDevices; it is not
    /// stored.
    /// </summary>
    public bool AmITheOwner { get { return BaseProfile.IsThisOneOfMyDevices(UserID); } }

    public PVThread PvThread { get; set; }
    public List<string> ListOfUsers { get; set; }


  }
}
