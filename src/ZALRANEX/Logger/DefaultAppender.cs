/*
 * Writes log entries as lines appended to one file and, optionally, to the console. Each public
 * method passes its level to WL, which drops entries below the threshold, formats the message,
 * appends the exception's message and stack trace, and writes under a lock shared by all
 * instances.
 */
using System;
using System.IO;

namespace ZALRANEX.Logger
{
    /// <summary>
    /// Appends log entries to a text file, drops messages below the configured level, and can echo
    /// each entry to the console.
    /// </summary>
    public class DefaultAppender : ILog
    {
        /// <summary>
        /// Static, so every instance in the process takes turns writing.
        /// </summary>
        private static readonly object _sync = new object();
        private readonly LogLevel _level;
        private readonly string _name;
        private readonly string _file;
        private readonly bool _console;
        public LogLevel Level { get { return _level; } }

        internal DefaultAppender(LogLevel level, string name, string file, bool isConsole = true)
        {
            _level = level;
            _name = name;
            _file = file;
            _console = isConsole;
        }

        public void Debug(string s, params object[] format) { WL(LogLevel.Debug, null, s, format); }
        public void Debug(Exception ex, string s, params object[] format) { WL(LogLevel.Debug, ex, s, format); }
        public void Info(string s, params object[] format) { WL(LogLevel.Info, null, s, format); }
        public void Info(Exception ex, string s, params object[] format) { WL(LogLevel.Info, ex, s, format); }
        public void Warn(string s, params object[] format) { WL(LogLevel.Warn, null, s, format); }
        public void Warn(Exception ex, string s, params object[] format) { WL(LogLevel.Warn, ex, s, format); }
        public void Error(string s, params object[] format) { WL(LogLevel.Error, null, s, format); }
        public void Error(Exception ex, string s, params object[] format) { WL(LogLevel.Error, ex, s, format); }
        public void Fatal(string s, params object[] format) { WL(LogLevel.Fatal, null, s, format); }
        public void Fatal(Exception ex, string s, params object[] format) { WL(LogLevel.Fatal, ex, s, format); }

        private void WL(LogLevel level, Exception ex, string ss, object[] format)
        {
            // Example: with a threshold of Warn, Debug and Info entries are dropped and Warn,
            // Error and Fatal are written.
            if (level < _level)
                return;
            // Arguments are formatted into the message unless the only argument is an Exception;
            // that lone exception is then logged as the exception when none was passed explicitly.
            if (format != null && format.Length > 0 && !(format.Length == 1 && format[0] is Exception))
                ss = string.Format(ss, format);
            else if (ex == null && format != null && format.Length == 1)
                ex = format[0] as Exception;
            // The line holds the level in upper case, the local time to the second, the name in
            // brackets, then the message.
            string str = string.Format("{0} {1:yyyy'-'MM'-'dd' 'HH':'mm':'ss} [{2}] {3}", level.ToString().ToUpper(), DateTime.Now, _name, ss);
            if (ex != null)
                str += Environment.NewLine + ex.Message + Environment.NewLine + ex.StackTrace;
            lock (_sync)
            {
                try
                {
                    string dir = Path.GetDirectoryName(_file);
                    // Creates the file's folder first; a bare file name has no folder to create.
                    if (!string.IsNullOrEmpty(dir))
                        Directory.CreateDirectory(dir);
                    // I/O and access errors are swallowed, so a failed write loses the entry
                    // without throwing.
                    File.AppendAllText(_file, str + Environment.NewLine);
                }
                catch (IOException)
                {
                }
                catch (UnauthorizedAccessException)
                {
                }
            }
            // The console echo happens outside the lock.
            if (_console)
                Console.WriteLine(str);
        }
    }
}
