using System;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace PAClientShared
{
    public interface IPALog
    {
        void Info(string msg);
        void InfoFormat(string fmt, params object[] args);
        void Warn(string msg);
        void WarnFormat(string fmt, params object[] args);
        void Error(string msg);
        void ErrorFormat(string fmt, params object[] args);
        void Debug(string msg);
        void DebugFormat(string fmt, params object[] args);
        IPALog GetLogger(string loggerName);
        IPALog GetSubLogger(string logID);
    }

    /// <summary>
    /// Writes each entry, with its level and logger name, to the trace listeners.
    /// </summary>
    public class BaseSimplePaLogger : IPALog
    {
        public static string DeviceInfoText = string.Empty;

        public string LoggerName { get; set; }

        protected void Write(string level, string msg)
        {
            Trace.WriteLine(string.Format("{0:u} {1} [{2}] {3}", DateTime.UtcNow, level, LoggerName, msg));
        }

        static string Format(string fmt, object[] args)
        {
            try { return args == null || args.Length == 0 ? fmt : string.Format(fmt, args); }
            catch (FormatException) { return fmt + " " + string.Join(" ", args); }
        }

        public void Info(string msg) { Write("INFO", msg); }
        public void InfoFormat(string fmt, params object[] args) { Write("INFO", Format(fmt, args)); }
        public void Warn(string msg) { Write("WARN", msg); }
        public void WarnFormat(string fmt, params object[] args) { Write("WARN", Format(fmt, args)); }
        public void Error(string msg) { Write("ERROR", msg); }
        public void ErrorFormat(string fmt, params object[] args) { Write("ERROR", Format(fmt, args)); }
        public void Debug(string msg) { Write("DEBUG", msg); }
        public void DebugFormat(string fmt, params object[] args) { Write("DEBUG", Format(fmt, args)); }

        public virtual IPALog GetLogger(string loggerName)
        {
            return new BaseSimplePaLogger() { LoggerName = loggerName };
        }

        public virtual IPALog GetSubLogger(string logID)
        {
            return GetLogger(LoggerName + "." + logID);
        }
    }

    public static class Logging
    {
        /// <summary>
        /// The program's logger; class loggers are its sub loggers once it is set.
        /// </summary>
        public static IPALog AppLogger { get; set; }

        public static IPALog GetClassLogger(string className)
        {
            return AppLogger != null ? AppLogger.GetSubLogger(className) : new BaseSimplePaLogger() { LoggerName = className };
        }

        public static bool IsDebug()
        {
            return Debugger.IsAttached;
        }
    }

    /// <summary>
    /// Error helpers: levels 60000 and above are warnings, 70000 and above errors.
    /// </summary>
    public static class EH
    {
        public static string MethodName([CallerMemberName] string name = "")
        {
            return name;
        }

        public static void StdLogException(IPALog log, Exception ex, params object[] args)
        {
            (log ?? Logging.GetClassLogger("EH")).ErrorFormat("{0} {1}", ex, string.Join(" ", (args ?? new object[0]).Select(a => a?.ToString())));
        }

        public static void StdLog(string msg, IPALog log, int level, Exception ex, bool isDevMistake, int? stackDepth, params object[] args)
        {
            log = log ?? Logging.GetClassLogger("EH");
            string s = string.Format("{0} {1} {2}", msg, string.Join(" ", (args ?? new object[0]).Select(a => a?.ToString())), ex);
            if (level >= 70000) log.Error(s);
            else if (level >= 60000) log.Warn(s);
            else log.Info(s);
        }
    }

    public static class ReflectionHelper
    {
        public static string PrintNameVal<T>(Expression<Func<T>> expr, bool printNull = false)
        {
            return string.Format("{0}:{1}", (expr.Body as MemberExpression)?.Member.Name ?? expr.Body.ToString(), MiniPrint(expr));
        }

        public static string MiniPrint<T>(Expression<Func<T>> expr)
        {
            try { return expr.Compile()()?.ToString() ?? "null"; }
            catch (Exception ex) { return ex.Message; }
        }
    }

    public static class MethodLoggerX
    {
        class Scope : IDisposable
        {
            readonly string m_name;
            readonly Stopwatch m_sw = Stopwatch.StartNew();
            public Scope(string name) { m_name = name; Logging.GetClassLogger("Method").Debug("enter " + name); }
            public void Dispose() { Logging.GetClassLogger("Method").DebugFormat("leave {0} after {1} ms", m_name, m_sw.ElapsedMilliseconds); }
        }

        public static IDisposable Log(string methodName)
        {
            return new Scope(methodName);
        }
    }

    public class ElapsedTimer
    {
        readonly string m_name;
        readonly Stopwatch m_sw = Stopwatch.StartNew();

        public ElapsedTimer(string name)
        {
            m_name = name;
        }

        public long ElapsedMs(string fmt, params object[] args)
        {
            long ms = m_sw.ElapsedMilliseconds;
            Logging.GetClassLogger("Timer").InfoFormat("{0} {1} ms {2}", m_name, ms, args == null || args.Length == 0 ? fmt : string.Format(fmt, args));
            return ms;
        }
    }
}
