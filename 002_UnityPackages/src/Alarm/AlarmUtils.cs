/*
 * Turns alarm text values into numbers: weekday names become 1 to 7, an hour and minute become one
 * HHMM integer, and a comma list of days becomes one long.
 */
using System;

namespace Alarm
{
    /// <summary> 闹钟小工具类 </summary>
    public static class AlarmUtils
    {
        /// <summary> 获取周几的具体值 </summary>
        public static int GetWeekDayValue(string weekDay)
        {
            switch (weekDay)
            {
                case "周一": return 1;
                case "周二": return 2;
                case "周三": return 3;
                case "周四": return 4;
                case "周五": return 5;
                case "周六": return 6;
                case "周日": return 7;
                // Any other name, null included, gives 0.
                default: return 0;
            }
        }
        /// <summary> 对时间格式化 </summary>
        public static int GetFormatTime(int hour, int minute)
        {
            var htxt = $"{hour:D2}";
            var mtxt = $"{minute:D2}";
            // For example, 7 and 5 give "0705", which parses as 705, and 12 and 30 give 1230.
            return int.TryParse(htxt + mtxt, out var v) ? v : 0;
        }

        /// <summary> 对周期天进行格式化 </summary>
        public static long GetFormatRepeat(string repeatText)
        {
            if (string.IsNullOrEmpty(repeatText)) return 0;
            // For example, "1,3,5" becomes 135; text that is not numeric after the commas are
            // removed gives 0.
            repeatText = repeatText.Replace(",", "");
            return long.TryParse(repeatText, out var value) ? value : 0;
        }
    }
}
