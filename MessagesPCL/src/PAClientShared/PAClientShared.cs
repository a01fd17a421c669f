/*
 * Provides a process-wide registry that hands out one lock object per database path, plus plain
 * records for trouble tickets and out-of-circle messages. Each OutOfCircleMessage subclass fixes
 * its MessageType in its constructor, so a receiver can tell the kinds apart by that int.
 */
namespace PAClientShared
{
    using System;
    using System.Collections.Generic;

    public class LockObjectForPath
    {
        /// <summary>
        /// Returns the same object for every call with a given path, creating it on the first
        /// request. Keys match case-insensitively under the current culture, so "C:\Data\a.db" and
        /// "c:\data\A.DB" share one lock. The dictionary itself is the monitor guarding the lookup
        /// and insert.
        /// </summary>
        public static object GetLockObjectForPath(string dbPath)
        {
            object lobj = null;

            try
            {
                lock (DbPathLockObjects)
                {
                    if (!DbPathLockObjects.TryGetValue(dbPath, out lobj))
                    {
                        lobj = DbPathLockObjects[dbPath] = new object();
                    }
                }
            }
            catch (Exception)
            {
            }


            // A failed lookup, such as a null path that Dictionary rejects, is swallowed and
            // leaves lobj null. Debugger.Break then signals any attached debugger, and null is
            // returned.
            if (lobj == null)
            {
                System.Diagnostics.Debugger.Break();
            }

            return lobj;
        }
        private static Dictionary<string, object> DbPathLockObjects = new Dictionary<string, object>(StringComparer.CurrentCultureIgnoreCase);
    }

    /// <summary>
    /// Class that sends up trouble ticket info.
    /// </summary>
    public class TroubleTicket
    {
        public string CustomerID { get; set; }
        public string CircleID { get; set; }
        public int MessageType { get; set; }
        public string Name { get; set; }
        public string UserID { get; set; }
        public string Email { get; set; }
        public string Message { get; set; }
        public string RecentLogEntries { get; set; }
    }

    public class OutOfCircleMessage
    {
        public int MessageType { get; set; }
        public int RecNo { get; set; }
        public DateTime MsgTime { get; set; }
    }

    public class StringMessage : OutOfCircleMessage
    {
        public StringMessage()
        {
            MessageType = (int)OutOfCircleMessageType.eString;
        }

        public string Msg { get; set; }
    }

    public class CustomerCodeRequest : OutOfCircleMessage
    {
        public CustomerCodeRequest()
        {
            MessageType = (int)OutOfCircleMessageType.eCustomerCodeRequest;
        }
        public string DeviceID { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }
        public string Organization { get; set; }
        public string Note { get; set; }

        public override string ToString()
        {
            return string.Format("{0} {1} {2}", MsgTime, Name, Organization);
        }
    }

    public class CustomerCodeDelivery : OutOfCircleMessage
    {
        public CustomerCodeDelivery()
        {
            MessageType = (int)OutOfCircleMessageType.eCustomerCodeDelivery;
        }
        public string CustomerCode { get; set; }
        public string CustomerToken { get; set; }
        public string Message { get; set; }
    }
}
