/*
 * Static clock helpers: Unix milliseconds in UTC, the local midnight for a given timestamp, the
 * local time as "HH:mm", and a three-way bucket of the local hour.
 */
using System;

namespace Common.System.Utils
{
    public static class TimeUtils
    {
        public static readonly DateTime UnixOriginalTime =
            new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// 获取当前时间 从1970开始计时
        /// </summary>
        /// <returns></returns>
        public static long getCurrentTime()
        {
            // The result is whole milliseconds since the UTC epoch; the cast truncates any
            // fraction.
            return (long)(DateTime.UtcNow - UnixOriginalTime).TotalMilliseconds;
        }
        
        /// <summary>
        /// 获取距离1970 年 指定 毫秒 的 0 时时间
        /// </summary>
        /// <returns></returns>
        public static DateTime getCurrentDayZeroHourTime(long time)
        {
            // The timestamp is converted to local time before the date is taken. For example, 0 ms
            // in a UTC+8 zone is 08:00 local on 1970-01-01, which gives midnight of that day.
            var currentTime = UnixOriginalTime.AddMilliseconds(time).ToLocalTime();
            // The returned value has DateTimeKind.Unspecified.
            return new DateTime(currentTime.Year, currentTime.Month, currentTime.Day);
        }

        /// <summary>
        /// 获取 时:分
        /// </summary>
        /// <returns></returns>
        public static string getHHmmString()
        {
            return DateTime.Now.ToString("HH:mm");
        }

        public enum TimeSection
        {
            Morning,
            Noon,
            Night
        }

        // 当前时段：5-11点早上，11-18点中午，其余晚上
        public static TimeSection GeCurrentTimeSection()
        {
            var hour = DateTime.Now.Hour;
            if (hour >= 5 && hour < 11)
            {
                return TimeSection.Morning;
            }
            // Hours 11 to 17 give Noon. Hours 18 to 23 and 0 to 4 give Night, for example hour 18
            // or hour 3.
            return hour >= 11 && hour < 18 ? TimeSection.Noon : TimeSection.Night;
        }
    }
}
