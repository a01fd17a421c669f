/*
 * Event arguments holding a host list that starts empty, not null.
 */
using PAClientShared;
using System.Collections.Generic;

namespace ClientWPF.Base
{
    public class CirclesAreLoadedEventArgs : BaseEventArgs
    {
        public List<IPrivAppHost> CircleList { get; set; } = new List<IPrivAppHost>();
    }
}
