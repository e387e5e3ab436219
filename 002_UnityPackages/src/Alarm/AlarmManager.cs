/*
 * Passes alarm settings to the Android side and reads them back, with JSON strings as the exchange
 * format. Both methods get the native singleton through a static getInstance call. Creating
 * serializes the alarm together with a fixed media record. Reading falls back to a built-in
 * default alarm whenever the singleton or the string it returns is null.
 */
using Alarm.bean;
using Newtonsoft.Json;
using UnityEngine;

namespace Alarm
{
    /// <summary> 闹钟对外暴露的接口工具类 </summary>
    public static class AlarmManager
    {
        /// <summary> 创建闹钟 </summary>
        public static bool CreateAlarm(AlarmClockInfo clockInfo)
        {
            if (clockInfo == null) return false;
            // The media record always carries the same values; type 1 is the system ringtone
            // according to AlarmClockMediaInfo.
            var mediaInfo = new AlarmClockMediaInfo { media_id = "1", path = "place holder", type = 1 };
            using var jClass = new AndroidJavaClass("com.renmeza.alarmclock.AlarmClockManager");
            using var jObject = jClass.CallStatic<AndroidJavaObject>("getInstance");
            if (jObject == null) return false;
            return jObject.Call<bool>("createAlarmClock", JsonConvert.SerializeObject(clockInfo), JsonConvert.SerializeObject(mediaInfo));
        }

        /// <summary> 获取之前保存的最后一条闹钟 </summary>
        public static AlarmClockInfo GetSaveAlarm()
        {
            const string defaultJson = "{\"create_date\":1563615201207,\"repeat\":\"1\",\"desc\":\"\",\"trigger_hour\":8,\"trigger_minutes\":0,\"isOn\":true}";
            using var jClass = new AndroidJavaClass("com.renmeza.alarmclock.AlarmClockManager");
            using var jObject = jClass.CallStatic<AndroidJavaObject>("getInstance");
            // The default is 08:00 with repeat "1", which WeekDayController reads as the first day
            // button only.
            if (jObject == null) return JsonConvert.DeserializeObject<AlarmClockInfo>(defaultJson);
            var jString = jObject.Call<string>("getAlarmClockSetting");
            if (jString == null) return JsonConvert.DeserializeObject<AlarmClockInfo>(defaultJson);
            return JsonConvert.DeserializeObject<AlarmClockInfo>(jString);
        }
    }
}
