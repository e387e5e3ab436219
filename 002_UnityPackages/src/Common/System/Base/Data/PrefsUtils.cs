/*
 * Wraps PlayerPrefs with one getter and setter pair per fixed key. Each getter supplies the value
 * a key has before it is ever written. Booleans are stored as the ints 1 and 0, and longs as
 * decimal strings, because PlayerPrefs only holds int, float and string.
 */
using Common.System.Utils;
using UnityEngine;

namespace Common.System.Base.Data
{
    // 本地存储（PlayerPrefs），默认值即新玩家的状态
    public static class PrefsUtils
    {
        /// <summary>
        /// A new player has not finished the preface plot.
        /// </summary>
        public static bool IsPrefacePlotFinish() => GetBool("preface_plot_finish", false);
        public static void SetPrefacePlotFinish(bool value) => SetBool("preface_plot_finish", value);

        /// <summary>
        /// Defaults to true until a caller stores false.
        /// </summary>
        public static bool IsFirstOpenMainScene() => GetBool("first_open_main_scene", true);
        public static void SetFirstOpenMainScene(bool value) => SetBool("first_open_main_scene", value);

        /// <summary>
        /// The default is the current time at the moment of reading. Until
        /// SetFirstOpenMainSceneTime is called, each read returns a fresh time rather than a fixed
        /// one.
        /// </summary>
        public static long GetFirstOpenMainSceneTime() => GetLong("first_open_main_scene_time", TimeUtils.getCurrentTime());
        public static void SetFirstOpenMainSceneTime(long value) => SetLong("first_open_main_scene_time", value);

        /// <summary>
        /// Background music and voice both default to on.
        /// </summary>
        public static bool IsBGMOpen() => GetBool("bgm_open", true);
        public static void SetBGMOpen(bool value) => SetBool("bgm_open", value);

        public static bool IsAiiVoiceOpen() => GetBool("aii_voice_open", true);
        public static void SetAiiVoice(bool value) => SetBool("aii_voice_open", value);

        /// <summary>
        /// Alarm setup is treated as first-time, and the alarm as off, until written.
        /// </summary>
        public static bool IsFirstSetAlarm() => GetBool("first_set_alarm", true);
        public static void SetFirstSetAlarm(bool value) => SetBool("first_set_alarm", value);

        public static bool IsAlarmOpen() => GetBool("alarm_open", false);
        public static void SetAlarmOpen(bool value) => SetBool("alarm_open", value);

        /// <summary>
        /// Both guides are shown until their flags are set to false.
        /// </summary>
        public static bool IsNeedShowToolboxGuide() => GetBool("need_show_toolbox_guide", true);
        public static void SetNeedShowToolboxGuide(bool value) => SetBool("need_show_toolbox_guide", value);

        public static bool IsNeedShowClothesGuide() => GetBool("need_show_clothes_guide", true);
        public static void SetNeedShowClothesGuide(bool value) => SetBool("need_show_clothes_guide", value);

        /// <summary>
        /// These two keys have setters only; nothing in this class reads them back.
        /// </summary>
        public static void SetClickedFirstToolboxSceneGuide(bool value) => SetBool("clicked_first_toolbox_scene_guide", value);
        public static void SetClickedFirstClothesGuide(bool value) => SetBool("clicked_first_clothes_guide", value);

        public static bool IsGuideFinished() => GetBool("guide_finished", false);
        public static void SetGuideFinished(bool value) => SetBool("guide_finished", value);

        /// <summary>
        /// Int values are stored directly and start at 0 for a new player.
        /// </summary>
        public static int GetExperienceValue() => PlayerPrefs.GetInt("experience_value", 0);
        public static void SetExperienceValue(int value) => PlayerPrefs.SetInt("experience_value", value);

        public static int GetMemoryValue() => PlayerPrefs.GetInt("memory_value", 0);
        public static void SetMemoryValue(int value) => PlayerPrefs.SetInt("memory_value", value);

        public static int GetMemoryFullTimes() => PlayerPrefs.GetInt("memory_full_times", 0);
        public static void SetMemoryFullTimes(int value) => PlayerPrefs.SetInt("memory_full_times", value);

        public static int GetLevel() => PlayerPrefs.GetInt("level", 0);
        public static void SetLevel(int value) => PlayerPrefs.SetInt("level", value);

