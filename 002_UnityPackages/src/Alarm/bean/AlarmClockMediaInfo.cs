/*
 * A ringtone record serialized to JSON next to the alarm; AlarmManager always fills it with the
 * same fixed values.
 */
namespace Alarm.bean
{
    public class AlarmClockMediaInfo
    {
        /** 闹钟音乐id */
        public string media_id { get; set; }

        /** 闹钟铃声类型 1 system 2 music 3 video 4 local path */
        public int type { get; set; }

        /** 闹钟铃声路径 */
        public string path { get; set; }
    }
}
