// Stand-in for the Java alarm clock manager: keeps the last alarm's JSON in alarm.json.
using System.IO;
using UnityEngine;

namespace Android
{
    public class AlarmClockManager
    {
        private static readonly AlarmClockManager Instance = new AlarmClockManager();

        private static string FilePath => Path.Combine(Application.persistentDataPath, "alarm.json");

        public static AlarmClockManager getInstance() => Instance;

        public bool createAlarmClock(string alarmJson, string mediaJson)
        {
            File.WriteAllText(FilePath, alarmJson);
            return true;
        }

        public string getAlarmClockSetting() => File.Exists(FilePath) ? File.ReadAllText(FilePath) : null;
    }
}
