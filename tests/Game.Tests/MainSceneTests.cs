using System;
using System.Linq;
using Common.System.Base.Data;
using Common.System.Utils;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class MainSceneTests : StoryGame
    {
        static string Text(string path) => GameObject.Find(path).GetComponent<Text>().text;

        [Fact]
        public void MainSceneShowsDaysClockAndProgressAndOpensTopicsAndMemories()
        {
            NewPlayer(true);
            PrefsUtils.SetMemoryValue(300);
            Play("MainScene");
            Assert.InRange(TimeUtils.getCurrentTime() - PrefsUtils.GetFirstOpenMainSceneTime(), 0, 5000);
            Assert.Equal(("1", "50%"), (Text("MainScene/_meetDays"), Text("MainScene/_progressBar/progressText")));
            GameObject.Find("MainScene/_time").GetComponent<Text>().text = "";
            Engine.RunSeconds(1);
            Assert.Contains(Text("MainScene/_time"), new[] {DateTime.Now.AddMinutes(-1), DateTime.Now}.Select(t => t.ToString("HH:mm")));
            Do("click ForegroundCanvas/ChatButton");
            Assert.Equal(3, Options().Length);
            PrefsUtils.SetShowingUpgradeDialog(true);
            Do("click ForegroundCanvas/MemoryButton");
            Engine.RunSeconds(5);
            Assert.DoesNotContain("MemoryScene [", Tree());
            PrefsUtils.SetShowingUpgradeDialog(false);
            Do("click ForegroundCanvas/MemoryButton");
            Engine.RunSeconds(5);
            Assert.Contains("MemoryScene [MemoryScene]", Tree());
        }

        [Fact]
        public void AClickOnAButtonPlaysTheUiClickAndOnAnOptionTheChatItemClick()
        {
            NewPlayer(true);
            Play("MainScene");
            string Sound() => Live.At<AudioSource>("MAudioManager/SoundEffectObject").clip.name;
            Do("click ForegroundCanvas/ChatButton");
            Assert.Equal("default_click_ui", Sound());
            Do("click " + Option);
            Assert.Equal("click_chat_item", Sound());
        }

        [Fact]
        public void TapOnTheRobotOpensTheToolBoxUnlessTheRewardShows()
        {
            NewPlayer(true);
            Play("MainScene");
            PrefsUtils.SetShowingUpgradeDialog(true);
            Do("tap 828 1536");
            Engine.RunSeconds(6);
            Assert.DoesNotContain("ToolBoxScene [", Tree());
            PrefsUtils.SetShowingUpgradeDialog(false);
            Do("tap 828 1536");
            Engine.RunSeconds(6);
            Assert.Contains("ToolBoxScene [ToolBoxScene]", Tree());
        }

        [Fact]
        public void AnswersFillTheMemoryThenGiftRewardLevelAndAFreezeUntilTheTimeIsUp()
        {
            StartServer();
            NewPlayer(true);
            PrefsUtils.SetMemoryFullTimes(1);
            PrefsUtils.SetLevel(1);
            PrefsUtils.SetMemoryValue(880);
            PrefsUtils.SetExperienceValue(1480);
            Play("MainScene");
            Line();
            Do("click " + Box);
            Engine.RunSeconds(3);
            Assert.Equal((2, 2, 900, true), (PrefsUtils.GetLevel(), PrefsUtils.GetMemoryFullTimes(), PrefsUtils.GetMemoryValue(), PrefsUtils.IsUpgrading()));
            Assert.Equal("100%", Text("MainScene/_progressBar/progressText"));
            Assert.Contains("GetRewardPanel(Clone) [UpgradeAdDialog]", Tree());
            var coins = PrefsUtils.GetCurrentCoins();
            Do("click MainCanvas/GetRewardPanel(Clone)/directReceive");
            Engine.RunSeconds(2);
            Assert.True(PrefsUtils.IsFrozen());
            Assert.True(PrefsUtils.GetCurrentCoins() > coins);
            Assert.Matches("^09:5[0-9]$", Text("MainCanvas/TopBar/_sandClock/_timeText"));
            Server.Users.Values.Single().FreezeSeconds = 0;
            Engine.RunSeconds(600);
            Assert.Equal((false, false, 0), (PrefsUtils.IsFrozen(), PrefsUtils.IsUpgrading(), PrefsUtils.GetMemoryValue()));
            Assert.DoesNotContain("_sandClock Image", Tree());
            Assert.Equal("0%", Text("MainScene/_progressBar/progressText"));
        }
    }
}
