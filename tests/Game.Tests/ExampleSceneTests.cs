/*
 * Plays the example logging scenes and checks what reaches the captured console and
 * BuglyAgent.Lines. Load sets LogJar to a UnityLog with the ConsoleProFormatFunc formatter before
 * the scene runs two frames.
 */
using System.Linq;
using Bugly;
using Shield.Log;
using Shield.Log.BuglyExt.Example;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ExampleSceneTests : FreshGame
    {
        private void Load(string scene)
        {
            LogJar.Init(new UnityLog(LogBaseHelper.ConsoleProFormatFunc));
            Play(scene, 2);
        }

        [Fact]
        public void UseShieldLogLogsEachLevel()
        {
            Load("UseShieldLog");
            // Lines are split on '\n' and stripped of a trailing '\r', so Contains compares whole
            // lines whichever newline the writer used.
            var lines = Out.ToString().Split('\n').Select(l => l.TrimEnd('\r')).ToList();
            Assert.Contains("#UseShieldLog# Info", lines);
            Assert.Contains("Warning: #UseShieldLog# Warning", lines);
            Assert.Contains("Error: #UseShieldLog# Error", lines);
            Assert.Contains("Exception: System.Exception: Test Show Exception", lines);
        }

        /// <summary>
        /// Each row names the method sent to the scene, a console substring and the last line
        /// expected in BuglyAgent.Lines; null means nothing reached Bugly, since LastOrDefault on
        /// the cleared list gives null.
        /// </summary>
        [Theory]
        [InlineData("Zero", "Exception: System.DivideByZeroException", "LogInfo UseLogBuglyExt: Zero")]
        [InlineData("NullEx", "Exception: System.NullReferenceException", "LogInfo UseLogBuglyExt: NullEx")]
        [InlineData("Array", "Exception: System.IndexOutOfRangeException", "LogInfo UseLogBuglyExt: Array")]
        [InlineData("LogDebug", "UseLogBuglyExt: UseLogBuglyExt Debug", "LogDebug UseLogBuglyExt: UseLogBuglyExt Debug")]
        [InlineData("LogInfo", "UseLogBuglyExt: UseLogBuglyExt Info", "LogInfo UseLogBuglyExt: UseLogBuglyExt Info")]
        [InlineData("LogWarning", "Warning: UseLogBuglyExt: UseLogBuglyExt Warning", "LogWarning UseLogBuglyExt: UseLogBuglyExt Warning")]
        [InlineData("LogError", "Error: UseLogBuglyExt: UseLogBuglyExt Error", null)]
        [InlineData("LogException", "Exception: System.Exception: UseLogBuglyExt", null)]
        public void UseLogBuglyExtMethodsSentFromThePlayer(string method, string console, string bugly)
        {
            Load("UseLogBuglyExt");
            Assert.Equal("YOUR_BUGLY_APP_ID", BuglyAgent.AppId);
            // Cleared after loading, so only lines caused by this one command are counted.
            BuglyAgent.Lines.Clear();
            Do("send UseLogBuglyExt " + method);
            Assert.Contains(console, Out.ToString());
            Assert.Equal(bugly, BuglyAgent.Lines.LastOrDefault());
        }

        [Fact]
        public void SendExLogsItsExceptionThroughLogJarAndReturns()
        {
            Load("UseLogBuglyExt");
            // SendEx is called directly; reaching the asserts shows its NullReferenceException was
            // logged rather than thrown.
            Object.FindObjectOfType<UseLogBuglyExt>().SendEx();
            Assert.Contains("Exception: System.NullReferenceException", Out.ToString());
            Assert.Equal("LogInfo UseLogBuglyExt: SendEx", BuglyAgent.Lines.Last());
        }
    }
}
