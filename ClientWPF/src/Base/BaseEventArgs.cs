/*
 * Event arguments carrying an AppId string; the other argument types shown inherit from this
 * class.
 */
using System;

namespace ClientWPF.Base
{
    public class BaseEventArgs : EventArgs
    {
        public string AppId { get; set; }
    }
}
