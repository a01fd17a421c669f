using PAClientShared;
namespace ClientWPF
{
    // should not need this any more as we can use better methods in ClientShared - we know we are Windows client
    public class WpfLogging2 : BaseSimplePaLogger
    {
        static WpfLogging2()
        {
            // Set once in the static constructor, before any instance exists, so every logger of
            // this type reports the same device text.
            DeviceInfoText = "Mac[Windows]";
        }

        /// <summary>
        /// Each sublogger is a fresh instance with no LoggerName set.
        /// </summary>
        override public IPALog GetSubLogger(string logID)
        {
            return new WpfLogging2(); // no logging for subloggers
        }

        override public IPALog GetLogger(string loggerName)
        {
            return new WpfLogging2() { LoggerName = loggerName };
        }

    }
}
