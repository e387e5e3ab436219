/*
 * Exercises LogJar with two backends: UnityLog writes level-prefixed lines to the console, and
 * BuglyLog also records info and warning lines in BuglyAgent.Lines and sets the agent's reporter
 * type, log level and app id on Init. LogJar.Filter drops levels below it, and IsShowLog compares
 * a level with a filter directly.
 */
using System;
using Bugly;
using Shield.Log;
using Shield.Log.BuglyExt;
using Xunit;

namespace Game.Tests
{
    public class LoggingTests : FreshGame
    {
        [Fact]
        public void LogJarWritesThroughUnityLog()
        {
            LogJar.Init(new UnityLog(LogBaseHelper.ConsoleProFormatFunc));
            // The arguments fill the format, so "info {0}" with 1 prints "info 1".
            LogJar.Info("T", "info {0}", 1);
            LogJar.Warning("T", "warn");
            LogJar.Error("T", "err");
            LogJar.Exception(new Exception("boom"));
            // From here on, Warning is below the filter and dropped, while Error still passes.
            LogJar.Filter = LogFilter.Error;
            LogJar.Warning("T", "hidden");
            LogJar.Error("T", "shown");
            var text = Out.ToString();
            Assert.Contains("#T# info 1", text);
            Assert.Contains("Warning: #T# warn", text);
            Assert.Contains("Error: #T# err", text);
            Assert.Contains("Exception: System.Exception: boom", text);
            Assert.DoesNotContain("hidden", text);
            Assert.Contains("Error: #T# shown", text);
        }

        [Fact]
        public void LogJarWritesThroughBuglyLog()
        {
            BuglyAgent.Lines.Clear();
            LogJar.Init(new BuglyLog("APP_ID"));
            LogJar.Info("T", "info {0}", 1);
            LogJar.Warning("T", "warn");
            LogJar.Error("T", "err");
            Assert.Equal((1, 4, "APP_ID"), (BuglyAgent.CrashReporterType, BuglyAgent.LogLevel, BuglyAgent.AppId));
            // Only the info and warning lines are recorded; the error reaches the console but not
            // Lines.
            Assert.Equal(new[] {"LogInfo T: info 1", "LogWarning T: warn"}, BuglyAgent.Lines);
            var text = Out.ToString();
            Assert.Contains("[Bugly] LogInfo T: info 1", text);
            Assert.Contains("Warning: T: warn", text);
            Assert.Contains("Error: T: err", text);
        }

        [Theory]
        [InlineData(LogFilter.Info, LogFilter.Debug, false)]
        [InlineData(LogFilter.Info, LogFilter.Info, true)]
        [InlineData(LogFilter.Info, LogFilter.Error, true)]
        public void LevelFilterShowsLevelsFromTheFilterUp(LogFilter filter, LogFilter level, bool shown)
        {
            // With filter Info, Debug is hidden while Info and Error are shown.
            Assert.Equal(shown, LogBaseHelper.IsShowLog(filter, level));
        }

        [Fact]
        public void ExceptionsPassTheHighestFilter()
        {
            LogJar.Init(new UnityLog());
            LogJar.Filter = LogFilter.Exception;
            LogJar.Error("T", "err");
            LogJar.Exception(new Exception("boom"));
            // A null exception writes nothing, so the output is exactly one line: the error was
            // filtered out and only the boom exception passed.
            LogJar.Exception(null);
            Assert.Equal("Exception: System.Exception: boom" + Environment.NewLine, Out.ToString());
        }
    }
}
