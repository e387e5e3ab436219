/*
 * Drives the first-run guide story through Player commands and checks each spoken line, the forms
 * and scenes it opens, and the preferences it leaves behind. Next clicks the message box and reads
 * the line that follows. ToTheForm brings a new player up to the personal-info form, which two
 * tests share. Some tests jump the guide section to a node with SetNode instead of replaying every
 * earlier step.
 */
using Common.System.Base.Data;
using Numerical;
using Story.Helper;
using Story.Scenes;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class GuideTests : StoryGame
    {
        /// <summary>
        /// Scene-object paths used in Do commands and Tree lookups.
        /// </summary>
        const string Form = "PersonalInfo(Clone)", Toolbox = "UiManager/ToolboxRoot(Clone)", Wardrobe = "UiManager/UiWardrobe(Clone)";

        private string Next()
        {
            Do("click " + Box);
            return Line();
        }

        private void ToTheForm()
        {
            NewPlayer(false);
            LogIn();
            Assert.Equal("你好，我是Aii，从今天起请多关照！", Line());
            Assert.Equal("可以先告诉我一些关于你的事吗？", Next());
            // This click brings up the two options instead of a new line, so Line is not read
            // here.
            Do("click " + Box);
            Assert.Equal(new[] {"好呀", "下次吧"}, Options());
            Do("click " + Option);
            Assert.Contains(Form + " [EditInformationScript]", Tree());
        }

        [Fact]
        public void NewPlayerIsGuidedStepByStepThroughTheOtherScenesAndBack()
        {
            ToTheForm();
            // The typed name comes back in the next line, which shows the form saved it.
            Do("type " + Form + "/_nameInput 小红");
            Do("click " + Form + "/_saveBtn");
            Assert.Equal("谢谢你，小红，我会好好记住的。", Line());
            Assert.Equal("为了庆祝我们认识，来击个掌吧！", Next());
            Do("click " + Box);
            Engine.RunSeconds(2);
            // Two seconds later the model's animator stands at speed 0 while it waits for the
            // high-five click.
            Assert.Equal(0, GameObject.Find("Models/Human/aii").GetComponent<Animator>().speed);
            Do("click ForegroundCanvas/HighFiveGuide(Clone)/GuideHighFive");
            Assert.Equal("以后每天早上我都可以叫你起床，要设个闹钟吗？", Line());
            Do("click " + Box);
            // The option named with (Clone) is the second one, so the alarm is declined here.
            Do("click " + Option + "(Clone)");
            Assert.Equal("那就下次再设置闹钟吧。", Line());
            Assert.Equal("工具箱里还有很多好东西，要去看看吗？", Next());
            Do("click " + Box);
            Do("click " + Option);
            Engine.RunSeconds(8);
            Do("click " + Toolbox + "/_firstGuideGroup/_firstGuideItem");
            Do("click " + Toolbox + "/_guideItemGroup/_clothesGuide");
            Engine.RunSeconds(8);
            Assert.Contains("这里你能为我挑选各种装扮", Tree());
            Do("click " + Wardrobe + "/foregroundCanvas/MessageBoxContainer(Clone)/MessageBox");
            Do("click " + Wardrobe + "/m_GoodsScrollView/Viewport/Content/suit_doggy");
            Do("click " + Wardrobe + "/SaveBtnUi");
            Engine.RunSeconds(8);
            Assert.Equal("你给我挑的衣服真好看，谢谢！", Line());
            Assert.Equal("多和我聊天，就是在喂养我的记忆。", Next());
            Assert.Equal("咦，我好像想起了一些事情……", Next());
            Assert.Equal("经过和小红交谈，我想起了一些回忆，点击可以查看更多哦", Next());
            Assert.Equal("以后有什么话要跟我说可以点击这里", Next());
            // The guide counts as finished only after the click that follows its last line, as the
            // next assert checks.
            Assert.False(PrefsUtils.IsGuideFinished());
            Next();
            Assert.Equal((true, false, "suit_doggy"), (PrefsUtils.IsGuideFinished(), PrefsUtils.IsNeedShowClothesGuide(), PrefsUtils.GetPreferenceClothesId()));
            Assert.Equal((600, 1), (NumericalManager.GetInstance().GetExperience(), PrefsUtils.GetLevel()));
        }

        [Fact]
        public void OnlyTheGuidesOwnToolboxVisitMovesItOn()
        {
            NewPlayer(false);
            LogIn();
            // This tap opens the toolbox from the main scene outside the guide's own toolbox step.
            Do("tap 828 1536");
            Engine.RunSeconds(5);
            Do("click " + Toolbox + "/_backButton");
            Engine.RunSeconds(5);
            Assert.DoesNotContain("Exception", Out.ToString());
            // The outside visit leaves the toolbox guide pending and the guide still on its first
            // line.
            Assert.Equal((true, "你好，我是Aii，从今天起请多关照！"), (PrefsUtils.IsNeedShowToolboxGuide(), Line()));
            var guide = StoryConfig.GetStory().GetSection("guide");
            // Jumping straight to node 11 puts the guide at its toolbox offer and skips the steps
            // before it.
            guide.SetNode(guide.GetNode("11"));
            Assert.Equal("工具箱里还有很多好东西，要去看看吗？", Line());
            Do("click " + Box);
            Do("click " + Option);
            Engine.RunSeconds(8);
            Do("click " + Toolbox + "/_backButton");
            Engine.RunSeconds(8);
            Assert.Equal("工具箱里的东西随时都可以用哦。", Line());
        }

        [Fact]
        public void CancelledFormSavesDefaultsAndTakesTheOtherLine()
        {
            ToTheForm();
            Do("click " + Form + "/_cancelBtn");
            Assert.Equal("没关系，等你想好了再告诉我吧。", Line());
            Assert.Equal((1, 1, 1), (PrefsUtils.GetBirthMonth(), PrefsUtils.GetBirthDay(), PrefsUtils.GetUserOccupation()));
        }

        [Theory]
        [InlineData(true, "工具箱里还有很多好东西，要去看看吗？")]
        [InlineData(false, "好啦，准备工作都做完了。")]
        public void AfterTheAlarmIsSetTheClothesGuideDecidesTheNextLine(bool clothesGuide, string line)
        {
            NewPlayer(false);
            // Set before the scene loads; the line that follows node 7 depends on it.
            PrefsUtils.SetNeedShowClothesGuide(clothesGuide);
            Play("MainScene");
            var guide = StoryConfig.GetStory().GetSection("guide");
            guide.SetNode(guide.GetNode("7"));
            Assert.Equal("闹钟设好了，明天早上见！", Line());
            Assert.Equal(line, Next());
            // The current node's EventState records which branch the guide took.
            Assert.Equal(clothesGuide ? StoryEventConstants.EventState.ClothesGuide.NeedShow : StoryEventConstants.EventState.ClothesGuide.DoNotNeedShow,
                guide.CurrentNode.EventState);
        }
    }
}
