using System;
using System.IO;
using Plugins.Platform.Android.Permission;
using Plugins.Platform.Wrapper;
using Xunit;

namespace Game.Tests
{
    public class PlatformTests : FreshGame
    {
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

        [Fact]
        public void InfocReportReachesReportHelper()
        {
            var infoc = new TestInfoc().set("on", true).set("off", false).set("name", "x").set("big", 9000000000L);
            infoc.setForce(true);
            infoc.report();
            Assert.Equal("test_table\tfirst=1&on=1&off=0&name=x&big=9000000000\tTrue\n",
                File.ReadAllText(Path.Combine(DataDir, "infoc.log")));
        }

        [Fact]
        public void CubeAnswersFromCubeJsonElseDefault()
        {
            File.WriteAllText(Path.Combine(DataDir, "cube.json"),
                "{\"s\":{\"str\":\"v\",\"int\":7,\"bool\":true,\"double\":1.5,\"long\":9000000000}}");
            Assert.Equal("v", Cube.getStringValue("s", "str", "d"));
            Assert.Equal(7, Cube.getIntValue("s", "int", 0));
            Assert.True(Cube.getBooleanValue("s", "bool", false));
            Assert.Equal(1.5, Cube.getDoubleValue("s", "double", 0));
            Assert.Equal(9000000000L, Cube.getLongValue("s", "long", 0));
            Assert.Equal("d", Cube.getStringValue("s", "missing", "d"));
            Assert.Equal(3, Cube.getIntValue("other", "int", 3));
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
            Environment.SetEnvironmentVariable("GAME_DENY_PERMISSIONS", deny);
            var ids = new[] {CMPermissionIDs.PermissionFloatWindow, CMPermissionIDs.PermissionBackgroundStart};
            var sdk = CMAndroidPermissionSDK.GetInstance();
            var answer = 0;
            try
            {
                Assert.False(sdk.Check(ids));
                Assert.True(sdk.Request(ids, c => answer = c));
            }
            finally
            {
                Environment.SetEnvironmentVariable("GAME_DENY_PERMISSIONS", null);
            }
            Assert.Equal(code, answer);
            Assert.Equal(granted, sdk.Check(ids));
        }
    }
}
