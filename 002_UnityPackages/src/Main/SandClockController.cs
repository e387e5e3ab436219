/*
 * Shows the remaining frozen time as "mm:ss", following FrozenManager's start, tick and finish
 * callbacks. The object is visible only while the frozen state lasts, and clicking it opens
 * CoolingTimeAdDialog.
 */
using Numerical;
using UnityEngine;
using UnityEngine.UI;
using Common.System.Base.Data;

namespace Main
{
    public class SandClockController : MonoBehaviour
    {
        private const int SECOND_PER_MINUTE = 60;
        public Text _timeText;

        // Start is called before the first frame update
        void Start()
        {
            FrozenManager.GetInstance().RegisterFrozenStart(OnFrozenStart);
            FrozenManager.GetInstance().RegisterLeftTimeChanged(OnLeftTimeChanged);
            FrozenManager.GetInstance().RegisterFrozenFinish(OnFrozenFinish);
            // The object subscribes before hiding itself, so OnFrozenStart can show it again
            // later.
            if(!PrefsUtils.IsFrozen())
            {
                this.transform.gameObject.SetActive(false);
            }

            InitEvent();
        }

        private void InitEvent()
        {
            var button = gameObject.GetComponent<Button>();
            button.onClick.AddListener(() =>
            {
                // The dialog is attached to this object's grandparent transform.
                Business.CoolingTimeAdDialog.Show(transform.parent.parent, Business.CoolingTimeAdDialog.Source.SourceFromTime);
            });
        }

        void OnFrozenStart()
        {
            this.transform.gameObject.SetActive(true);
        }

        void OnLeftTimeChanged(int leftTime)
        {
            // leftTime is treated as a count of seconds.
            _timeText.text = getFormatTime(leftTime);
        }

        void OnFrozenFinish()
        {
            this.transform.gameObject.SetActive(false);
        }

        private string getFormatTime(int leftTime)
        {
            // For example, 125 gives 2 minutes and 5 seconds, shown as "02:05". Minutes above 99
            // print with three digits.
            int minutes = leftTime / SECOND_PER_MINUTE;
            int seconds = leftTime % SECOND_PER_MINUTE;
            return string.Format("{0:D2}", minutes) + ":" + string.Format("{0:D2}", seconds);
        }

        private void OnDestroy()
        {
            FrozenManager.GetInstance().UnRegisterFrozenStart(OnFrozenStart);
            FrozenManager.GetInstance().UnRegisterLeftTimeChanged(OnLeftTimeChanged);
            FrozenManager.GetInstance().UnRegisterFrozenFinish(OnFrozenFinish);
        }
    }
}
