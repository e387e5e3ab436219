/*
 * Lets the user step an hour and a minute up or down with four buttons and shows each as two-digit
 * text. The shown text is the real state: every step and GetHour/GetMinute parse the Text back. So
 * the _hour and _minute properties only seed the display when StartInit runs, and the buttons
 * never update them. SetStatus dims every part to half alpha when the alarm is off.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Alarm
{
    /// <summary> 单独而又核心的闹钟时间控制器类组件 </summary>
    public class AlarmTimeController : MonoBehaviour
    {
        /// <summary> 增加小时数按钮 </summary>
        public Image _hourIncImage;
        /// <summary> 减少小时数按钮 </summary>
        public Image _hourDecImage;
        /// <summary> 增加分钟数按钮 </summary>
        public Image _minuteIncImage;
        /// <summary> 减少分钟数按钮 </summary>
        public Image _minuteDecImage;
        /// <summary> 小时数显示控件 </summary>
        public Text _hourText;
        /// <summary> 分钟数显示控件 </summary>
        public Text _minuteText;
        /// <summary> 时间分隔文字 </summary>
        public Text _splitText;
        /// <summary> 小时数 </summary>
        public int _hour { get; set; }
        /// <summary> 分钟数 </summary>
        public int _minute { get; set; }

        /// <summary>
        /// Each of the four images must carry a Button component, because the listeners are
        /// attached through it.
        /// </summary>
        private void Start()
        {
            _hourIncImage.GetComponent<Button>().onClick.AddListener(IncHour);
            _hourDecImage.GetComponent<Button>().onClick.AddListener(DecHour);
            _minuteIncImage.GetComponent<Button>().onClick.AddListener(IncMinute);
            _minuteDecImage.GetComponent<Button>().onClick.AddListener(DecMinute);
        }

        /// <summary> 开始比如显示数据 </summary>
        public void StartInit()
        {
            // Callers set _hour and _minute before this; D2 pads to two digits, so 8 shows as
            // "08".
            _hourText.text = $"{_hour:D2}";
            _minuteText.text = $"{_minute:D2}";
        }

        private int GetTextValue(Text text)
        {
            // Text that does not parse reads as 0, so an empty display steps to 01 going up or to
            // 23 going down.
            return int.TryParse(text.text, out var r) ? r : 0;
        }

        private void IncHour()
        {
            var value = GetTextValue(_hourText);
            value++;
            // Going up from 23 wraps to 00.
            if (value >= 24) value = 0;
            _hourText.text = $"{value:D2}";
        }

        private void DecHour()
        {
            var value = GetTextValue(_hourText);
            value--;
            // Going down from 00 wraps to 23.
            if (value < 0) value = 23;
            _hourText.text = $"{value:D2}";
        }

        private void IncMinute()
        {
            var value = GetTextValue(_minuteText);
            value++;
            // Going up from 59 wraps to 00.
            if (value >= 60) value = 0;
            _minuteText.text = $"{value:D2}";
        }

        private void DecMinute()
        {
            var value = GetTextValue(_minuteText);
            value--;
            // Going down from 00 wraps to 59.
            if (value < 0) value = 59;
            _minuteText.text = $"{value:D2}";
        }

        /// <summary> 设置开启关闭状态 </summary>
        public void SetStatus(bool isOn)
        {
            // The white base colour replaces any tint set in the editor, so only alpha tells on
            // from off.
            var alpha = isOn ? 1.0f : 0.5f;
            var color = new Color(1.0f, 1.0f, 1.0f, alpha);
            _hourText.color = color;
            _minuteText.color = color;
            _splitText.color = color;
            _hourIncImage.color = color;
            _hourDecImage.color = color;
            _minuteIncImage.color = color;
            _minuteDecImage.color = color;
        }

        /// <summary> 获取小时数 </summary>
        public int GetHour()
        {
            // Reads the shown text rather than _hour, so button changes are included.
            return GetTextValue(_hourText);
        }

        /// <summary> 获取分钟原始值 </summary>
        public int GetMinute()
        {
            return GetTextValue(_minuteText);
        }
    }
}
