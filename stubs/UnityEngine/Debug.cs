// Stand-in for Unity's UnityEngine.Debug and its logger: every message goes to the console.
using System;

namespace UnityEngine
{
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public interface ILogHandler
    {
        void LogFormat(LogType logType, Object context, string format, params object[] args);

        void LogException(Exception exception, Object context);
    }

    public class Logger
    {
        public ILogHandler logHandler { get; set; } = new ConsoleLogHandler();
    }

    class ConsoleLogHandler : ILogHandler
    {
        /// <summary>
        /// Writes to standard output, with a type prefix on all but plain logs, and ignores the
        /// context. Unity's handler writes to its console and log file.
        /// </summary>
        public void LogFormat(LogType logType, Object context, string format, params object[] args) =>
            Console.WriteLine((logType == LogType.Log ? "" : logType + ": ") + (args == null || args.Length == 0 ? format : string.Format(format, args)));

        public void LogException(Exception exception, Object context) => Console.WriteLine("Exception: " + exception);
    }

    public static class Debug
    {
        public static Logger unityLogger { get; } = new Logger();

        public static void Log(object message) => unityLogger.logHandler.LogFormat(LogType.Log, null, "{0}", message);

        public static void LogWarning(object message) => unityLogger.logHandler.LogFormat(LogType.Warning, null, "{0}", message);

        public static void LogError(object message) => unityLogger.logHandler.LogFormat(LogType.Error, null, "{0}", message);

        public static void LogException(Exception exception) => unityLogger.logHandler.LogException(exception, null);
    }
}
