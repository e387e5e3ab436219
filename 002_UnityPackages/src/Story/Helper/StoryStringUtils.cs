/*
 * Fills the ${user_name} and ${together_days} placeholders in story text with the stored user name
 * and the meet-day count.
 */
using Common.System.Base.Data;
using Scenes.Utils;

namespace Story.Helper
{
    /// <summary>
    /// 剧情字符串工具类
    /// </summary>
    public static class StoryStringUtils
    {
        /// <summary>
        /// 占位符
        /// </summary>
        private static class PlaceHolder
        {
            /// <summary>
            /// 用户姓名
            /// </summary>
            public const string UserName = "user_name";

            /// <summary>
            /// 恋爱天数
            /// </summary>
            public const string TogetherDays = "together_days";
        }

        /// <summary>
        /// 替换动态数据
        /// </summary>
        public static string Replace(string s)
        {
            // Null or empty input is returned unchanged, and each placeholder is replaced only if
            // present; e.g. "Day ${together_days}" with 12 days becomes "Day 12".
            if (string.IsNullOrEmpty(s)) return s;
            if (IsContainPlaceHolder(PlaceHolder.UserName, s))
            {
                s = s.Replace("${user_name}", PrefsUtils.GetUserName());
            }
            if (IsContainPlaceHolder(PlaceHolder.TogetherDays, s))
            {
                s = s.Replace("${together_days}", MeetDaysUtils.GetMeetDays().ToString());
            }

            return s;
        }

        private static bool IsContainPlaceHolder(string placeHolder, string s)
        {
            // Wraps the key as ${key} before searching.
            if (string.IsNullOrEmpty(placeHolder) || string.IsNullOrEmpty(s)) return false;
            return s.Contains("${" + placeHolder + "}");
        }

        public static bool IsContainPlaceHolder(string s)
        {
            // Checks only for the "${" opener, so any placeholder, known or not, counts.
            if (string.IsNullOrEmpty(s)) return false;
            return s.Contains("${");
        }
    }
}
