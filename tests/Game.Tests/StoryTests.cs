/*
 * StoryGame builds a story bundle for a level from JSON: a zipped .st file under DataDir/story. It
 * also sets up a player and reads the chat bubble text, the option texts and a model's animator
 * state. Story JSON is two arrays: section infos, then nodes linked to a section by sectionId,
 * with children and rootNodes as comma-separated ids. In the main scene, type 1 nodes show as
 * bubble lines and type 2 nodes as options. StoryTests covers tapping and choosing, cool-down
 * while frozen, section picks by time of day, node traversal by event state or chance, bundle
 * checks, re-fetching after an unfinished unpack, and placeholder text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Common.Application;
using Common.System.Base.Data;
using Story;
using Story.Helper;
using Story.Nodes;
using Story.Scenes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public abstract class StoryGame : BusinessGame
    {
        /// <summary>
        /// Paths of the message box and the option item under the foreground canvas, used by click
        /// commands.
        /// </summary>
        protected const string Box = "ForegroundCanvas/MessageBoxContainer(Clone)/MessageBox",
            Option = "ForegroundCanvas/ChatOptionChooseListViewContainer(Clone)/ChatOptionChooseListView/ChatOptionItemView";

        // The chat bubble's line once printed ("" when none is shown).
        protected string Line()
        {
            // Running 3 seconds first lets the bubble finish printing before its text is read.
            Engine.RunSeconds(3);
            return GameObject.Find("ForegroundCanvas").transform.Find("MessageBoxContainer(Clone)/MessageBox/MessageText")
                .GetComponent<Text>().text;
        }

        /// <summary>
        /// Collects the texts of every item whose parent name starts with ChatOptionItemView, which
        /// covers the item and its clones.
        /// </summary>
        protected string[] Options() => GameObject.Find("ForegroundCanvas").GetComponentsInChildren<Text>()
            .Where(t => t.transform.parent.name.StartsWith("ChatOptionItemView")).Select(t => t.text).ToArray();

        // The animator state a story motion put a model in.
        protected static string State(string path)
        {
            var info = GameObject.Find(path).GetComponent<Animator>().GetCurrentAnimatorStateInfo(0);
            // Returns null when the current state is none of the listed names.
            return new[] {"think", "shy", "idle", "rubbing_eyes", "shake_right", "Emotion_Happy", "Movement_Shoulder", "All_Clear", "Emotion_Bored", "Emotion_HappyIntense"}
                .FirstOrDefault(info.IsName);
        }

        // A downloaded story bundle (one file) for a level past the shipped ones (no MD5 for level 8, levels 2-7 checked).
        protected void Story(int level, string json)
        {
            var folder = Directory.CreateDirectory(Path.Combine(DataDir, "story", "level_" + level)).FullName;
            File.WriteAllText(Path.Combine(folder, "story.json"), json);
            // The folder is zipped next to itself as level_N.st, and the stored level is set to N
            // so that bundle is the one loaded.
            ZipFile.CreateFromDirectory(folder, folder + ".st");
            PrefsUtils.SetLevel(level);
        }

        protected void NewPlayer(bool guideFinished)
        {
            PrefsUtils.SetGuideFinished(guideFinished);
            // This name is what ${user_name} in story text is replaced with.
            PrefsUtils.SetUserName("小明");
        }
    }

    public class StoryTests : StoryGame
    {
        /// <summary>
        /// Section s starts at node 1, which leads to node 6. Node 6 offers options 2 and 3,
        /// leading to nodes 4 and 5. Scores 20 and 30 are the experience the test expects.
        /// </summary>
        const string Talk = @"[[{""id"":""s"",""sceneType"":2,""category"":0,""rootNodes"":""1"",""selectMode"":0}],[
{""sectionId"":""s"",""type"":1,""id"":""1"",""word"":""${user_name}，我们认识${together_days}天了"",""children"":""6"",""score"":10,""sound"":""v1""},
{""sectionId"":""s"",""type"":1,""id"":""6"",""motion"":13,""botMotion"":101,""word"":""今天想聊什么？"",""children"":""2,3"",""score"":20,""sound"":""v6""},
{""sectionId"":""s"",""type"":2,""id"":""2"",""word"":""开心的事"",""children"":""4""},
{""sectionId"":""s"",""type"":2,""id"":""3"",""word"":""难过的事"",""children"":""5""},
{""sectionId"":""s"",""type"":1,""id"":""4"",""word"":""太好了"",""score"":30},
{""sectionId"":""s"",""type"":1,""id"":""5"",""motion"":9,""botMotion"":-1,""word"":""别难过"",""score"":30,""sound"":""v5""}]]";

        [Fact]
        public void TapPlaysTheNextLineWithVoiceAndMotionsAndAChoiceLeadsOn()
        {
            NewPlayer(true);
            PrefsUtils.SetFirstOpenMainScene(false);
            // The first opening, two days back at noon, makes ${together_days} come out as 3, so
            // today counts as a day.
            PrefsUtils.SetFirstOpenMainSceneTime(new DateTimeOffset(DateTime.Today.AddDays(-2).AddHours(12)).ToUnixTimeMilliseconds());
            Story(8, Talk);
            Play("MainScene");
            Assert.Equal("小明，我们认识3天了", Line());
            Do("tap");
            Assert.Equal(("think", "Emotion_Happy"), (State("Models/Human/aii"), State("Models/Human/aii/BaoRoot/BaoAnimRoot")));
            Assert.Equal("今天想聊什么？", Line());
            Assert.Equal("v6", GameObject.Find("Models/MothAudioTarget").GetComponent<AudioSource>().clip.name);
            // The tap that moved past node 1 added no experience; clicking node 6's box adds its
            // score of 20.
            Assert.Equal(0, PrefsUtils.GetExperienceValue());
            Do("click " + Box);
            Assert.Equal(new[] {"开心的事", "难过的事"}, Options());
            Assert.Equal(20, PrefsUtils.GetExperienceValue());
            // The clone item is the option that leads to node 5, whose motion 9 puts the model in
            // shy and whose botMotion -1 gives one of the listed states.
            Do("click " + Option + "(Clone)");
            Assert.Equal("shy", State("Models/Human/aii"));
            Assert.Contains(State("Models/Human/aii/BaoRoot/BaoAnimRoot"), new[] {"Emotion_Happy", "Movement_Shoulder", "All_Clear", "Emotion_Bored", "Emotion_HappyIntense"});
            Assert.Equal("别难过", Line());
            Do("click " + Box);
            // Node 5's score of 30 brings experience to 50, and since node 5 is a leaf the section
            // starts again at node 1.
            Assert.Equal(50, PrefsUtils.GetExperienceValue());
            Assert.Equal("小明，我们认识3天了", Line());
        }

        [Fact]
        public void WhileFrozenTapsShowCoolDownLinesAndTheSecondOffersTheAd()
        {
            NewPlayer(true);
            Story(8, Talk);
            PrefsUtils.SetFrozen(true);
            Play("MainScene");
            var lines = new[] {"回忆装满啦，让我休息一下吧。", "脑袋有点晕，等我缓一缓。", "正在整理回忆，稍后再聊哦。"};
            // Frozen taps show a random cool-down line: the first tap shows only a line, the
            // second opens the cool-down panel, and the third shows a line again, with no
            // experience gained.
            Do("tap");
            Assert.Contains(Line(), lines);
            Assert.DoesNotContain("CoolingTimePanel", Tree());
            Do("tap");
            Assert.Contains("CoolingTimePanel(Clone)", Tree());
            Do("tap");
            Assert.Contains(Line(), lines);
            Assert.Equal(0, PrefsUtils.GetExperienceValue());
        }

        [Fact]
        public void MainSectionsFollowTheTimeOfDayAndTopicsMixInOthers()
        {
            var now = StoryConfig.GetCategoryByTime();
            var hour = DateTime.Now.Hour;
            // Categories by hour: 5 to 10 gives 2, 11 to 17 gives 4, and any other hour gives 3.
            Assert.Equal(hour >= 5 && hour < 11 ? 2 : hour >= 11 && hour < 18 ? 4 : 3, now);
            var level0 = StoryConfig.GetStory(0);
            // 200 picks are enough for the current category to show up at least once beside
            // category 0, and no pick has scene type 1.
            var picked = Enumerable.Range(0, 200).Select(_ => StoryContainer.GetMainSection(level0).SectionInfo).ToList();
            Assert.All(picked, s => Assert.Contains(s.Category, new[] {0, now}));
            Assert.Contains(picked, s => s.Category == now);
            Assert.DoesNotContain(picked, s => s.SceneType == 1);
            var trigger = StoryConfig.GetTriggerStory();
            // Three distinct topics are picked: the first from the current category and the rest
            // from other categories; category 0 yields two.
            var topics = StoryContainer.GetTriggerSections(trigger, now);
            Assert.Equal(3, topics.Select(s => s.SectionInfo.Id).Distinct().Count());
            Assert.Equal(now, topics[0].SectionInfo.Category);
            Assert.All(topics.Skip(1), s => Assert.NotEqual(now, s.SectionInfo.Category));
            Assert.Equal(2, StoryContainer.GetTriggerSections(trigger, 0).Select(s => s.SectionInfo.Id).Distinct().Count());
        }

        // A pick run on its own thread: one that never ends fails the test instead of hanging the run.
        static T Within<T>(Func<T> pick)
        {
            // The pick runs on a pool thread and is given 5 seconds.
            var task = Task.Run(pick);
            Assert.True(task.Wait(TimeSpan.FromSeconds(5)), "the pick never ends");
            return task.Result;
        }

        [Fact]
        public void PicksEndWhenTooFewSectionsFitTheCategory()
        {
            // Three category-5 sections and one category-1 section, none in category 0 or any
            // time-of-day category.
            Story(8, @"[[{""id"":""a"",""sceneType"":2,""category"":5,""rootNodes"":""1"",""selectMode"":0},
{""id"":""b"",""sceneType"":2,""category"":5,""rootNodes"":""1"",""selectMode"":0},
{""id"":""c"",""sceneType"":2,""category"":5,""rootNodes"":""1"",""selectMode"":0},
{""id"":""d"",""sceneType"":2,""category"":1,""rootNodes"":""1"",""selectMode"":0}],[]]");
            var story = StoryConfig.GetStory();
            // With no section fitting, the main pick ends with null.
            Assert.Null(Within(() => StoryContainer.GetMainSection(story)));
            var topics = Within(() => StoryContainer.GetTriggerSections(story, 5));
            // For category 5, one topic comes from that category and the only other one is d, so
            // two are returned.
            Assert.Equal((2, 5, "d"), (topics.Count, topics[0].SectionInfo.Category, topics[1].SectionInfo.Id));
            // For category 4, no section matches the current category, yet three distinct topics
            // are still returned.
            Assert.Equal(3, Within(() => StoryContainer.GetTriggerSections(story, 4)).Select(s => s.SectionInfo.Id).Distinct().Count());
        }

        /// <summary>
        /// Records callbacks as tokens: start, a single node's id, option ids joined by +, and end.
        /// </summary>
        class Recorder : StorySection.HandleNodeCallback
        {
            public readonly List<string> Calls = new List<string>();
            public void OnStorySectionStart(StorySection section) => Calls.Add("start");
            public void OnNodeUpdated(StorySection section, PlotNode node) => Calls.Add(node.Id);
            public void OnNodeUpdated(StorySection section, List<PlotNode> nodes) => Calls.Add(string.Join("+", nodes.Select(n => n.Id)));
            public void OnStorySectionEnd(StorySection section) => Calls.Add("end");
        }

        [Fact]
        public void NodesFollowTheEventStateOrChanceAndASectionEndsAtALeaf()
        {
            // Root 2 answers event state 41 and picks one child by chance (selectMode 1); node 5
            // answers event state 42.
            Story(8, @"[[{""id"":""s"",""sceneType"":2,""category"":0,""rootNodes"":""1,2"",""selectMode"":0},
{""id"":""g"",""sceneType"":1,""category"":1,""rootNodes"":""9"",""selectMode"":0}],[
{""sectionId"":""s"",""type"":1,""id"":""1"",""children"":""3,4,5""},
{""sectionId"":""s"",""type"":1,""id"":""2"",""eventState"":41,""children"":""3,4"",""selectMode"":1},
{""sectionId"":""s"",""type"":2,""id"":""3""},
{""sectionId"":""s"",""type"":2,""id"":""4""},
{""sectionId"":""s"",""type"":1,""id"":""5"",""eventState"":42},
{""sectionId"":""g"",""type"":1,""id"":""9""}]]");
            var story = StoryConfig.GetStory();
            StorySection section = story.GetSection("s"), guide = story.GetSection("g");
            var calls = new Recorder();
            section.Callback = guide.Callback = calls;
            // With no state, root 1 is chosen; state 41 chooses root 2; state 7 matches no root
            // and gives null.
            Assert.Equal(("1", "2", null), (section.GetRootNode().Id, section.GetRootNode(41).Id, section.GetRootNode(7)?.Id));
            section.Start();
            // Next(42) goes from node 1 to its child 5, and the following Next ends the section at
            // that leaf.
            section.Next(42);
            section.Next();
            Assert.False(section.GetNode("1").IsMarked);
            // Next with no state from node 1 offers options 3 and 4 together; Next(7) then ends
            // the section.
            section.GetNode("1").Next();
            section.GetNode("1").Next(7);
            guide.Start();
            guide.Next();
            // Starting the scene-type-1 guide a second time adds nothing, and its node 9 stays
            // marked, while node 1 of section s is not marked.
            guide.Start();
            Assert.Equal("start 1 5 end 3+4 end start 9 end", string.Join(" ", calls.Calls));
            Assert.True(guide.GetNode("9").IsMarked);
            calls.Calls.Clear();
            // Forty chance picks from node 2 are enough to reach both children.
            for (var i = 0; i < 40; i++) section.GetNode("2").Next();
            Assert.Equal(new[] {"3", "4"}, calls.Calls.Distinct().OrderBy(id => id));
        }

        [Fact]
        public void AWrongBundleAtACheckedLevelQuitsTheGame()
        {
            NewPlayer(true);
            // Level 3 is a checked level, and this bundle does not match its check.
            Story(3, Talk);
            Loom.Initialize(); // as the splash does at the game's start: the check asks the main thread to quit
            Play("MainScene");
            // Steps the engine up to 50 times with 100 ms pauses so the quit request can reach the
            // main thread.
            for (var i = 0; i < 50 && !Engine.QuitRequested; i++)
            {
                Thread.Sleep(100);
                Engine.Step();
            }
            Assert.True(Engine.QuitRequested);
        }

        [Fact]
        public void AStoryZipWhoseUnpackingNeverEndedIsFetchedAndUnpackedAgain()
        {
            StartServer();
            // The downloader keeps its folder and state for the whole process; the game closed while unpacking it.
            var folder = (string)typeof(StoryDownloader).GetField("STORY_FILE_PATH", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            typeof(StoryDownloader).GetField("_isDownloading", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(StoryDownloader.get(), false);
            if (Directory.Exists(folder)) Directory.Delete(folder, true);
            var unpacked = Path.Combine(Directory.CreateDirectory(folder).FullName, "level_8.st");
            // An empty zip and an empty level file stand for an unpack that never finished.
            File.WriteAllText(Path.Combine(folder, "story_v1.zip"), "");
            File.WriteAllText(unpacked, "");
            Play("MainScene");
            // An unreadable level file counts as 0 sections rather than throwing.
            int Sections() { try { return new StoryContainer(unpacked).GetSectionCount(); } catch (Exception) { return 0; } }
            for (var i = 0; i < 50 && Sections() != 4; i++) Thread.Sleep(100);
            // Four sections show the zip was fetched and unpacked again over the empty files.
            Assert.Equal(4, Sections());
        }

        [Fact]
        public void PlaceholdersAreReplacedAndOtherTextKept()
        {
            PrefsUtils.SetUserName("小红");
            // Every occurrence of a known placeholder is replaced; with no first-open time stored,
            // together_days is 1.
            Assert.Equal("小红的第1天，小红", StoryStringUtils.Replace("${user_name}的第${together_days}天，${user_name}"));
            // An unknown ${name} is left as it is.
            Assert.Equal("${name}你好", StoryStringUtils.Replace("${name}你好"));
            // Only the ${...} form counts as a placeholder; "$x" does not.
            Assert.Equal((true, false), (StoryStringUtils.IsContainPlaceHolder("${x}"), StoryStringUtils.IsContainPlaceHolder("$x")));
            Assert.Null(StoryStringUtils.Replace(null));
        }
    }
}
