/*
 * Writes log messages to the Windows Application event log and can echo them to the console. The
 * constructor registers the logger name as an event source, and falls back to the generic
 * Application source when it lacks the rights to do so. Each public level method checks the
 * configured level and hands off to one of two WL overloads. WL formats the text, maps the level
 * to an event entry type and writes the entry. The exception variants also append the exception's
 * message and stack trace.
 */
using System;
using System.Diagnostics;
using System.Security;

namespace ZALRANEX.Logger
{
    public class EventLogAppender : ILog
    {
        private LogLevel _level;
        private EventLog _eventLog;
        private string _name = "";
        private string _date_format = "";
        private string _line_format = "";
        private bool _sourceSet = false;
        /// <summary>
        /// Event category passed to every WriteEntry call; nothing in this class assigns it, so
        /// entries carry category 0.
        /// </summary>
        private short _cat;
        public LogLevel Level { get { return _level; } }
        private bool _console = true;

        internal EventLogAppender(LogLevel level, string name, bool isConsole = true)
        {
            _level = level;
            _console = isConsole;
            _name = name;
            // SourceExists and CreateEventSource can throw SecurityException when the process
            // lacks rights; the catch then keeps writing under the Application source.
            _eventLog = new EventLog("Application");
            try
            {
                if (!EventLog.SourceExists(_name))
                {
                    EventLog.CreateEventSource(_name, "Application");
                }
                _eventLog.Source = _name;
                _sourceSet = true;
            }
            catch (SecurityException)
            {
                _eventLog.Source = "Application";
                // With _sourceSet false, WL puts _name in front of each entry so this logger's
                // entries can still be told apart.
                _sourceSet = false;
            }
            _date_format = "yyyy'-'MM'-'dd' 'HH':'mm':'ss";
            // Placeholders are {0} level tag, {1} timestamp in the fixed pattern, {2} extra text
            // and {3} message. Because the message starts with a newline, a Debug entry reads as
            // the tag run straight into the timestamp, a newline, four spaces, another newline,
            // then the message.
            _line_format = "{0}{1:" + _date_format + "}" + Environment.NewLine + "{2}    {3}";
        }

        public void Debug(string s, params object[] format)
        {
            // A message is written only when its level compares at or above the configured level,
            // so the declared order of the LogLevel values sets the threshold.
            if (LogLevel.Debug >= _level)
            {
                WL(LogLevel.Debug, s, format);
            }
        }

        public void Debug(Exception ex, string s, params object[] format)
        {
            if (LogLevel.Debug >= _level)
                WL(LogLevel.Debug, ex, s, format);
        }

        public void Info(string s, params object[] format)
        {
            if (LogLevel.Info >= _level)
                WL(LogLevel.Info, s, format);
        }

        public void Info(Exception ex, string s, params object[] format)
        {
            if (LogLevel.Info >= _level)
                WL(LogLevel.Info, ex, s, format);
        }

        public void Error(string s, params object[] format)
        {
            if (LogLevel.Error >= _level)
                WL(LogLevel.Error, s, format);
        }

        public void Error(Exception ex, string s, params object[] format)
        {
            if (LogLevel.Error >= _level)
                WL(LogLevel.Error, ex, s, format);
        }

        public void Fatal(string s, params object[] format)
        {
            if (LogLevel.Fatal >= _level)
                WL(LogLevel.Fatal, s, format);
        }
        public void Fatal(Exception ex, string s, params object[] format)
        {
            if (LogLevel.Fatal >= _level)
                WL(LogLevel.Fatal, ex, s, format);
        }

        public void Warn(string s, params object[] format)
        {
            if (LogLevel.Warn >= _level)
                WL(LogLevel.Warn, s, format);

        }

        public void Warn(Exception ex, string s, params object[] format)
        {
            if (LogLevel.Warn >= _level)
                WL(LogLevel.Warn, ex, s, format);
        }

