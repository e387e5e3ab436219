/*
 * Shows the alarm image on Start only when the saved preference says the alarm is on.
 */
using Common.System.Base.Data;
using UnityEngine;
using UnityEngine.UI;

namespace Main
{
    public class AlarmLogo : MonoBehaviour
    {
        public Image _alarmLogo;

        private void Start()
        {
            _alarmLogo.gameObject.SetActive(PrefsUtils.IsAlarmOpen());
        }
    }
}
