/*
 * Runs a single-choice tab bar over its direct children. Start gives each child holding a
 * CheckableTabUi a Button that routes clicks to ClickTab. ClickTab checks that tab, unchecks the
 * rest, and reports the index, the name and whether the tab was already checked to one listener.
 * Both SetChecked overloads go through the same path, so selecting from code also fires the
 * listener.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Common.Application.Widget
{
    public class TabLayoutUi : MonoBehaviour
    {
        public delegate void OnTabClick(int index, string tabName, bool rechecked);

        private readonly List<CheckableTabUi> _mTabs = new List<CheckableTabUi>();
        private OnTabClick _mOnTabClick;

        private GameObject _mCheckedTab = null;

        /// <summary>
        /// Children without a CheckableTabUi are skipped, so indices count only tabs: children [tab
        /// A, plain object, tab B] give A index 0 and B index 1.
        /// </summary>
        void Start()
        {
            _mTabs.Clear();
            int childCount = transform.childCount;
            for (int i = 0; i < childCount; i++)
            {
                Transform t = transform.GetChild(i);
                if (t == null)
                {
                    continue;
                }

                CheckableTabUi tab;
                if ((tab = t.GetComponent<CheckableTabUi>()) == null)
                {
                    continue;
                }

                GameObject tabObj = tab.gameObject;
                tabObj.AddComponent<Button>().onClick.AddListener(() => { ClickTab(tabObj); });
                _mTabs.Add(tab);
            }
        }

        private void ClickTab(GameObject clickedTab)
        {
            if (clickedTab == null)
            {
                return;
            }

            int tabCount = _mTabs.Count;
            for (int i = 0; i < tabCount; i++)
            {
                CheckableTabUi tab = _mTabs[i];
                if (tab.gameObject == clickedTab)
                {
                    // Clicking the tab at index 2 twice in a row reports rechecked false, then
                    // true.
                    bool rechecked = _mCheckedTab == clickedTab;
                    _mCheckedTab = clickedTab;
                    tab.SetChecked(true);
                    // The listener runs inside the loop, so tabs after this index still show their
                    // previous state when it is called.
                    _mOnTabClick?.Invoke(index: i, tabName: clickedTab.name, rechecked: rechecked);
                }
                else
                {
                    tab.SetChecked(false);
                }
            }
        }

        public void SetChecked(CheckableTabUi tab)
        {
            if (tab == null)
            {
                return;
            }

            foreach (CheckableTabUi checkableTab in _mTabs)
            {
                if (tab == checkableTab)
                {
                    ClickTab(checkableTab.gameObject);
                    return;
                }
            }
        }

        public void SetChecked(int index)
        {
            if (index < 0 || index >= _mTabs.Count)
            {
                KLog.Debug("TabLayoutUi SetChecked index:{0} 越界", index);
                return;
            }

            ClickTab(_mTabs[index].gameObject);
        }

        /// <summary>
        /// Replaces any earlier listener; passing null stops notifications.
        /// </summary>
        public void SetOnTabClickListener(OnTabClick listener)
        {
            _mOnTabClick = listener;
        }
    }
}
