/*
 * Tests memory chips and the memory scene: chips are collected through MemoryModel into ChipDao,
 * and the scene's list cards, detail panel, narration and background music reflect them. Card, Tap
 * and Shown read the list built under UiManager. Tap invokes a card's onClick directly and steps
 * two frames. Reports written under DataDir are compared as tab-separated lines of event,
 * parameters and True.
 */
using System;
using System.Linq;
using System.Reflection;
using Common.Application.DB;
using Common.Application.DB.Dao;
using Common.System.Base.Data.DB;
using Memory.model;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class MemoryTests : FreshGame
    {
        private const string Detail = "UiManager/MemoryDetail(Clone)/";

        private static void Collect(int chips)
        {
            // Each collection must succeed, so Collect fails the test once all chips are taken.
            for (var i = 0; i < chips; i++) Assert.True(new MemoryModel().CollectAChip());
        }

        private static Transform Card(int index) => Live.At("UiManager/MemoryList(Clone)/memoryPanel").transform.GetChild(index);

        private static void Tap(int card)
        {
            Card(card).GetComponent<Button>().onClick.Invoke();
            Engine.Step(2);
        }

        private static string Shown(int card)
        {
            var t = Card(card);
            bool On(string path) => t.Find(path).gameObject.activeInHierarchy;
            // Counts the active masks under the first child of TangramContainer, one for each
            // collected chip in the cases checked here.
            var masks = t.Find("TangramContainer").GetChild(0).Cast<Transform>().Count(m => m.gameObject.activeInHierarchy);
            // Builds "title status masks", where status is done when the completed flag shows and
            // otherwise the ChipCount text.
            return t.Find("Title").GetComponent<Text>().text + " " + (On("CompletedFlagImage") ? "done" : t.Find("ChipCount").GetComponent<Text>().text) + " " + masks;
        }

        [Fact]
        public void ListShowsEachCardsCollectedChipsAndCompletion()
        {
            Collect(2);
            Play("MemoryScene");
            Assert.Equal("second_bgm", Live.Bgm);
            Assert.Equal(7, Live.At("UiManager/MemoryList(Clone)/memoryPanel").transform.childCount);
            // Two chips go to 1:0 and 2:0, so memory one, which has a single chip, is done, memory
            // two shows 1/4 and memory three 0/1, with one, one and zero masks.
            Assert.Equal(("回忆一 done 1", "回忆二 1/4 1", "回忆三 0/1 0"), (Shown(0), Shown(1), Shown(2)));
            Assert.Equal("mate_memories_list\taction=1&memories_id=-1&memories_num=-1\tTrue\n", Live.Reports(DataDir));
        }

        [Fact]
        public void IncompleteCardIsOnlyReportedAndBackGoesToTheMainScene()
        {
            Play("MemoryScene");
            // Card 1 has no chips, so the tap only adds a list report and opens no detail.
            Tap(1);
            Assert.Null(Live.At(Detail.TrimEnd('/')));
            Do("click UiManager/MemoryList(Clone)/backButton");
            Engine.RunSeconds(5);
            Assert.Equal("MainScene", Live.Scene);
            Assert.Contains("mate_memories_list\taction=2&memories_id=2&memories_num=0\tTrue\nmate_memories_list\taction=3&memories_id=-1&memories_num=-1\tTrue\n", Live.Reports(DataDir));
        }

        [Fact]
        public void CompleteCardShowsItsNarrationPlayedOnceByItself()
        {
            Collect(1);
            Play("MemoryScene");
            Tap(0);
            Assert.Equal(("回忆一", "这是第一段回忆的内容。", "memory_cover_1"), (Live.Text(Detail + "titleText"), Live.Text(Detail + "contentTextPanel/ContentText"), Live.Sprite(Detail + "memoryImage")));
            var narration = Live.At<AudioSource>(Detail + "buttonPanel");
            Assert.Equal(("memory_1", "暂停"), (narration.isPlaying ? narration.clip.name : null, Live.Text(Detail + "buttonPanel/Text")));
            // Background music stops while the narration plays and returns once the detail closes.
            Assert.Null(Live.Bgm);
            Engine.RunSeconds(5);
            // Five seconds into the narration, the progress bar sits near half.
            Assert.InRange(Live.At<Image>(Detail + "progressBar").fillAmount, 0.45f, 0.55f);
            Do("click " + Detail + "buttonPanel");
            Assert.Equal((false, "播放"), (narration.isPlaying, Live.Text(Detail + "buttonPanel/Text")));
            Do("click " + Detail + "buttonPanel");
            Assert.True(narration.isPlaying);
            Do("click " + Detail + "backImage");
            Assert.Null(Live.At(Detail.TrimEnd('/')));
            Assert.Equal("second_bgm", Live.Bgm);
            // When the detail is reopened the narration does not start again, and the report marks
            // this visit with is_first=2.
            Tap(0);
            Assert.False(Live.At<AudioSource>(Detail + "buttonPanel").isPlaying);
            Assert.EndsWith("mate_memories_list\taction=2&memories_id=1&memories_num=1\tTrue\nmate_memories_detail\taction=1&memories_id=1&is_first=1\tTrue\n" +
                            "mate_memories_detail\taction=2&memories_id=1&is_first=1\tTrue\nmate_memories_detail\taction=3&memories_id=1&is_first=1\tTrue\n" +
                            "mate_memories_detail\taction=6&memories_id=1&is_first=1\tTrue\nmate_memories_list\taction=2&memories_id=1&memories_num=1\tTrue\n" +
                            "mate_memories_detail\taction=1&memories_id=1&is_first=2\tTrue\n", Live.Reports(DataDir));
        }

        [Fact]
        public void BrowsedMemoriesAreRecordedOnceEach()
        {
            // Six chips complete memory one (1:0), memory two (2:0 to 2:3) and memory three (3:0),
            // so cards 0 and 2 open details.
            Collect(6);
            Play("MemoryScene");
            foreach (var card in new[] {0, 0, 2})
            {
                Tap(card);
                Do("click " + Detail + "backImage");
            }
            // Memory 1, opened twice, is stored only once: ids are joined with ';' as 1;3;.
            Assert.Equal("1;3;", PlayerPrefs.GetString("browsed_memory_list", null));
        }

        [Fact]
        public void ChipsAreCollectedByMemoryThenPosition()
        {
            // Sixteen chips fill all seven memories (1+4+1+4+1+4+1), after which CollectAChip
            // returns false.
            Collect(16);
            Assert.False(new MemoryModel().CollectAChip());
            // Chips are stored in order of group, then position within the group.
            Assert.Equal("1:0 2:0 2:1 2:2 2:3 3:0 4:0 4:1 4:2 4:3 5:0 6:0 6:1 6:2 6:3 7:0",
                string.Join(" ", CoreDB.get().GetDao<ChipDao>().GetAllData().Select(c => c.GroupId + ":" + c.Pos)));
        }
    }
}