        /// <summary>
        /// The upgrading, frozen and dialog flags all default to false.
        /// </summary>
        public static bool IsUpgrading() => GetBool("upgrading", false);
        public static void SetIsUpgrading(bool value) => SetBool("upgrading", value);

        public static bool IsFrozen() => GetBool("frozen", false);
        public static void SetFrozen(bool value) => SetBool("frozen", value);

        /// <summary>
        /// Setter only; no getter for this key is defined here.
        /// </summary>
        public static void SetFrozenLeftTime(int value) => PlayerPrefs.SetInt("frozen_left_time", value);

        // 服务器下发前默认为每日次数
        public static int GetCurrentDayLastWatchTimes() => PlayerPrefs.GetInt("current_day_last_watch_times", 3);
        public static void SetCurrentDayLastWatchTimes(int value) => PlayerPrefs.SetInt("current_day_last_watch_times", value);

        public static bool IsShowingUpgradeDialog() => GetBool("showing_upgrade_dialog", false);
        public static void SetShowingUpgradeDialog(bool value) => SetBool("showing_upgrade_dialog", value);

        /// <summary>
        /// Coins go through the string-backed long helpers because PlayerPrefs ints are 32-bit.
        /// </summary>
        public static long GetCurrentCoins() => GetLong("current_coins", 0);
        public static void SetCurrentCoins(long value) => SetLong("current_coins", value);

        /// <summary>
        /// The name is empty until set.
        /// </summary>
        public static string GetUserName() => PlayerPrefs.GetString("user_name", "");
        public static void SetUserName(string value) => PlayerPrefs.SetString("user_name", value);

        /// <summary>
        /// Month, day and occupation all default to 1, not 0.
        /// </summary>
        public static int GetBirthMonth() => PlayerPrefs.GetInt("birth_month", 1);
        public static void SetBirthMonth(int value) => PlayerPrefs.SetInt("birth_month", value);

        public static int GetBirthDay() => PlayerPrefs.GetInt("birth_day", 1);
        public static void SetBirthDay(int value) => PlayerPrefs.SetInt("birth_day", value);

        public static int GetUserOccupation() => PlayerPrefs.GetInt("user_occupation", 1);
        public static void SetUserOccupation(int value) => PlayerPrefs.SetInt("user_occupation", value);

        /// <summary>
        /// One key per model: model "A" uses "human_skin_A". Returns -1 when no skin has been
        /// stored for that model.
        /// </summary>
        public static int GetCurrentHumanSkin(string model) => PlayerPrefs.GetInt("human_skin_" + model, -1);
        public static void SetCurrentHumanSkin(int skinId, string model) => PlayerPrefs.SetInt("human_skin_" + model, skinId);

        /// <summary>
        /// Unlike the other getters, the caller supplies the default for this key.
        /// </summary>
        public static string GetOwnedClothesGoodsIds(string defaultValue) => PlayerPrefs.GetString("owned_clothes_goods_ids", defaultValue);
        public static void SetOwnedClothesGoodsIds(string value) => PlayerPrefs.SetString("owned_clothes_goods_ids", value);

        /// <summary>
        /// Clothes preference and the browsed memory list default to empty strings.
        /// </summary>
        public static string GetPreferenceClothesId() => PlayerPrefs.GetString("preference_clothes_id", "");
        public static void SetPreferenceClothesId(string value) => PlayerPrefs.SetString("preference_clothes_id", value);

        public static string GetBrowsedMemoryList() => PlayerPrefs.GetString("browsed_memory_list", "");
        public static void SetBrowsedMemoryList(string value) => PlayerPrefs.SetString("browsed_memory_list", value);

        /// <summary>
        /// Any stored int other than 1 reads as false; for example, 2 gives false.
        /// </summary>
        private static bool GetBool(string key, bool defaultValue) => PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
        private static void SetBool(string key, bool value) => PlayerPrefs.SetInt(key, value ? 1 : 0);

        /// <summary>
        /// long.Parse throws a FormatException if the stored string is not a whole number.
        /// </summary>
        private static long GetLong(string key, long defaultValue) => long.Parse(PlayerPrefs.GetString(key, defaultValue.ToString()));
        private static void SetLong(string key, long value) => PlayerPrefs.SetString(key, value.ToString());
    }
}
