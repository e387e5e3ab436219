/*
 * Exercises the alarm screen through scene-tree paths. It covers setting the time, weekdays and on
 * switch, and saving to alarm.json in DataDir. It also covers the report row that saving writes,
 * the return to the toolbox, refused permissions, and the guide mode that returns to the main
 * scene with a state code. The remaining tests check click sounds and the AlarmUtils formatting
 * helpers. Shown() reduces the screen to one comparable string. Tests that set
 * GAME_DENY_PERMISSIONS rely on Dispose to clear it, and the guide test empties the story event
 * manager's private observer list before and after subscribing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Alarm;
using Alarm.bean;
using Newtonsoft.Json;
using Scenes.Base;
using Story.Scenes;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class AlarmTests : FreshGame
    {
        /// <summary>
        /// Path prefixes for the alarm UI, its time controls and its weekday buttons; each ends
        /// with a slash so a child name can be appended.
        /// </summary>
        private const string Ui = "UiManager/UiAlarmMain(Clone)/", Time = Ui + "_timeContainer/", Days = Ui + "_repeatContainer/_weekDayList/";


        /// <summary>
        /// Environment variables are process-wide, so the denial flag is cleared here before the
        /// next test starts a game.
        /// </summary>
        public override void Dispose()
        {
            Environment.SetEnvironmentVariable("GAME_DENY_PERMISSIONS", null);
            base.Dispose();
        }

        /// <summary>
        /// Renders hour:minute, the switch sprite name, then seven characters for weekdays 1 to 7.
        /// Each character is the day's digit when its button shows bg_selected and a dash
        /// otherwise, so "08:00 toggle_on 1------" is 08:00, switch on, only day 1 selected.
        /// </summary>
        private static string Shown() =>
            Live.Text(Time + "_hourText") + ":" + Live.Text(Time + "_minuteText") + " " + Live.Sprite(Ui + "_switchImage") + " " +
            string.Concat(new[] {1, 2, 3, 4, 5, 6, 7}.Select(d => Live.Sprite(Days + d + "/_buttonBg") == "bg_selected" ? d.ToString() : "-"));

        [Fact]
        public void SaveKeepsTheAlarmShowsTheToastAndReturnsAndTheSavedAlarmLoads()
        {
            Play("AlarmScene");
            Assert.Equal("08:00 toggle_on 1------", Shown());
            Assert.Equal("second_bgm", Live.Bgm);
            // Steps the hour from 08 down to 07 and the minute from 00 down to 59 without touching
            // the hour. Then it turns day 1 off, days 3 and 5 on and the switch off, and saves;
            // the file read below holds exactly that.
            foreach (var c in new[] {Time + "_hourDecImage", Time + "_minuteDecImage", Days + "1/_buttonBg", Days + "3/_buttonBg", Days + "5/_buttonBg", Ui + "_switchImage", Ui + "_saveImage"})
                Do("click " + c);
            Assert.Equal("保存成功", Live.Text(Ui + "_bgCanvas/Toast(Clone)/_contentText"));
            var saved = JsonConvert.DeserializeObject<AlarmClockInfo>(File.ReadAllText(Path.Combine(DataDir, "alarm.json")));
            Assert.Equal(("3,5", 7, 59, false, ""), (saved.repeat, saved.trigger_hour, saved.trigger_minutes, saved.isOn, saved.desc));
            // Defaults of 1 are passed, so reading 0 proves both keys were written as 0.
            Assert.Equal((0, 0), (PlayerPrefs.GetInt("first_set_alarm", 1), PlayerPrefs.GetInt("alarm_open", 1)));
            // Saving reports the time as hour × 100 + minute (7:59 gives 759) and the repeat days
            // as their digits run together (3 and 5 give 35).
            Assert.Contains("mate_cn_clock\taction=3&clock_time=759&clock_repeat=35\tTrue\n", Live.Reports(DataDir));
            // The screen stays for 2.9 s after saving and has gone back to the toolbox by 3.1 s.
            Engine.RunSeconds(2.9f);
            Assert.Equal("AlarmScene", Live.Scene);
            Engine.RunSeconds(0.2f);
            Assert.Equal("ToolBoxScene", Live.Scene);
            Play("AlarmScene");
            Assert.Equal("07:59 toggle_off --3-5--", Shown());
            Assert.Equal("bg_off", Live.Sprite(Ui + "_timeAndSwitchBg"));
        }

        [Fact]
        public void TimeSteppersWrapAround()
        {
            // Starts from 23:59 with no repeat days, so both steppers sit at their top value.
            AlarmManager.CreateAlarm(new AlarmClockInfo {repeat = "", trigger_hour = 23, trigger_minutes = 59, isOn = true});
            Play("AlarmScene");
            Do("click " + Time + "_hourIncImage");
            Do("click " + Time + "_minuteIncImage");
            // Hour and minute wrap separately: 23 goes to 00 and 59 to 00, and the minute's wrap
            // does not carry into the hour, which would have given 01:00.
            Assert.Equal("00:00 toggle_on -------", Shown());
            Do("click " + Time + "_hourDecImage");
            Do("click " + Time + "_minuteDecImage");
            Assert.Equal("23:59 toggle_on -------", Shown());
        }

        [Fact]
        public void RefusedPermissionGoesBackToTheToolbox()
        {
            // With permissions denied, three steps are enough for the game to return to the
            // toolbox, leave no alarm UI and show the toolbox's repair_permission logo.
            Environment.SetEnvironmentVariable("GAME_DENY_PERMISSIONS", "1");
            Play("AlarmScene", 3);
            Assert.Equal("ToolBoxScene", Live.Scene);
            Assert.Null(Live.At(Ui.TrimEnd('/')));
            Assert.Equal("repair_permission", Live.Sprite("ToolBoxScene/Alarm/_logo"));
        }

        /// <summary>
        /// Expected AlarmGuide states: 3 for saving on a first set, 4 for saving otherwise, 2 for
        /// going back, and 1 when permission is denied and no button is pressed.
        /// </summary>
        [Theory]
        [InlineData("_saveImage", true, false, 3)]
        [InlineData("_saveImage", false, false, 4)]
        [InlineData("_backImage", true, false, 2)]
        [InlineData(null, true, true, 1)]
        public void GuideReturnsToTheMainSceneWithItsState(string button, bool firstSet, bool deny, int state)
        {
            var events = new List<(string, object)>();
            // Clears the singleton's private observer list so only this test's subscriber records
            // events; it is cleared again after the run so the subscriber does not stay
            // registered.
            var observers = (IList) typeof(StoryEventManager).GetField("_observers", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(StoryEventManager.GetInstance());
            observers.Clear();
            StoryEventManager.GetInstance().Scribe((a, s) => events.Add((a, s)));
            PlayerPrefs.SetInt("first_set_alarm", firstSet ? 1 : 0);
            if (deny) Environment.SetEnvironmentVariable("GAME_DENY_PERMISSIONS", "1");
            // The guide flag goes in as a scene parameter through MSceneManager rather than
            // through Play.
            MSceneManager.LoadScene("AlarmScene", new Dictionary<string, object> {{"guide", 1}});
            Engine.Step(3);
            if (button != null) Do("click " + Ui + button);
            Engine.Step(2);
            observers.Clear();
            // Exactly one story event is expected, carrying this row's state.
            Assert.Equal(new List<(string, object)> {("AlarmGuide", state)}, events);
            Assert.Null(Live.At(Ui.TrimEnd('/')));
            // The main scene follows within five more seconds.
            Engine.RunSeconds(5);
            Assert.Equal("MainScene", Live.Scene);
        }

        [Fact]
        public void ClickSoundsFollowTheAlarmsFilter()
        {
            Play("AlarmScene");
            var form = Live.At(Ui.TrimEnd('/'));
            // A canvas rendered through the controller's camera lets mouse positions be mapped
            // onto the alarm UI.
            var canvas = form.AddComponent<Canvas>();
            canvas.renderMode = RenderMode.ScreenSpaceCamera;
            canvas.worldCamera = form.GetComponent<AlarmController>()._camera;
            var effect = Live.At<AudioSource>("MAudioManager/SoundEffectObject");
            // Optionally moves one element's anchored position to (at, at), then presses and
            // releases the mouse there over two frames. It returns the clip name the sound-effect
            // source is playing, or null when it is silent.
            string Press(string path, float at)
            {
                if (path != null) ((RectTransform) Live.At(Ui + path).transform).anchoredPosition = new Vector2(at, at);
                Input.mousePosition = new Vector3(at, at);
                Input.SetMouseButton(0, true);
                Engine.Step();
                Input.SetMouseButton(0, false);
                Engine.Step();
                return effect.isPlaying ? effect.clip.name : null;
            }
            // At (-500, -500) nothing plays. The back button moved to 500 plays default_click_ui,
            // and whatever lies at (0, 0) plays number_select.
            Assert.Null(Press(null, -500));
            Assert.Equal("default_click_ui", Press("_backImage", 500));
            Assert.Equal("number_select", Press(null, 0));
        }

        [Fact]
        public void AlarmTimeAndRepeatFormatting()
        {
            // GetFormatTime is hour × 100 + minute: 7:05 gives 705, 12:30 gives 1230 and 0:00
            // gives 0.
            Assert.Equal((705, 1230, 0), (AlarmUtils.GetFormatTime(7, 5), AlarmUtils.GetFormatTime(12, 30), AlarmUtils.GetFormatTime(0, 0)));
            // GetFormatRepeat joins the day digits into one number ("1,3,5" gives 135); an empty
            // string and non-numeric days both give 0.
            Assert.Equal((135L, 7L, 0L, 0L), (AlarmUtils.GetFormatRepeat("1,3,5"), AlarmUtils.GetFormatRepeat("7"), AlarmUtils.GetFormatRepeat(""), AlarmUtils.GetFormatRepeat("a,b")));
            // The two weekday names map to 1 and 7; an English abbreviation is not recognised and
            // gives 0.
            Assert.Equal((1, 7, 0), (AlarmUtils.GetWeekDayValue("周一"), AlarmUtils.GetWeekDayValue("周日"), AlarmUtils.GetWeekDayValue("Mon")));
            // On a fresh game GetSaveAlarm returns hour 8, matching the 08:00 the first test sees
            // on screen.
            Assert.Equal(8, AlarmManager.GetSaveAlarm().trigger_hour);
        }
    }
}
