/*
 * Counts the days since the main scene was first opened, counting both the first and the current
 * day.
 */
using Common.System.Base.Data;
using Common.System.Utils;

namespace Scenes.Utils {
    /// <summary>
    /// 和布拉一起生活了几天工具
    /// </summary>
    public static class MeetDaysUtils {
        /// <summary>
        /// 获取和布拉一起生活了几天, 计算规则是从第一次选择小狗的时间和当前时间的【天数+1】
        /// </summary>
        /// <returns></returns>
        public static int GetMeetDays() {
            var beginTime =
                TimeUtils.getCurrentDayZeroHourTime(PrefsUtils.GetFirstOpenMainSceneTime());
            var currTime = TimeUtils.getCurrentDayZeroHourTime(TimeUtils.getCurrentTime());
            // Both times are cut to day start, so opened yesterday at 23:00 and now 01:00 gives
            // Days 1 and a result of 2, and the same day gives 1.
            var dayNum = currTime.Subtract(beginTime).Days;
            return dayNum + 1;
        }
    }
}
