/*
 * Fronts one named ILog obtained from LogManager and adds a process-wide notifier hook. The
 * constructor works out where the log goes and fetches the appender once: the event log for
 * service logs, a given file, or a per-name .log file under a ZALRANEX folder. Each Debug, Info,
 * Warn, Error or Fatal call formats the message, passes the level tag and text to LogNotifier, and
 * forwards to the appender, which applies its own level filter. The lowercase methods and log
 * forward to those same five methods.
 */
using System;
using System.Security.Principal;
using System.IO;

namespace ZALRANEX.Logger {
    public class LogWrapper : ILogWrapper {
        ILog _log;

        public LogLevel Level { get { return _log.Level; } }
        /// <summary>
        /// LogManager caches by name, so the file, level and flags take effect only if no appender
        /// exists yet for loggerName.
        /// </summary>
        public LogWrapper(string loggerName, string file = "",
                LogLevel level = LogLevel.Info, bool isServiceLog = false,
                bool isConsoleAttached = true) {
            if (String.IsNullOrEmpty(file) && isServiceLog == true) {
                // A null file together with isServiceLog makes LogManager build an event-log
                // appender. When a file is given, the last branch still passes isServiceLog, and
                // LogManager checks that flag before the file.
                _log = LogManager.GetLogger(loggerName, null, level, isServiceLog, isConsoleAttached);
            } else if (String.IsNullOrEmpty(file)) {
                bool isSystem = false;
                // WindowsIdentity is disposable, hence the using block; only IsSystem is read.
                using(WindowsIdentity w = WindowsIdentity.GetCurrent())
                {
                    isSystem = w.IsSystem;
                }
                // Mono counts root as LocalSystem but has no common documents folder.
                if (isSystem && !String.IsNullOrEmpty(Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments)))
                {
                    // For example, "...\Public\Documents" becomes "...\Public\ZALRANEX".
                    file = Path.Combine(Path.GetDirectoryName(Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments)), "ZALRANEX");
                }
                else
                {
                    file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "ZALRANEX");
                }
                // For example, loggerName "App" gives <profile>\ZALRANEX\App.log.
                file = Path.Combine(file, loggerName + ".log");
                // This path is never empty, so LogManager uses it instead of its shared
                // zalranex_logs.log default.
                _log = LogManager.GetLogger(loggerName, file, level, isServiceLog, isConsoleAttached);
            } else{
                _log = LogManager.GetLogger(loggerName, file, level, isServiceLog, isConsoleAttached);
            }
        }

        private static void _EmptyLogNotifier(String prefix, String message) {
        }

        ILog L { get { return _log; } }

        /// <summary>
        /// Static, so one notifier is shared by every wrapper in the process.
        /// </summary>
        private static Action<String,String> _logNotifier;

        /// <summary>
        /// This logging notifier will be called for each log statement written through a log wrapper.
        /// </summary>
        public static Action<String,String> LogNotifier {
            get {
                // Substituting the no-op means callers never need a null check; assigning null
                // brings it back on the next read.
                if (_logNotifier == null) {
                    _logNotifier = _EmptyLogNotifier;
                }
                return _logNotifier;
            }
            set { _logNotifier = value; }
        }

        public void log(LogLevel level, Exception ex, String format, params Object[] param) {
            String str = String.Format(format, param);
            switch (level) {
                case LogLevel.Debug:
                    Debug(ex, format, param);
                    break;
                case LogLevel.Warn:
                    Warn(ex, format, param);
                    break;
                case LogLevel.Info:
                    Info(ex, format, param);
                    break;
                case LogLevel.Error:
                    Error(ex, format, param);
                    break;
                case LogLevel.Fatal:
                    Fatal(ex, format, param);
                    break;

                // Levels outside the five named ones are written as Debug.
                default:
                    Debug(ex,format, param);
                    break;
            }
        }

        public void Debug(Exception ex, String format, params Object[] param) {
            // String.Format runs even without parameters, so literal braces in format must be
            // doubled, and a malformed format throws FormatException before anything is notified
            // or logged.
            String content = String.Format(format, param);
            // The notifier receives the tag and formatted text before the appender is called and
            // with no level check here, so it also sees messages the appender may drop.
            LogNotifier("DEBUG", content);
            if (ex == null) {
                L.Debug(content);
            } else {
                L.Debug(content, ex);
            }
        }

        public void Warn(Exception ex, String format, params Object[] param) {
            String content = String.Format(format, param);
            LogNotifier("WARN", content);
            if (ex == null) {
                L.Warn(content);
            } else {
                L.Warn(content, ex);
            }
        }

        public void Info(Exception ex, String format, params Object[] param) {
            String content = String.Format(format, param);
            LogNotifier("INFO", content);
            if (ex == null) {
                L.Info(content);
            } else {
                L.Info(content, ex);
            }
        }

        public void Fatal(Exception ex, String format, params Object[] param) {
            String content = String.Format(format, param);
            LogNotifier("FATAL", content);
            if (ex == null) {
                L.Fatal(content);
            } else {
                L.Fatal(content, ex);
            }
        }

        public void Error(Exception ex, String format, params Object[] param) {
            String content = String.Format(format, param);
            LogNotifier("ERROR", content);
            if (ex == null) {
                L.Error(content);
            } else {
                // Error with an exception passes the raw format and parameters to the appender's
                // exception overload, which formats them again and, in EventLogAppender, appends
                // the exception message and stack trace.
                L.Error(ex, format, param);
            }
        }

        public void Debug(String format, params Object[] param) {
            Debug(null, format, param);
        }

        public void Warn(String format, params Object[] param) {
            Warn(null, format, param);
        }

        public void Info(String format, params Object[] param) {
            Info(null, format, param);
        }

        public void Fatal(String format, params Object[] param) {
            Fatal(null, format, param);
        }

        public void Error(String format, params Object[] param) {
            Error(null, format, param);
        }

        /// <summary>
        /// The lowercase methods forward unchanged to their capitalized counterparts.
        /// </summary>
        public void debug(String format, params Object[] param) {
            Debug(null, format, param);
        }

        public void warn(String format, params Object[] param) {
            Warn(null, format, param);
        }

        public void info(String format, params Object[] param) {
            Info(null, format, param);
        }

        public void fatal(String format, params Object[] param) {
            Fatal(null, format, param);
        }

        public void error(String format, params Object[] param) {
            Error(null, format, param);
        }

        public void debug(Exception ex, String format, params Object[] param) {
            Debug(ex, format, param);
        }

        public void warn(Exception ex, String format, params Object[] param) {
            Warn(ex, format, param);
        }

        public void info(Exception ex, String format, params Object[] param) {
            Info(ex, format, param);
        }

        public void fatal(Exception ex, String format, params Object[] param) {
            Fatal(ex, format, param);
        }

        public void error(Exception ex, String format, params Object[] param) {
            Error(ex, format, param);
        }
    }
}
