/*
 * Writes each entry that passes the Filter check to a UnityLog, and also prints non-Error entries
 * through BuglyAgent with a formatted message; exceptions go only to UnityLog.
 */
using Bugly;
using Shield.Log;
using System;
namespace Shield.Log.BuglyExt
{
	public class BuglyLog : LogBase
	{
		private readonly UnityLog mUnityLog;

		private Func<string, string, string> FormatFunc
		{
			get;
		}

		public BuglyLog(string buglyAppID, Func<string, string, string> formatFunc = null)
		{
			BuglyAgent.ConfigCrashReporter(1, 4);
			BuglyAgent.InitWithAppId(buglyAppID);
			// A null formatFunc falls back to the default for Bugly output, while UnityLog
			// receives the argument as given.
			FormatFunc = formatFunc ?? LogBaseHelper.DefaultFormatFunc;
			mUnityLog = new UnityLog(formatFunc);
		}

		public LogFilter Filter
		{
			get;
			set;
		}

		public void Log(LogFilter filter, string tag, string format, params object[] args)
		{
			if (!LogBaseHelper.IsShowLog(Filter, filter))
			{
				return;
			}
			// Error entries skip Bugly here and reach only UnityLog.
			if (filter != LogFilter.Error)
			{
				BuglyAgent.PrintLog(ToBuglyFilter(filter), FormatFunc(tag, format), args);
			}
			mUnityLog.Log(filter, tag, format, args);
		}

		private LogSeverity ToBuglyFilter(LogFilter filter)
		{
			switch (filter)
			{
			case LogFilter.Debug:
				return LogSeverity.LogDebug;
			case LogFilter.Info:
				return LogSeverity.LogInfo;
			case LogFilter.Warning:
				return LogSeverity.LogWarning;
			case LogFilter.Error:
				return LogSeverity.LogError;
			// Any other value, such as Exception, maps to debug severity.
			default:
				return LogSeverity.LogDebug;
			}
		}

		public void LogException(Exception ex)
		{
			if (ex == null || !LogBaseHelper.IsShowLog(Filter, LogFilter.Exception))
			{
				return;
			}
			mUnityLog.LogException(ex);
		}
	}
}
