using System;
using System.Collections.Generic;
using System.Linq;
using Common.System.Base.Data;
using Common.System.Base.UI.Widget;
using Common.System.Utils;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class MainSceneTests : StoryGame
    {
        /// <summary>
        /// GameObject.Find returns null for a missing path, so this throws instead of returning
        /// empty text.
        /// </summary>
        static string Text(string path) => GameObject.Find(path).GetComponent<Text>().text;

        /// <summary>
        /// Section s has root node 1, and node 1 lists 2 as its child, so the two lines play in
        /// that order.
        /// </summary>
        const string Rain = @"[[{""id"":""s"",""sceneType"":2,""category"":0,""rootNodes"":""1"",""selectMode"":0}],[
{""sectionId"":""s"",""type"":1,""id"":""1"",""word"":""今天下了一整天的雨"",""children"":""2"",""score"":10},
{""sectionId"":""s"",""type"":1,""id"":""2"",""word"":""我们一起在家里看电影吃爆米花好不好呀"",""score"":10}]]";

        [Fact]
        public void MainSceneShowsDaysClockAndProgressAndOpensTopicsAndMemories()
        {
            NewPlayer(true);
            PrefsUtils.SetMemoryValue(300);
            Play("MainScene");
            Assert.InRange(TimeUtils.getCurrentTime() - PrefsUtils.GetFirstOpenMainSceneTime(), 0, 5000);
            // With memory at 300 the bar reads 50%, and the new player shows 1 meeting day.
            Assert.Equal(("1", "50%"), (Text("MainScene/_meetDays"), Text("MainScene/_progressBar/progressText")));
            // The text is blanked so the next second proves the clock writes the time itself; two
            // minutes are accepted because the minute can change during the run.
            GameObject.Find("MainScene/_time").GetComponent<Text>().text = "";
            Engine.RunSeconds(1);
            Assert.Contains(Text("MainScene/_time"), new[] {DateTime.Now.AddMinutes(-1), DateTime.Now}.Select(t => t.ToString("HH:mm")));
            Do("click ForegroundCanvas/ChatButton");
            Assert.Equal(3, Options().Length);
            PrefsUtils.SetShowingUpgradeDialog(true);
            Do("click ForegroundCanvas/MemoryButton");
            Engine.RunSeconds(5);
            // While the upgrade-dialog flag is set, the memory button opens nothing.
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
            // Reads the clip last assigned to the shared sound-effect source.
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
            // Started first because the reward and freeze go through the server, and Server.Users
            // is read later.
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
            // Starting from 880 memory and 1480 experience, one answer brings memory to 900, the
            // level to 2 and the full count to 2, and sets upgrading.
            Assert.Equal((2, 2, 900, true), (PrefsUtils.GetLevel(), PrefsUtils.GetMemoryFullTimes(), PrefsUtils.GetMemoryValue(), PrefsUtils.IsUpgrading()));
            Assert.Equal("100%", Text("MainScene/_progressBar/progressText"));
            Assert.Contains("GetRewardPanel(Clone) [UpgradeAdDialog]", Tree());
            var coins = PrefsUtils.GetCurrentCoins();
            Do("click MainCanvas/GetRewardPanel(Clone)/directReceive");
            Engine.RunSeconds(2);
            Assert.True(PrefsUtils.IsFrozen());
            Assert.True(PrefsUtils.GetCurrentCoins() > coins);
            // A freeze that has just begun shows 09:5x on the sand clock, a few seconds under ten
            // minutes.
            Assert.Matches("^09:5[0-9]$", Text("MainCanvas/TopBar/_sandClock/_timeText"));
            // Single requires exactly one registered user; its FreezeSeconds is zeroed before the
            // 600 seconds are run out.
            Server.Users.Values.Single().FreezeSeconds = 0;
            Engine.RunSeconds(600);
            // Once the freeze ends, memory resets to 0, the sand-clock image goes and the bar
            // reads 0%.
            Assert.Equal((false, false, 0), (PrefsUtils.IsFrozen(), PrefsUtils.IsUpgrading(), PrefsUtils.GetMemoryValue()));
            Assert.DoesNotContain("_sandClock Image", Tree());
            Assert.Equal("0%", Text("MainScene/_progressBar/progressText"));
        }

        [Fact]
        public void ATapWhileALineTypesStopsItAndAClickOnTheNextLineFinishesItForGood()
        {
            NewPlayer(true);
            PrefsUtils.SetFirstOpenMainScene(false);
            Story(8, Rain);
            Play("MainScene");
            var bubble = GameObject.Find("ForegroundCanvas").transform.Find("MessageBoxContainer(Clone)/MessageBox/MessageText").GetComponent<Text>();
            // Steps at most 90 frames until the bubble shows at least two characters, so the tap
            // lands while the line is still typing.
            for (var i = 0; i < 90 && bubble.text.Length < 2; i++)
                Engine.Step();
            Do("tap");
            var typed = bubble.text;
            Engine.RunSeconds(0.5f);
            Assert.Equal(typed, bubble.text);
            Do("click " + Box);
            Assert.Equal("我们一起在家里看电影吃爆米花好不好呀", bubble.text);
            Engine.RunSeconds(1);
            Assert.Equal("我们一起在家里看电影吃爆米花好不好呀", bubble.text);
        }

        [Fact]
        public void AnOptionWindowWithoutABoundButtonStillAnswersItsClick()
        {
            NewPlayer(true);
            Play("MainScene");
            var (shown, chosen) = (false, -1);
            // Shown with no button bound to the window, yet the click must still reach itemClick.
            ChatOptionWindow.Get().Show(GameObject.Find("ForegroundCanvas").transform, new List<string> {"好呀", "下次吧"},
                itemClick: i => chosen = i, onShow: () => shown = true);
            Engine.Step();
            Do("click " + Option + "(Clone)");
            // The option named with (Clone) is the second one, hence index 1, and onShow has run.
            Assert.Equal((true, 1), (shown, chosen));
        }

        [Fact]
        public void OptionsShownAgainRightAfterAChoiceStayShown()
        {
            Play("MainScene");
            var dialog = Live.At<DialogSelectController>("ForegroundCanvas/DialogSelect");
            var options = dialog.dialogOptionTransforms;
            // Pressing A shows the options; 0.7 seconds lets them appear before one is chosen.
            Do("key A");
            Engine.RunSeconds(0.7f);
            // A synthetic pointer event picks option 1 directly, and A is pressed again shortly
            // after the choice.
            dialog.OnSelectDialog(new PointerEventData(EventSystem.current) {pointerPress = options[1].gameObject});
            Engine.RunSeconds(0.3f);
            Do("key A");
            Engine.RunSeconds(1);
            // Every option must be active, at full scale and at full opacity, not left hidden by
            // the earlier choice.
            Assert.All(options, o => Assert.Equal((true, 1f, 1f), (o.gameObject.activeInHierarchy, o.localScale.x, o.GetComponent<Image>().color.a)));
        }
    }
}
