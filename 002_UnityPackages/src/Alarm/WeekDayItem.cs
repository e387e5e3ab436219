/*
 * A weekday button that toggles: it holds a day name and its number, shows the name, and swaps its
 * background sprite between selected and normal on each click. SetWeekDay must come before
 * StartInit so the label and the value exist when the view is built.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Alarm
{
    /// <summary> 星期天单词项目 </summary>
    public class WeekDayItem : MonoBehaviour
    {
        /// <summary> 按钮可选择背景 </summary>
        public Image _buttonBg;
        /// <summary> 按钮文字 </summary>
        public Text _weekDayText;
        /// <summary> 按钮是否被选择 </summary>
        public bool _isSelect { get; set; }
        /// <summary> 星期的值 </summary>
        public string _weekDay;
        /// <summary> 星期的数字值 </summary>
        public int _weekDayValue { get; set; }

        /// <summary> 设置星期天的数值 </summary>
        public void SetWeekDay(string weekDay)
        {
            _weekDay = weekDay;
            _weekDayValue = AlarmUtils.GetWeekDayValue(_weekDay);
        }

        public void StartInit()
        {
            InitView();
        }

        private void InitView()
        {
            _weekDayText.text = _weekDay;
            UpdateButtonBg();
            // Every StartInit call adds one more listener, and each listener flips the state once
            // per click.
            _buttonBg.GetComponent<Button>().onClick.AddListener(
                delegate
                {
                    _isSelect = !_isSelect;
                    UpdateButtonBg();
                });
        }

        private void UpdateButtonBg()
        {
            var prefix = "Drawable/Alarm/";
            var name = _isSelect ? "bg_selected" : "bg_normal";
            // The path resolves to Drawable/Alarm/bg_selected or Drawable/Alarm/bg_normal inside a
            // Resources folder; a missing sprite loads as null.
            _buttonBg.sprite = Resources.Load<Sprite>(prefix + name);
        }
    }
}