        private void WL(LogLevel level, string ss, params object[] format)
        {
            // With arguments, ss is used as a composite format string. With none, it is not
            // formatted and every brace is doubled, so "{x}" is written as "{{x}}".
            if (format != null && format.Length > 0)
            {
                ss = string.Format(ss, format);
            }
            else
            {
                ss = ss.Replace("{", "{{");
                ss = ss.Replace("}", "}}");
            }
            ss = Environment.NewLine + ss;
            string str = "";
            EventLogEntryType eventType = EventLogEntryType.Information;
            // Only Debug and Fatal put their tag into {0}; Info, Warn and Error entries start
            // directly with the timestamp and differ only in eventType. A level outside these five
            // leaves str empty.
            switch (level)
            {
                case LogLevel.Debug:
                    str = "DEBUG";
                    eventType = EventLogEntryType.Information;
                    str = string.Format(_line_format, str, System.DateTime.Now, "", ss);
                    break;
                case LogLevel.Info:
                    str = "INFO";
                    eventType = EventLogEntryType.Information;
                    str = string.Format(_line_format, "", System.DateTime.Now, "", ss);
                    break;
                case LogLevel.Warn:
                    str = "WARN";
                    eventType = EventLogEntryType.Warning;
                    str = string.Format(_line_format, "", System.DateTime.Now, "", ss);
                    break;
                case LogLevel.Error:
                    str = "ERROR";
                    eventType = EventLogEntryType.Error;
                    str = string.Format(_line_format, "", System.DateTime.Now, "", ss);
                    break;
                case LogLevel.Fatal:
                    str = "FATAL";
                    eventType = EventLogEntryType.Error;
                    str = string.Format(_line_format, str, System.DateTime.Now, "", ss);
                    break;
            }
            // Every entry uses event ID 1. The fallback branch puts the logger name and a blank
            // line in front, and the console copy below includes that prefix.
            if (_sourceSet)
            {
                _eventLog.WriteEntry(str, eventType, 1, _cat);
            }
            else
            {
                str = _name + Environment.NewLine + Environment.NewLine + str; // Append the logger name
                _eventLog.WriteEntry(str, eventType, 1, _cat);
            }
            if (_console) {
                System.Console.WriteLine(str);
            }
        }

        /// <summary>
        /// Formats the text the same way as the other WL, then appends the exception's Message and
        /// StackTrace on their own lines, after the name prefix in the fallback case; ex must be
        /// non-null.
        /// </summary>
        private void WL(LogLevel level, Exception ex, string ss, params object[] format)
        {
            if (format != null && format.Length > 0)
            {
                ss = string.Format(ss, format);
            }
            else
            {
                ss = ss.Replace("{", "{{");
                ss = ss.Replace("}", "}}");
            }
            ss = Environment.NewLine + ss;
            string str = "";
            EventLogEntryType eventType = EventLogEntryType.Information;
            switch (level)
            {
                case LogLevel.Debug:
                    str = "DEBUG";
                    eventType = EventLogEntryType.Information;
                    str = string.Format(_line_format, str, System.DateTime.Now, "", ss);
                    break;
                case LogLevel.Info:
                    str = "INFO";
                    eventType = EventLogEntryType.Information;
                    str = string.Format(_line_format, "", System.DateTime.Now, "", ss);
                    break;
                case LogLevel.Warn:
                    str = "WARN";
                    eventType = EventLogEntryType.Warning;
                    str = string.Format(_line_format, "", System.DateTime.Now, "", ss);
                    break;
                case LogLevel.Error:
                    str = "ERROR";
                    eventType = EventLogEntryType.Error;
                    str = string.Format(_line_format, "", System.DateTime.Now, "", ss);
                    break;
                case LogLevel.Fatal:
                    str = "FATAL";
                    eventType = EventLogEntryType.Error;
                    str = string.Format(_line_format, str, System.DateTime.Now, "", ss);
                    break;
            }
            if (_sourceSet)
            {
                str += Environment.NewLine + ex.Message;
                str += Environment.NewLine + ex.StackTrace;
                _eventLog.WriteEntry(str, eventType, 1, _cat);
            }
            else
            {
                str = _name + Environment.NewLine + Environment.NewLine + str; // Append the logger name
                str += Environment.NewLine + ex.Message;
                str += Environment.NewLine + ex.StackTrace;
                _eventLog.WriteEntry(str, eventType, 1, _cat);
            }

            if (_console)
            {
                System.Console.WriteLine(str);
            }
        }
    }
}
