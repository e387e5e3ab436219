/*
 * Checks the platform wrappers in a fresh game. Infoc and BaseTracer reports are written to
 * infoc.log under DataDir, one line each: table name, a tab, key=value pairs joined by &, a tab,
 * the force flag. Cube values come from cube.json and otherwise from the caller's default. The
 * notch helpers report no notch, and an Android activity is available. The permission SDK grants
 * or denies depending on the GAME_DENY_PERMISSIONS environment variable.
 */
using System;
using System.IO;
using System.Linq;
using Plugins.Platform.Android.Permission;
using Plugins.Platform.Wrapper;
using Xunit;

namespace Game.Tests
{
    public class PlatformTests : FreshGame
    {
        /// <summary>
        /// Minimal Infoc: reset seeds the default first=1, which leads every line, and getTableName
        /// gives the first column.
        /// </summary>
        private class TestInfoc : Infoc
        {
            protected override void reset()
            {
                set("first", 1);
            }

            protected override string getTableName()
            {
                return "test_table";
            }
        }

        /// <summary>
        /// The same shape on BaseTracer, so tracer reports share the log format.
        /// </summary>
        private class TestTracer : BaseTracer
        {
            protected override void reset()
            {
                set("first", 1);
            }

            protected override string getTableName()
            {
                return "tracer_table";
            }
        }

        [Fact]
        public void InfocReportReachesReportHelper()
        {
            // Booleans are written as 1 and 0, the long is kept whole, and keys follow the seeded
            // default in the order they were set.
            var infoc = new TestInfoc().set("on", true).set("off", false).set("name", "x").set("big", 9000000000L);
            // Forcing shows up as True in the third column; the unforced reports in the next test
            // show False.
            infoc.setForce(true);
            infoc.report();
            // The log is read straight after report() with no step, so the line is written
            // synchronously.
            Assert.Equal("test_table\tfirst=1&on=1&off=0&name=x&big=9000000000\tTrue\n",
                File.ReadAllText(Path.Combine(DataDir, "infoc.log")));
        }

        // A key set again (a default that reset() gave, or one already reported) reports its new value.
        [Fact]
        public void ASecondSetOfAKeyReportsTheNewValue()
        {
            // Setting first to 2 replaces the seeded value in its own position rather than adding
            // a second first key.
            var infoc = new TestInfoc().set("first", 2).set("name", "x");
            infoc.report();
            // Values persist across reports: the second line still has first=2 and differs only in
            // name.
            infoc.set("name", "y").report();
            // Of two sets of the same key, the tracer reports only the last, first=4.
            new TestTracer().set("first", 3).set("first", 4).report();
            Assert.Equal("test_table\tfirst=2&name=x\tFalse\ntest_table\tfirst=2&name=y\tFalse\ntracer_table\tfirst=4\tFalse\n",
                File.ReadAllText(Path.Combine(DataDir, "infoc.log")));
        }

        [Fact]
        public void CubeAnswersFromCubeJsonElseDefault()
        {
            // cube.json holds four of the five keys the scene asks for; rate is absent, so the
            // scene prints its default of 0.25.
            File.WriteAllText(Path.Combine(DataDir, "cube.json"),
                "{\"example\":{\"text\":\"hello\",\"count\":3,\"on\":true,\"size\":9000000000}}");
            Play("UsePluginsPlatform", 2);
            // Lines are split on \n and trailing \r is trimmed, so the check holds with either
            // line ending.
            var lines = Out.ToString().Split('\n').Select(l => l.TrimEnd('\r')).ToList();
            Assert.Equal(new[] {"text = hello", "count = 3", "on = True", "rate = 0.25", "size = 9000000000"},
                lines.Where(l => l.Contains(" = ")));
        }

        [Fact]
        public void NoNotchAndACurrentActivity()
        {
            Assert.False(NotchUtils.HasNotch());
            Assert.Equal(0, NotchUtils.GetNotchHeight());
            Assert.NotNull(AndroidContextUtils.GetCurrentActivityContext());
        }

        [Theory]
        [InlineData(null, 1, true)]
        [InlineData("1", 2, false)]
        public void PermissionRequestCallsBackAndIsRemembered(string deny, int code, bool granted)
        {
            // A null value leaves both permissions grantable (callback code 1); "1" denies them
            // (code 2).
            Environment.SetEnvironmentVariable("GAME_DENY_PERMISSIONS", deny);
            var ids = new[] {CMPermissionIDs.PermissionFloatWindow, CMPermissionIDs.PermissionBackgroundStart};
            var sdk = CMAndroidPermissionSDK.GetInstance();
            var answer = 0;
            try
            {
                Assert.False(sdk.Check(ids));
                // Request returns true and its callback has already set answer by the time the
                // assert below runs, with no engine step in between.
                Assert.True(sdk.Request(ids, c => answer = c));
            }
            finally
            {
                // The variable is cleared in finally, so a failing assert cannot leak the deny
                // setting into other tests.
                Environment.SetEnvironmentVariable("GAME_DENY_PERMISSIONS", null);
            }
            Assert.Equal(code, answer);
            // Check after the request reflects its outcome, so the answer is remembered.
            Assert.Equal(granted, sdk.Check(ids));
        }
    }
}
