// Stand-in for the Bugly crash-report SDK: keeps its setup and the logged lines, and prints each line.
using System;
using System.Collections.Generic;

namespace Bugly
{
    public enum LogSeverity
    {
        LogDebug,
        LogInfo,
        LogWarning,
        LogError
    }

    public static class BuglyAgent
    {
        public static readonly List<string> Lines = new List<string>();

        public static int CrashReporterType { get; private set; }

        public static int LogLevel { get; private set; }

        public static string AppId { get; private set; }

        public static void ConfigCrashReporter(int type, int logLevel)
        {
            CrashReporterType = type;
            LogLevel = logLevel;
        }

        public static void InitWithAppId(string appId)
        {
            AppId = appId;
        }

        /// <summary>
        /// Only stores the line in Lines and prints it; the real BuglyAgent passes logs to the
        /// Bugly native SDK.
        /// </summary>
        public static void PrintLog(LogSeverity level, string format, params object[] args)
        {
            var line = level + " " + (args.Length == 0 ? format : string.Format(format, args));
            Lines.Add(line);
            Console.WriteLine("[Bugly] " + line);
        }
    }
}
