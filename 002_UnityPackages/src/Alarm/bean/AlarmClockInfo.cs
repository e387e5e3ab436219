/*
 * An alarm record exchanged as JSON with the native alarm service; its property names are the JSON
 * keys. repeat holds day numbers from 1 to 7 joined by commas, as WeekDayController builds it.
 */
namespace Alarm.bean
{
    public class AlarmClockInfo
    {
        /** 闹钟唯一标识 */
        public long create_date { get; set; }

        /** 闹钟循环 */
        public string repeat { get; set; }

        /** 闹钟名称 */
        public string desc { get; set; }

        /** 小时 */
        public int trigger_hour { get; set; }

        /** 分钟 */
        public int trigger_minutes { get; set; }

        /** 是否开启闹钟 */
        public bool isOn { get; set; }
    }
}
