/*
 * Drives the toolbox scene and its settings, about, web view and personal-information screens
 * through text commands, then checks what results through the Live helpers: the active scene, the
 * playing music clip, sprites and texts of named objects, saved PlayerPrefs values and the rows in
 * the report log. Live resolves slash-separated paths from the scene roots and returns only
 * objects active in the hierarchy, so a null result stands for both a closed and a hidden screen.
 * Most tests start through Play or OpenSettings and build paths from the Root, Set and Info
 * prefixes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Common.Application.Widget;
using PersonalInformation;
using Scenes.Base;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // Looks up live objects by path without creating them (GameObject.Find would) and reads the report rows.
    internal static class Live
    {
        /// <summary>
        /// The first segment is matched against each root of that name, then the rest are walked
        /// child by child, taking the first child of that name whose GameObject is still alive; the
        /// null-conditional stops the walk once a segment is missing. For
        /// "UiManager/Settings(Clone)/_back" the root UiManager is searched for Settings(Clone),
        /// then for _back. A trailing slash leaves an empty last segment that matches no child, so
        /// the result is null, which is why callers trim it off.
        /// </summary>
        public static GameObject At(string path)
        {
            var parts = path.Split('/');
            foreach (var r in Engine.Roots().Where(r => r.name == parts[0]))
            {
                var t = r.transform;
                foreach (var p in parts.Skip(1)) t = t?.Cast<Transform>().FirstOrDefault(x => x.name == p && x.gameObject);
                // When one root of that name lacks the path or ends in an inactive object, the
                // next root with the same name is tried before giving up.
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }

        /// <summary>
        /// Null when the object is missing or inactive; otherwise whatever GetComponent returns.
        /// </summary>
        public static T At<T>(string path) where T : Component => At(path)?.GetComponent<T>();

        /// <summary>
        /// Throws rather than returning null when the object or its Text is absent, so a missing
        /// label fails the test at this call.
        /// </summary>
        public static string Text(string path) => At<Text>(path).text;

        /// <summary>
        /// Gives null when the Image has no sprite, but throws when the object itself is not found.
        /// </summary>
        public static string Sprite(string path) => At<Image>(path).sprite?.name;

        /// <summary>
        /// Null both when the music object is missing and when it exists but is not playing, so
        /// tests can assert silence with Assert.Null.
        /// </summary>
        public static string Bgm => At<AudioSource>("MAudioManager/BgmObject") is { isPlaying: true } s ? s.clip.name : null;

        /// <summary>
        /// Returns the whole report log as one string, or an empty string when no row was written;
        /// each row is tab-separated fields ending in a newline, and tests match rows exactly or by
        /// substring.
        /// </summary>
        public static string Reports(string dataDir)
        {
            var file = Path.Combine(dataDir, "infoc.log");
            return File.Exists(file) ? File.ReadAllText(file) : "";
        }

        public static string Scene => SceneManager.GetActiveScene().name;
    }

    public class ToolboxTests : FreshGame
    {
        /// <summary>
        /// Each prefix ends in a slash so a child name can be appended directly.
        /// </summary>
        private const string Root = "UiManager/ToolboxRoot(Clone)/", Set = "UiManager/Settings(Clone)/", Info = "UiManager/PersonalInfo(Clone)/";


        /// <summary>
        /// Shared setup: enters the toolbox scene and opens the settings screen from its button.
        /// </summary>
        private void OpenSettings()
        {
            Play("ToolBoxScene");
            Do("click " + Root + "_settingsButton");
        }

        [Fact]
        public void AlarmTileShowsThePermissionStateAndOpensTheAlarm()
        {
            Play("ToolBoxScene");
            // Before the alarm is visited the tile shows the permission logo and text; after
            // coming back, the alarm logo replaces it and the permission text is gone.
            Assert.Equal("default_bgm", Live.Bgm);
            Assert.Equal("repair_permission", Live.Sprite("ToolBoxScene/Alarm/_logo"));
            Assert.NotNull(Live.At("ToolBoxScene/Alarm/_permissionText"));
            Do("click ToolBoxScene/Alarm/_item");
            // Advances the engine two steps so the scene change has taken effect before the active
            // scene is read.
            Engine.Step(2);
            Assert.Equal("AlarmScene", Live.Scene);
            Do("click UiManager/UiAlarmMain(Clone)/_backImage");
            Engine.Step(2);
            Assert.Equal("alarm_logo", Live.Sprite("ToolBoxScene/Alarm/_logo"));
            Assert.Null(Live.At("ToolBoxScene/Alarm/_permissionText"));
            Assert.Null(Live.At("UiManager/UiAlarmMain(Clone)"));
            // The log must hold exactly these five rows in this order; the toolbox row with
            // action=1 appears both on first entry and again after returning from the alarm.
            Assert.Equal("mate_cn_toolbox\taction=1\tTrue\nmate_cn_toolbox\taction=4\tTrue\nmate_cn_clock\taction=1&clock_time=9999&clock_repeat=9999\tTrue\n" +
                         "mate_cn_clock\taction=2&clock_time=9999&clock_repeat=9999\tTrue\nmate_cn_toolbox\taction=1\tTrue\n", Live.Reports(DataDir));
        }

        [Fact]
        public void BackGoesToTheMainSceneLeavingTheToolboxGuideToTheGuide()
        {
            Play("ToolBoxScene");
            Do("click " + Root + "_backButton");
            // Runs five seconds of engine time so the scene switch has finished before the active
            // scene is read.
            Engine.RunSeconds(5);
            Assert.Equal("MainScene", Live.Scene);
            // GetInt falls back to 1, so this passes whether the key was left unset or stored as
            // 1; only a stored 0 fails it.
            Assert.Equal(1, PlayerPrefs.GetInt("need_show_toolbox_guide", 1));
            Assert.Contains("mate_cn_toolbox\taction=2\tTrue\n", Live.Reports(DataDir));
        }

        [Fact]
        public void ClothesTileOpensTheWardrobe()
        {
            Play("ToolBoxScene");
            Do("click ToolBoxScene/Clothes/_item");
            Engine.RunSeconds(5);
            Assert.Equal("ClothesScene", Live.Scene);
            Assert.Contains("mate_cn_toolbox\taction=3\tTrue\n", Live.Reports(DataDir));
        }

        /// <summary>
        /// Lists the active group names in this fixed order, joined by spaces; the Where relies on
        /// Unity's implicit bool conversion of GameObject, which is false for null. With only the
        /// guide-item group active the result is "_guideItemGroup".
        /// </summary>
        private static string Groups() => string.Join(" ", new[] {"_normalGroup", "_firstGuideGroup", "_toolboxGroup", "_guideItemGroup"}.Where(g => Live.At(Root + g)));

        [Fact]
        public void FirstVisitGuideLeadsToTheClothesGuide()
        {
            // Loads the scene directly with a guide parameter of 1 instead of through Play, then
            // steps 30 times before the shown groups are checked.
            MSceneManager.LoadScene("ToolBoxScene", new Dictionary<string, object> {{"guide", 1}});
            Engine.Step(30);
            Assert.Equal("_normalGroup _firstGuideGroup", Groups());
            Do("click " + Root + "_firstGuideGroup/_firstGuideItem");
            Assert.Equal("_guideItemGroup", Groups());
            Do("click " + Root + "_guideItemGroup/_clothesGuide");
            Engine.RunSeconds(5);
            Assert.Equal("ClothesScene", Live.Scene);
            Assert.Contains("mate_cn_toolbox\taction=3\tTrue\n", Live.Reports(DataDir));
        }

        [Fact]
        public void SettingsSwitchesAreSavedAndDriveTheMusic()
        {
            OpenSettings();
            Assert.Equal("second_bgm", Live.Bgm);
            Assert.Equal("toggle_on", Live.Sprite(Set + "_bgm"));
            // Each switch is flipped and then its change handler is sent explicitly, so each
            // assertion sees the state after the handler has run.
            Do("toggle " + Set + "_bgm");
            Do("send UiManager/Settings(Clone) OnBgmSwitchChanged");
            Assert.Null(Live.Bgm);
            Assert.Equal("toggle_off", Live.Sprite(Set + "_bgm"));
            // GetInt defaults to 1 here, so 0 proves the off state was written rather than left
            // unset.
            Assert.Equal(0, PlayerPrefs.GetInt("bgm_open", 1));
            Do("toggle " + Set + "_aiiVoice");
            Do("send UiManager/Settings(Clone) OnVoiceSwitchChanged");
            Assert.Equal(0, PlayerPrefs.GetInt("aii_voice_open", 1));
            Do("toggle " + Set + "_bgm");
            Do("send UiManager/Settings(Clone) OnBgmSwitchChanged");
            Assert.Equal("second_bgm", Live.Bgm);
            Do("click " + Set + "_personalInfo");
            // Info is trimmed because a trailing slash would make Live.At look for an empty-named
            // child and return null.
            Assert.NotNull(Live.At<EditInformationScript>(Info.TrimEnd('/')));
            Do("click " + Info + "_cancelBtn");
            Do("click " + Set + "_about");
            Assert.NotNull(Live.At("UiManager/UiAbout(Clone)"));
            Do("click UiManager/UiAbout(Clone)/_back");
            // This third flip leaves music off again alongside the voice switch, so the later
            // scenes are checked with both switches saved as off.
            Do("toggle " + Set + "_bgm");
            Do("send UiManager/Settings(Clone) OnBgmSwitchChanged");
            Do("click " + Set + "_back");
            Assert.Null(Live.At("UiManager/Settings(Clone)"));
            Assert.Contains("mate_cn_toolbox\taction=5\tTrue\n", Live.Reports(DataDir));
            // No music in another scene and a zero volume on the model audio in the main scene
            // show that the saved switches outlive the settings screen.
            Play("MemoryScene");
            Assert.Null(Live.Bgm);
            Play("MainScene");
            Assert.Equal(0, Live.At<AudioSource>("Models/MothAudioTarget").volume);
        }

        [Fact]
        public void ClosingSettingsBringsBackTheToolboxMusic()
        {
            OpenSettings();
            Do("click " + Set + "_back");
            // The settings screen plays second_bgm; leaving it must switch back to the toolbox
            // clip.
            Assert.Equal("default_bgm", Live.Bgm);
        }

        [Fact]
        public void AboutCopiesTheGroupNumberWithASlidingToast()
        {
            OpenSettings();
            Do("click " + Set + "_about");
            Do("click UiManager/UiAbout(Clone)/_contactUs");
            Assert.Equal("100000000", GUIUtility.systemCopyBuffer);
            var toast = Live.At("UiManager/UiAbout(Clone)/_foregroundCanvas/Toast(Clone)");
            Assert.Equal("Aii群号：100000000已成功复制到剪切板", toast.GetComponent<ToastScript>()._contentText.text);
            Assert.Equal("toast_success", toast.GetComponent<ToastScript>()._statusImage.sprite.name);
            // The toast starts left of its anchor with a negative x, reaches 0 within three
            // decimal places after one second, and is gone two seconds later.
            var x = ((RectTransform) toast.transform).anchoredPosition.x;
            Assert.True(x < 0);
            Engine.RunSeconds(1);
            Assert.Equal(0, ((RectTransform) toast.transform).anchoredPosition.x, 3);
            Engine.RunSeconds(2);
            // Unity's overloaded bool makes a destroyed object compare false even though the C#
            // reference is still held.
            Assert.False(toast);
        }

        [Fact]
        public void WebViewsLoadShowAndClose()
        {
            OpenSettings();
            Do("click " + Set + "_frequentQuestion");
            var full = Live.At<UniWebView>("UiManager/UiFullScreenWebview(Clone)/_webView");
            // Url and Shown are compared as one tuple so a failure reports both values.
            Assert.Equal(("https://help.example/h5/question.html", true), (full.Url, full.Shown));
            // Sending the close message must remove the whole full-screen web view object, not
            // just hide the view.
            Do("send UiManager/UiFullScreenWebview(Clone)/_webView SimulateMessage uniwebview://close");
            Assert.Null(Live.At("UiManager/UiFullScreenWebview(Clone)"));
            Do("click " + Set + "_about");
            Do("click UiManager/UiAbout(Clone)/_protocolText");
            var normal = Live.At<UniWebView>("UiManager/UiNormalWebview(Clone)/_webView");
            Assert.Equal(("https://policies.example/privacy", true), (normal.Url, normal.Shown));
            Do("click UiManager/UiNormalWebview(Clone)/_back");
            Assert.Null(Live.At("UiManager/UiNormalWebview(Clone)"));
        }

        [Fact]
        public void PersonalInfoFromSettingsSavesAndCancelKeepsWhatWasSaved()
        {
            OpenSettings();
            Do("click " + Set + "_personalInfo");
            Do("type " + Info + "_nameInput 小明");
            Do("click " + Info + "_birthContainer");
            // The expected 12/31 matches a form starting at month 1, day 1: month down wraps 1 to
            // 12, then day down wraps 1 to 31, the length of December.
            Do("click " + Info + "_monthDecBtn");
            Do("click " + Info + "_dayDecBtn");
            Do("toggle " + Info + "_occupation/1");
            // The saved occupation is expected to be 3, the last toggle switched on.
            Do("toggle " + Info + "_occupation/3");
            Do("click " + Info + "_saveBtn");
            Assert.Null(Live.At(Info.TrimEnd('/')));
            Assert.Equal(("小明", 12, 31, 3), (PlayerPrefs.GetString("user_name", null), PlayerPrefs.GetInt("birth_month", 0),
                PlayerPrefs.GetInt("birth_day", 0), PlayerPrefs.GetInt("user_occupation", 0)));
            Do("click " + Set + "_personalInfo");
            Assert.Equal(("小明", "12", "31"), (Live.At<InputField>(Info + "_nameInput").text, Live.Text(Info + "_monthText"), Live.Text(Info + "_dayText")));
            Assert.True(Live.At<Toggle>(Info + "_occupation/3").isOn);
            // A change followed by cancel must leave the stored month at 12.
            Do("click " + Info + "_monthIncBtn");
            Do("click " + Info + "_cancelBtn");
            Assert.Equal(12, PlayerPrefs.GetInt("birth_month", 0));
        }

        [Fact]
        public void PersonalInfoFromTheMainSceneFallsBackToDefaults()
        {
            var finished = new List<int>();
            // Builds the form straight from its prefab rather than through settings, marks it as
            // opened from the main scene, records each finish code in finished and sets the
            // placeholder name that later serves as the fallback.
            EditInformationScript Open()
            {
                var form = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefabs/PersonalInfo/PersonalInfo")).GetComponent<EditInformationScript>();
                form.isFromMainScene = true;
                form.onFinished = finished.Add;
                form._nameInput.placeholder.GetComponent<Text>().text = "主人";
                // Steps the engine once before the form is returned, so it is set up before
                // commands reach it.
                Engine.Step();
                return form;
            }
            PlayerPrefs.SetString("user_name", "小明");
            PlayerPrefs.SetInt("birth_month", 5);
            var form = Open();
            // From the main scene, cancel overwrites the pre-seeded name and month: the
            // placeholder name and 1 for month, day and occupation are stored.
            Do("click " + form.name + "/_cancelBtn");
            Assert.Equal(("主人", 1, 1, 1), (PlayerPrefs.GetString("user_name", null), PlayerPrefs.GetInt("birth_month", 0),
                PlayerPrefs.GetInt("birth_day", 0), PlayerPrefs.GetInt("user_occupation", 0)));
            form = Open();
            // Typing no text leaves the name empty, and saving then stores the placeholder name.
            Do("type " + form.name + "/_nameInput");
            Do("click " + form.name + "/_saveBtn");
            Assert.Equal("主人", PlayerPrefs.GetString("user_name", null));
            // Cancel reported 1 and save reported 2 through onFinished, in that order.
            Assert.Equal(new[] {1, 2}, finished);
        }

        /// <summary>
        /// Each row gives the stored date, the button pressed and the expected shown month and day.
        /// February is capped at 29, so 1/31 with month up shows 2/29; day up past the month's last
        /// day wraps to 1, day down from 1 wraps to the last day, and months wrap between 12 and 1.
        /// </summary>
        [Theory]
        [InlineData(1, 1, "_dayDecBtn", "1", "31")]
        [InlineData(2, 29, "_dayIncBtn", "2", "1")]
        [InlineData(4, 30, "_dayIncBtn", "4", "1")]
        [InlineData(1, 31, "_monthIncBtn", "2", "29")]
        [InlineData(5, 31, "_monthDecBtn", "4", "30")]
        [InlineData(12, 31, "_monthIncBtn", "1", "31")]
        [InlineData(1, 1, "_monthDecBtn", "12", "1")]
        public void BirthDayWrapsByMonthLength(int month, int day, string button, string shownMonth, string shownDay)
        {
            // The date is written before the screen opens so the form loads it.
            PlayerPrefs.SetInt("birth_month", month);
            PlayerPrefs.SetInt("birth_day", day);
            OpenSettings();
            Do("click " + Set + "_personalInfo");
            Do("click " + Info + button);
            Assert.Equal((shownMonth, shownDay), (Live.Text(Info + "_monthText"), Live.Text(Info + "_dayText")));
        }
    }
}
