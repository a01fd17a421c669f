namespace ClientWPF.Models
{
    /// <summary>
    /// The tabs of a topic, one per ThreadTabsRegions view.
    /// </summary>
    public enum TopicTabEnum
    {
        Lounge = 0,
        Threads = 1,
        Files = 2,
        Members = 3,
    }
}
