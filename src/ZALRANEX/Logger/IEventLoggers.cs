/*
 * Declares a process-wide set of named loggers. Entries can be written by the caller's type, by an
 * object, or by log name, with a System.Diagnostics EventLogEntryType or through the Info, Error
 * and Warning shortcuts; L returns an ILogWrapper for the caller or for a named log.
 */
using System;
using System.Diagnostics;

namespace ZALRANEX.Logger
{
    /// <summary>
    /// Named loggers shared by the whole process.
    /// </summary>
    public interface IEventLoggers
    {
        void WriteLog(Type callingClass, string msg, EventLogEntryType type);
        void WriteLog(object callingClass, string msg, EventLogEntryType type);
        void WriteLog(string LogName, string msg, EventLogEntryType type);
        void WriteInfo(Type callingClass, string msg);
        void WriteInfo(object callingClass, string msg);
        void WriteInfo(string LogName, string msg);
        void WriteError(Type callingClass, string msg);
        void WriteError(object callingClass, string msg);
        void WriteError(string LogName, string msg);
        void WriteWarning(Type callingClass, string msg);
        void WriteWarning(object callingClass, string msg);
        void WriteWarning(string LogName, string msg);
        ILogWrapper L(object callingClass);
        ILogWrapper L(Type callingClass);
        /// <summary>
        /// Chooses the log by name; the optional arguments give the file, threshold level,
        /// service-log flag and console flag.
        /// </summary>
        ILogWrapper L(string LogName, string file = "", LogLevel level = LogLevel.Info, bool isServiceLog = false, bool isConsoleAttached = true);
    }
}
