using System;

namespace Common.System.Utils
{
    public static class TimeUtils
    {
        public static readonly DateTime UnixOriginalTime =
            TimeZoneInfo.ConvertTime( new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc), TimeZoneInfo.Local);

        /// <summary>
        /// 获取当前时间 从1970开始计时
        /// </summary>
        /// <returns></returns>
        public static long getCurrentTime()
        {
            var totalMilliseconds = (DateTime.Now - UnixOriginalTime).TotalMilliseconds;
            return (long)totalMilliseconds;
        }
        
        /// <summary>
        /// 获取距离1970 年 指定 毫秒 的 0 时时间
        /// </summary>
        /// <returns></returns>
        public static DateTime getCurrentDayZeroHourTime(long time)
        {
            var currentTime = UnixOriginalTime.AddMilliseconds(time);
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
    }
}
