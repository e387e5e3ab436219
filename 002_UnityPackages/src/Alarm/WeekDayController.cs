/*
 * Keeps the repeat days as a comma-separated list of day numbers, marks seven day buttons from it,
 * and rebuilds the list from their selection. SetRepeatString must run before StartInit, since
 * InitSelect splits _repeat and would fail on null. StartInit checks that there are exactly seven
 * buttons, marks the selected items, then names each item in list order, so button i becomes day
 * i+1.
 */
using System.Text;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Alarm
{
    /// <summary> 周期天的管理器 </summary>
    public class WeekDayController : MonoBehaviour
    {
        /// <summary> 星期天数按钮 </summary>
        public List<Image> _weekDayList;

        /// <summary> 星期的名称 </summary>
        private readonly string[] WEEKDAY_NAME = { "周一", "周二", "周三", "周四", "周五", "周六", "周日" };

        /// <summary> 周期天数据 </summary>
        private string _repeat;

        /// <summary> 开始进行视图的初始化 </summary>
        public void StartInit()
        {
            if (_weekDayList.Count != WEEKDAY_NAME.Length) throw new System.ApplicationException("周期按钮必须为7个");
            InitSelect();
            InitItems();
        }

        /// <summary> 先为选中的周期进行初始化赋值 </summary>
        private void InitSelect()
        {
            // Selection is set before InitItems so each item draws its selected background on its
            // first view update.
            var repeatArr = _repeat.Split(',');
            foreach (var value in repeatArr)
            {
                if (!int.TryParse(value, out var index)) continue;
                // Day numbers are 1-based, so "1,7" selects the first and last buttons; parts that
                // are not numeric or are out of range are skipped.
                index -= 1;
                if (index < 0 || index >= _weekDayList.Count) continue;
                var item = _weekDayList[index].GetComponent<WeekDayItem>();
                if (item == null) continue;
                // Items are only marked here and never cleared, so a later call adds to the
                // earlier selection.
                item._isSelect = true;
            }
        }

        /// <summary> 初始每个item项目 </summary>
        private void InitItems()
        {
            for (var i = 0; i < _weekDayList.Count; i++)
            {
                var item = _weekDayList[i].GetComponent<WeekDayItem>();
                if (item == null) continue;
                // The name also sets _weekDayValue through AlarmUtils, and GetRepeatString reads
                // that number back.
                item.SetWeekDay(WEEKDAY_NAME[i]);
                item.StartInit();
            }
        }

        /// <summary> 设置周期天数据 </summary>
        public void SetRepeatString(string repeat)
        {
            _repeat = repeat;
        }

        /// <summary> 获取设置好的周期天数据 </summary>
        public string GetRepeatString()
        {
            // Values follow button order, so selecting the first and third buttons gives "1,3",
            // and selecting none gives an empty string.
            var valueList = new List<int>();
            foreach (var weekday in _weekDayList)
            {
                var item = weekday.GetComponent<WeekDayItem>();
                if (item == null) continue;
                if (!item._isSelect) continue;
                valueList.Add(item._weekDayValue);
            }

            var sb = new StringBuilder();
            foreach (var value in valueList)
            {
                sb.Append(value).Append(",");
            }
            if (sb.Length == 0) return "";
            // Drops the trailing comma.
            sb.Remove(sb.Length - 1, 1);
            return sb.ToString();
        }
    }
}
