/*
 * Alarm screen report. DoReport builds a fresh instance, sets the action, clock time and repeat,
 * and sends it to table mate_cn_clock; the setters are private, so DoReport is the only entry.
 */
using Plugins.Platform.Wrapper;


/// <summary>
///  闹钟模块 mate_cn_clock
/// </summary>
namespace Business.Report
{
    public class mate_cn_clock : Infoc
    {
        public const byte ACTION_SHOW = 1;
        public const byte ACTION_BACK = 2;
        public const byte ACTION_CLICK_SAVE = 3;

        protected override void reset()
        {
            setForce(true);
        }

        /// <summary>
        /// 动作 {ACTION_SHOW,ACTION_BACK,ACTION_CLICK_SAVE}
        /// </summary>
        private mate_cn_clock action(byte action)
        {
            set("action", action);
            return this;
        }

        /// <summary>
        /// 闹钟设置的时间列小时数拼接成字符串格式：hhmm
        /// </summary>
        private mate_cn_clock clock_time(int time)
        {
            set("clock_time", time);
            return this;
        }

        private mate_cn_clock clock_repeat(long repeat)
        {
            set("clock_repeat", repeat);
            return this;
        }

        protected override string getTableName()
        {
            return "mate_cn_clock";
        }

        /// <summary>
        /// Time and repeat default to 9999 when not passed. AlarmController passes real values only
        /// for the save action, so its show and back reports carry 9999 in both fields.
        /// </summary>
        public static void DoReport(byte action, int time = 9999, long clockRepeat = 9999)
        {
            new mate_cn_clock().action(action).clock_time(time).clock_repeat(clockRepeat).report();
        }
    }
}
