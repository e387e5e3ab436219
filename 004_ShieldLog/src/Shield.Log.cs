/*
 * A static front end forwarding each call to one shared sink, with the severity fixed by the
 * method called. The sink starts as a Unity sink using the hash-tag format; Init replaces it and
 * rejects null.
 */
using System;
using System.Diagnostics;

namespace Shield.Log
{
    public static class LogJar
    {
        public static void Init(LogBase log)
        {
            if (log == null)
            {
                throw new ArgumentNullException(nameof(log));
            }

            Log = log;
        }

        /// <summary>
        /// The threshold belongs to the sink itself, so after Init swaps sinks, set Filter again.
        /// </summary>
        private static LogBase Log = new UnityLog(LogBaseHelper.ConsoleProFormatFunc);

        public static LogFilter Filter
        {
            get { return Log.Filter; }
            set
            {
                if (Log != null)
                    Log.Filter = value;
            }
        }

        /// <summary>
        /// When the ENABLE_LOG_DEBUG symbol is not defined, the compiler drops calls to this
        /// method, including evaluation of their arguments.
        /// </summary>
        [Conditional("ENABLE_LOG_DEBUG")]
        public static void Debug(string tag, string format, params object[] args)
        {
            Log.Log(LogFilter.Debug, tag, format, args);
        }

        public static void Info(string tag, string format, params object[] args)
        {
            Log.Log(LogFilter.Info, tag, format, args);
        }

        public static void Warning(string tag, string format, params object[] args)
        {
            Log.Log(LogFilter.Warning, tag, format, args);
        }

        public static void Error(string tag, string format, params object[] args)
        {
            Log.Log(LogFilter.Error, tag, format, args);
        }

        public static void Exception(Exception ex)
        {
            Log.LogException(ex);
        }
    }
}
