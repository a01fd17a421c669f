/*
 * Holds three enums for device kinds, notification levels and topic list entries, each member with
 * an explicit integer value.
 */
namespace ClientWPF
{
    public class eNums
    {
        /// <summary>
        /// The first two values name groups of devices; the remaining values each name one
        /// platform.
        /// </summary>
        public enum TypeDevice
        {
            AllComputer = 0,
            AllMobile = 1,
            Windows = 2,
            Mac = 3,
            iOS = 4,
            Android = 5,
        }

        public enum TypeNotification
        {
            None = 0,
            AllActivity = 1,
            KeyWord = 2,
        }

        public enum TypeTopic
        {
            NoTopic = 0,
            InBox = 1,
            AllTopics = 2,
            Starred = 3,
            Title = 4,
            Topics = 5,
            JoinATopic = 6,
            AddATopic = 7,
            Archived = 8,
            JoiningTopics = 9,
        }
    }
}
