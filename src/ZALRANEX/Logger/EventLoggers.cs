/*
 * Keeps a process-wide registry of LogWrapper objects keyed by log name and routes messages to
 * them by severity. Each Write method first resolves a name: a given string, or the full name of a
 * Type or of an object's runtime type. The first time a name appears, it creates and stores a
 * LogWrapper with default settings, then calls the matching Info, Warn or Error. L hands out a
 * wrapper for a name so callers can log directly, and it is the only path that can pass a file,
 * level, service or console choice.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace ZALRANEX.Logger
{
    public class EventLoggers : IEventLoggers
    {
        /// <summary>
        /// Static, so every EventLoggers instance shares it; entries are added and never removed.
        /// </summary>
        private static Dictionary<string, LogWrapper> LoggersList = new Dictionary<string, LogWrapper>();
        static EventLoggers _instance;

        public static EventLoggers Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new EventLoggers();
                return _instance;
            }
        }

        
        static string getLogName(object o)
        {
            // Uses the runtime type, so an object of a derived class logs under the derived type's
            // full name, such as "Sample.Orders.Service".
            return o.GetType().ToString();
        }
        static string getLogName(Type t)
        {
            return t.ToString();
        }
        public void WriteLog(Type callingClass, string msg, EventLogEntryType type)
        {
            WriteLog(getLogName(callingClass),msg,type);
        }
        public void WriteLog(object callingClass, string msg, EventLogEntryType type)
        {
            WriteLog(getLogName(callingClass), msg, type);
        }
        public void WriteLog(string LogName, string msg, EventLogEntryType type)
        {
            // Both branches end the same way; the else branch first stores a new
            // LogWrapper(LogName), which uses the default file, Info level and console output.
            if (LoggersList.ContainsKey(LogName))
            {
                LogWrapper logWrapper = null;
                if (LoggersList.TryGetValue(LogName, out logWrapper) && logWrapper!=null)
                {
                    switch (type)
                    {
                        case EventLogEntryType.Information:
                            logWrapper.Info(msg);
                            break;
                        case EventLogEntryType.Warning:
                            logWrapper.Warn(msg);
                            break;
                        case EventLogEntryType.Error:
                            logWrapper.Error(msg);
                            break;
                        // Entry types other than Information, Warning and Error write nothing,
                        // though a first call still registers the wrapper.
                        default: break;
                    }
                }
            }
            else
            {
                // The new wrapper's constructor fetches or creates the underlying ILog through
                // LogManager, so the first message for a name may also create its appender.
                LoggersList.Add(LogName, new LogWrapper(LogName));
                
                LogWrapper logWrapper = null;
                if (LoggersList.TryGetValue(LogName, out logWrapper) && logWrapper!=null)
                {
                    switch (type)
                    {
                        case EventLogEntryType.Information:
                            logWrapper.Info(msg);
                            break;
                        case EventLogEntryType.Warning:
                            logWrapper.Warn(msg);
                            break;
                        case EventLogEntryType.Error:
                            logWrapper.Error(msg);
                            break;
                        default: break;
                    }
                }
            }
        }


        /// <summary>
        /// WriteInfo, WriteError and WriteWarning each follow the WriteLog pattern for one fixed
        /// severity and create the wrapper for a new name before writing.
        /// </summary>
        public void WriteInfo(Type callingClass, string msg)
        {
            WriteInfo(getLogName(callingClass), msg);
        }
        public void WriteInfo(object callingClass, string msg)
        {
            WriteInfo(getLogName(callingClass), msg);
        }
        public void WriteInfo(string LogName, string msg)
        {
            if (LoggersList.ContainsKey(LogName))
            {
                LogWrapper logWrapper = null;
                if (LoggersList.TryGetValue(LogName, out logWrapper) &&  logWrapper!=null)
                {
                    logWrapper.Info(msg);
                }
            }
            else
            {
                LoggersList.Add(LogName, new LogWrapper(LogName));
                LogWrapper logWrapper = null;
                if (LoggersList.TryGetValue(LogName, out logWrapper) && logWrapper!=null)
                {
                    logWrapper.Info(msg);
                }
            }
        }


        public void WriteError(Type callingClass, string msg)
        {
            WriteError(getLogName(callingClass), msg);
        }
        public void WriteError(object callingClass, string msg)
        {
            WriteError(getLogName(callingClass), msg);
        }
        public void WriteError(string LogName, string msg)
        {
            if (LoggersList.ContainsKey(LogName))
            {
                LogWrapper logWrapper = null;
                if (LoggersList.TryGetValue(LogName, out logWrapper) && logWrapper!=null)
                {
                    logWrapper.Error(msg);
                }
            }
            else
            {
                LoggersList.Add(LogName, new LogWrapper(LogName));
                LogWrapper logWrapper = null;
                if (LoggersList.TryGetValue(LogName, out logWrapper) && logWrapper!=null)
                {
                    logWrapper.Error(msg);
                }
            }
        }

        public void WriteWarning(Type callingClass, string msg)
        {
            WriteWarning(getLogName(callingClass), msg);
        }
        public void WriteWarning(object callingClass, string msg)
        {
            WriteWarning(getLogName(callingClass), msg);
        }
        public void WriteWarning(string LogName, string msg)
        {
            if (LoggersList.ContainsKey(LogName))
            {
                LogWrapper logWrapper = null;
                if (LoggersList.TryGetValue(LogName, out logWrapper) && logWrapper != null)
                {
                    logWrapper.Warn(msg);
                }
            }
            else
            {
                LoggersList.Add(LogName, new LogWrapper(LogName));
                LogWrapper logWrapper = null;
                if (LoggersList.TryGetValue(LogName, out logWrapper) && logWrapper!=null)
                {
                    logWrapper.Warn(msg);
                }
            }
        }
        public ILogWrapper L(object callingClass)
        {
            return L(getLogName(callingClass));
        }
        public ILogWrapper L(Type callingClass)
        {
            return L(getLogName(callingClass));
        }
        /// <summary>
        /// The optional settings matter only the first time a name is seen here; after that the
        /// stored wrapper is returned as it is.
        /// </summary>
        public ILogWrapper L(string LogName, string file = "", LogLevel level = LogLevel.Info, bool isServiceLog = false, bool isConsoleAttached = true)
        {
            LogWrapper logWrapper = null;
            if (LoggersList.ContainsKey(LogName))
            {
                if (LoggersList.TryGetValue(LogName, out logWrapper))
                {
                }
            }
            else
            {
                LoggersList.Add(LogName, new LogWrapper(LogName, file, level, isServiceLog, isConsoleAttached));
            }
            // On a first call the stored wrapper is not the one returned; a second LogWrapper is
            // built with defaults. Both get their ILog from LogManager.GetLogger, which caches by
            // name, so unless LogManager already knew the name they share the appender created
            // with the settings passed here.
            if (logWrapper == null)
            {
                logWrapper = new LogWrapper(LogName);
            }
            return logWrapper;
        }
    } // End of class
}
