/*
 * Writes entries through Unity's default log handler, dropping those below the instance's
 * threshold. Log joins tag and format string with a pluggable formatter, defaulting to "tag: msg",
 * and maps the level to a Unity log type; LogException is filtered at the Exception level.
 */
using System;
using UnityEngine;

namespace Shield.Log
{
    public class UnityLog : LogBase
    {
        private Func<string, string, string> FormatFunc { get; }

        public UnityLog(Func<string, string, string> formatFunc = null)
        {
            FormatFunc = formatFunc ?? LogBaseHelper.DefaultFormatFunc;
        }

        /// <summary>
        /// Defaults to Debug (zero), so everything is shown until it is raised.
        /// </summary>
        public LogFilter Filter { get; set; }

        public void Log(LogFilter filter, string tag, string format, params object[] args)
        {
            if (!LogBaseHelper.IsShowLog(Filter, filter))
            {
                return;
            }

            try
            {
                // The tag joins the format string before the arguments are applied, so braces
                // inside a tag count as placeholders too.
                var msg = FormatFunc(tag, format);
                UnityLogFormat(ToUnityLogFilter(filter), msg, args);
            }
            catch (Exception e)
            {
                // A bad format such as "{1}" with one argument throws, and the error is logged as
                // an exception, ignoring the threshold.
                UnityLogException(e);
                return;
            }
        }

        private static LogType ToUnityLogFilter(LogFilter filter)
        {
            switch (filter)
            {
                case LogFilter.Debug:
                case LogFilter.Info:
                    return LogType.Log;
                case LogFilter.Warning:
                    return LogType.Warning;
                case LogFilter.Error:
                    return LogType.Error;
                default:
                    // Exception and any unnamed value fall back to a plain log entry.
                    return LogType.Log;
            }
        }

        private static void UnityLogFormat(LogType filter, string message, params object[] args)
        {
            Debug.unityLogger.logHandler.LogFormat(filter, null, message, args);
        }

        private static void UnityLogException(Exception e)
        {
            Debug.unityLogger.logHandler.LogException(e, null);
        }

        public void LogException(Exception ex)
        {
            if (ex == null || !LogBaseHelper.IsShowLog(Filter, LogFilter.Exception))
            {
                return;
            }

            Debug.unityLogger.logHandler.LogException(ex, null);
        }
    }
}
