/*
 * Declares the logging calls that application code uses. Each of the five levels appears four
 * times, capitalised and lower-case, each with and without a leading exception, and log takes the
 * level as an argument; every form takes a format string with parameters.
 */
using System;

namespace ZALRANEX.Logger
{
    /// <summary>
    /// The logger the application code holds (its field "l"): capitalised and lower-case names.
    /// </summary>
    public interface ILogWrapper
    {
        /// <summary>
        /// The threshold of the underlying log.
        /// </summary>
        LogLevel Level { get; }
        /// <summary>
        /// The only member that takes the level as an argument rather than fixing it by name.
        /// </summary>
        void log(LogLevel level, Exception ex, String format, params Object[] param);
        void Debug(Exception ex, String format, params Object[] param);
        void Warn(Exception ex, String format, params Object[] param);
        void Info(Exception ex, String format, params Object[] param);
        void Fatal(Exception ex, String format, params Object[] param);
        void Error(Exception ex, String format, params Object[] param);
        void Debug(String format, params Object[] param);
        void Warn(String format, params Object[] param);
        void Info(String format, params Object[] param);
        void Fatal(String format, params Object[] param);
        void Error(String format, params Object[] param);
        void debug(String format, params Object[] param);
        void warn(String format, params Object[] param);
        void info(String format, params Object[] param);
        void fatal(String format, params Object[] param);
        void error(String format, params Object[] param);
        void debug(Exception ex, String format, params Object[] param);
        void warn(Exception ex, String format, params Object[] param);
        void info(Exception ex, String format, params Object[] param);
        void fatal(Exception ex, String format, params Object[] param);
        void error(Exception ex, String format, params Object[] param);
    }
}
