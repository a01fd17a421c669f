using log4net;
using PAClientShared;
using System;
using System.IO;
using System.Reflection;
using System.Windows;

namespace ClientWPF
{
    /// <summary>
    /// This is the actual Logging type used by the portable code (which has 
    ///  pass-through wrapper code to prevent the portable classes from knowing
    ///  about the actual logging library chosen.)
    /// </summary>
    class WpfLogImplementation : BaseSimplePaLogger, IPALog
    {
        #region Static constructor

        /// <summary>
        /// Runs once before first use and sets the daily log file name, such as log-file20240105,
        /// before log4net reads its config.
        /// </summary>
        static WpfLogImplementation()
        {
            BaseSimplePaLogger.DeviceInfoText = $"Windows[10]";

            GlobalContext.Properties["LogFileName"] = PrivAppConfig.BaseFolder + @"\logwpf\log-file" + DateTime.Now.ToString("yyyyMMdd");

            // log4net.config ships beside the exe; the program may start in another working directory.
            log4net.Config.XmlConfigurator.Configure(LogManager.GetRepository(Assembly.GetEntryAssembly()), new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "log4net.config")));
        }

        #endregion


        private log4net.ILog thisLogger = null;




        /// <summary>
        /// Each call replaces the single logger this instance writes to, and returns the same
        /// instance.
        /// </summary>
        public override IPALog GetLogger(string loggerName)
        {
            // 1. From the perspective of the portable library using this code, 
            //     there is no difference between Debug and Inner. But us platform 
            //     coders may make use of it.
            // 2. In this style of wrapper, we can always used our improved LogLevel.
            //     If the underlying library does not support any of these levels
            //     we will map them them to the underlying levels (never lowering)

            this.thisLogger = LogManager.GetLogger(loggerName);
            return this;
        }

        public override IPALog GetSubLogger(string logID)
        {
            //  For this platform, we don't have sub-loggers
            return this;
        }

        public void SetLevel(int logLevel)
        {
        }

        public void Info(string fmt)
        {
            thisLogger.Info(fmt);
            base.Info(fmt);
        }

        public void InfoFormat(string fmt, params object[] args)
        {
            thisLogger.InfoFormat(fmt, args);
            base.InfoFormat(fmt, args);
        }

        public void WarnFormat(string fmt, params object[] args)
        {
            thisLogger.WarnFormat(fmt, args);
            base.WarnFormat(fmt, args);
        }

        public void Warn(string fmt)
        {
            thisLogger.Warn(fmt);
            base.Warn(fmt);
        }

        public void ErrorFormat(string fmt, params object[] args)
        {
            thisLogger.ErrorFormat(fmt, args);
            base.ErrorFormat(fmt, args);
        }

        /// <summary>
        /// A non-empty error message also opens a blocking message box, so every Error call on this
        /// logger interrupts the user.
        /// </summary>
        public void Error(string fmt)
        {
            if (!string.IsNullOrEmpty(fmt))
                MessageBox.Show(fmt);
            thisLogger.Error(fmt);
            base.Error(fmt);
        }

        public void DebugFormat(string fmt, params object[] args)
        {
            thisLogger.DebugFormat(fmt, args);
            base.DebugFormat(fmt, args);
        }

        public void Debug(string fmt)
        {
            thisLogger.Debug(fmt);
            base.Debug(fmt);
        }

        /// <summary>
        /// Any level value not matched below is logged at Info.
        /// </summary>
        public void LogAtLevel(Type declaringType, string msg, int logLevel)
        {
            var logLevelEnum = log4net.Core.Level.Info;
            if (log4net.Core.Level.Info.Value == logLevel) logLevelEnum = log4net.Core.Level.Info;
            else if (log4net.Core.Level.Warn.Value == logLevel) logLevelEnum = log4net.Core.Level.Warn;
            else if (log4net.Core.Level.Debug.Value == logLevel) logLevelEnum = log4net.Core.Level.Debug;
            else if (log4net.Core.Level.Error.Value == logLevel) logLevelEnum = log4net.Core.Level.Error;


            this.thisLogger.Logger.Log(declaringType, logLevelEnum, msg, null);
        }


        public string GetMostRecentEntriesForLogLevel(int noOfKb, int logLevel = 40000)
        {
            return "Please run the Tech Support tool.";
        }

    }
}
