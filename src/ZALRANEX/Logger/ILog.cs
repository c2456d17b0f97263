using System;

namespace ZALRANEX.Logger
{
    /// <summary>
    /// Severity of a log entry, from the lowest to the highest: an appender writes an entry when
    /// its level compares greater than or equal to the appender's threshold.
    /// </summary>
    public enum LogLevel
    {
        Debug,
        Info,
        Warn,
        Error,
        Fatal
    }

    /// <summary>
    /// One log destination (file, event log) with a threshold level.
    /// </summary>
    public interface ILog
    {
        LogLevel Level { get; }
        void Debug(string s, params object[] format);
        void Debug(Exception ex, string s, params object[] format);
        void Info(string s, params object[] format);
        void Info(Exception ex, string s, params object[] format);
        void Warn(string s, params object[] format);
        void Warn(Exception ex, string s, params object[] format);
        void Error(string s, params object[] format);
        void Error(Exception ex, string s, params object[] format);
        void Fatal(string s, params object[] format);
        void Fatal(Exception ex, string s, params object[] format);
    }
}
