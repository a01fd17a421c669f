using System;
using System.Collections.Generic;

namespace ClientWPF.Models
{
    /// <summary>
    /// A chat room: a topic of a circle; MsgID names one of its messages when a message is edited.
    /// CreatedByUsername holds the creator's profile ID.
    /// </summary>
    public class Chat
    {
        public string TopicID { get; set; }
        public string AppID { get; set; }
        public string DisplayName { get; set; }
        public string CreatedByUsername { get; set; }
        public DateTime DateCreated { get; set; }
        public List<string> ListOfUsers { get; set; } = new List<string>();
        public string MsgID { get; set; }
    }
}
