/*
 * Creates and caches one ILog appender per name for the process, through a private lazily created
 * singleton. GetLogger returns the cached appender when the name is already known. Otherwise it
 * builds an event-log appender for service logs, or a file appender for the given file or the
 * default profile path, and stores it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Principal;

namespace ZALRANEX.Logger
{
    public class LogManager
    {
        static LogManager _instance;
        static LogLevel _defaultLevel = LogLevel.Info;
        Dictionary<string, ILog> _logs;
        private static LogManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new LogManager();
                }
                return _instance;
            }
        }

        private Dictionary<string, ILog> logs
        {
            get
            {
                if (_logs == null)
                {
                    _logs = new Dictionary<string, ILog>();
                }
                return _logs;
            }
        }

        private static LogLevel DefaultLevel
        {
            get { return _defaultLevel; }
            set { _defaultLevel = value; }
        }


        private LogManager() { }
        
        /// <summary>
        /// Only the first call for a name decides level, target and console echo; later calls with
        /// other arguments get the same instance back. isService is checked first, so a file passed
        /// along with it is ignored.
        /// </summary>
        public static ILog GetLogger(string name,string file,LogLevel level=LogLevel.Info, bool isService=false, bool isConsole=true)
        {
            if(Instance.logs.ContainsKey(name))
            {
                return Instance.logs[name];
            }
            else
            {
                ILog ret = null;
                if (isService)
                {
                    ret = new EventLogAppender(level, name, isConsole);
                    Instance.logs.Add(name, ret);
                    return ret;
                }
                else if (!String.IsNullOrEmpty(file)) {
                    ret = new DefaultAppender(level, name,file, isConsole);
                    Instance.logs.Add(name, ret);
                    return ret;
                }
                else
                {
                    // With no file, the log goes to <profile>\ZALRANEX\zalranex_logs.log.
                    file = GetLogFile();
                    ILog defAppender = new DefaultAppender(level, name, file, isConsole);
                    Instance.logs.Add(name, defAppender);
                    return defAppender;
                }
            }
        }

        public static String GetLogFile(string name="zalranex_logs.log")
        {
            // GetLogger uses this as its fallback; it only builds the path and creates no folder.
            return GetLogFile(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "ZALRANEX"), name);
        }

        public static String GetLogFile(string dir, string name="zalranex_logs.log")
        {
            return System.IO.Path.Combine(dir, name);
        }
    }
}
