/*
 * A form for the user's name, birth month and day, and occupation. InitInfo loads the values from
 * PrefsUtils. Arrow buttons change month and day with wrap-around, and the day is kept within the
 * chosen month's length. The save button writes the entered values and the cancel button writes
 * defaults. OnInitUi wires all the buttons, and Start calls it itself only when isFromMainScene is
 * set. In that case closing destroys the object, and OnDestroy reports through onFinished which
 * button was used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.System.Base.Data;
using Common.System.Base.UI.Core;
using UnityEngine;
using UnityEngine.UI;

namespace PersonalInformation {
    public class EditInformationScript : BaseUi {
        private const string BG_PREFIX = "Drawable/EditInformation/";
        private const string ACTIVE_BG_NAME = "bg_active";
        private const string DISACTIVE_BG_NAME = "bg_disactive";
        /// <summary>
        /// Argument key. When it is true, cancel keeps the stored values instead of overwriting
        /// them with defaults.
        /// </summary>
        public const string IS_FROM_SETTINGS = "is_from_settings";
        private bool _isFromSettings;
        /// <summary>
        /// Months with 31 days (BIG_MONTH) and 30 days (SMALL_MONTH). Any other month, which within
        /// 1–12 is only February, gets 29, so February 29 can be picked.
        /// </summary>
        private readonly int[] BIG_MONTH = {1, 3, 5, 7, 8, 10, 12};
        private readonly int[] SMALL_MONTH = {4, 6, 9, 11};
        private const int MONTH_MAX = 12;
        private const int MONTH_MIN = 1;
        private const int DAY_MIN = 1;
        /// <summary>
        /// Recomputed by UpdateDayMax right before each day change or clamp. It is not updated
        /// anywhere else.
        /// </summary>
        private int _dayMax;
        private int _monthNum = 1;
        private int _dayNum = 1;
        public Image _nameBg;
        public Image _birthBg;
        public InputField _nameInput;
        public Image _monthIncBtn;
        public Image _monthDecBtn;
        public Image _dayIncBtn;
        public Image _dayDecBtn;
        public Text _monthText;
        public Text _dayText;
        public GameObject _arrowContainer;
        public GameObject _birthContainer;
        public GameObject _nameContainer;
        public Image _saveBtn;
        public GameObject _cancelBtn;
        
        public List<Toggle> _occupation;
        private bool _isNameActive;
        private bool _isBirthActive;
        private int _occupationIndex;
        /// <summary>
        /// Reported through onFinished in OnDestroy. Only the main-scene branches of the save and
        /// cancel handlers change it, so any other close reports TypeSaveDefault.
        /// </summary>
        private int _finishedType = TypeSaveDefault;
        public const int TypeSaveDefault = 1;
        public const int TypeSaveInfo = 2;
        public delegate void OnFinished(int type);
        public OnFinished onFinished;
        public bool isFromMainScene;

        private void Start() {
            if (Arguments != null && Arguments.ContainsKey(IS_FROM_SETTINGS)) {
                _isFromSettings = (bool) Arguments[IS_FROM_SETTINGS];
            }

            if (isFromMainScene) {
                OnInitUi();
            }
        }

        /// <summary>
        /// ActiveName runs first, so the name section starts highlighted. Listeners are added on
        /// every call, so calling this twice would register each handler twice.
        /// </summary>
        public override void OnInitUi() {
            SetMonthText();
            ActiveName();
            InitInfo();
            _nameContainer.GetComponent<Button>().onClick.AddListener(ActiveName);
            _birthContainer.GetComponent<Button>().onClick.AddListener(ActiveBirth);
            _monthIncBtn.GetComponent<Button>().onClick.AddListener(OnClickIncMonth);
            _monthDecBtn.GetComponent<Button>().onClick.AddListener(OnClickDecMonth);
            _dayIncBtn.GetComponent<Button>().onClick.AddListener(OnClickIncDay);
            _dayDecBtn.GetComponent<Button>().onClick.AddListener(OnClickDecDay);
            // Destroy takes effect only at the end of the frame, so setting _finishedType after it
            // still reaches OnDestroy.
            _cancelBtn.GetComponent<Button>().onClick.AddListener(() => {
                SaveDefaultInfo();
                if (isFromMainScene) {
                    Destroy(gameObject);
                    _finishedType = TypeSaveDefault;
                    return;
                }
                
                UiManager.Instance.CloseUi("PersonalInfo", true);
            });
            // Same order as cancel: the prefs are written first, then the object is destroyed or
            // the PersonalInfo UI is closed.
            _saveBtn.GetComponent<Button>().onClick.AddListener(() => {
                SaveInfo();
                if (isFromMainScene) {
                    Destroy(gameObject);
                    _finishedType = TypeSaveInfo;
                    return;
                }
                UiManager.Instance.CloseUi("PersonalInfo", true);
            });
        }

        /// <summary>
        /// Invokes the callback once and then drops it, so later destruction paths cannot fire it
        /// again.
        /// </summary>
        private void OnDestroy() {
            onFinished?.Invoke(_finishedType);
            onFinished = null;
        }
        /// <summary>
        /// Stored day and month are shown as loaded. They are not clamped to the month length until
        /// an arrow is pressed.
        /// </summary>
        private void InitInfo() {
            _nameInput.text = PrefsUtils.GetUserName();
            _dayNum = PrefsUtils.GetBirthDay();
            _monthNum = PrefsUtils.GetBirthMonth();
            SetMonthText();
            SetDayText();
            _occupationIndex = PrefsUtils.GetUserOccupation();
            SetOccupationList();
        }

        /// <summary>
        /// The stored occupation is 1-based. A stored 2 turns on the second toggle; 0 or a value
        /// past the list leaves all toggles off.
        /// </summary>
        private void SetOccupationList() {
            for (int i = 0; i < _occupation.Count; i++) {
                _occupation[i].isOn = (_occupationIndex - 1) == i;
            }
        }

        private void SaveInfo() {
            // An empty name field falls back to the placeholder text, so a name is always stored.
            PrefsUtils.SetUserName(string.IsNullOrEmpty(_nameInput.text) ? _nameInput.placeholder.GetComponent<Text>().text : _nameInput.text);
            PrefsUtils.SetBirthMonth(_monthNum);
            PrefsUtils.SetBirthDay(_dayNum);
            PrefsUtils.SetUserOccupation(GetOccupationNum());
        }

        /// <summary>
        /// When opened from settings, cancel leaves the existing prefs untouched.
        /// </summary>
        private void SaveDefaultInfo() {
            if (_isFromSettings) {
                return;
            }
            PrefsUtils.SetUserName(_nameInput.placeholder.GetComponent<Text>().text);
            PrefsUtils.SetBirthMonth(PersonalInfoConstant.DEFAULT_BIRTH_MONTH);
            PrefsUtils.SetBirthDay(PersonalInfoConstant.DEFAULT_BIRTH_DAY);
            PrefsUtils.SetUserOccupation(PersonalInfoConstant.DEFAULT_OCCUPATION);
        }

        /// <summary>
        /// Returns the 1-based position of the first toggle that is on, matching SetOccupationList.
        /// If none is on, it returns the default.
        /// </summary>
        private int GetOccupationNum() {
            for (int i = 0; i < _occupation.Count; i++) {
                if (_occupation[i].isOn) {
                    return i + 1;
                }
            }
            return PersonalInfoConstant.DEFAULT_OCCUPATION;
        }
        
        /// <summary>
        /// Wraps 12 to 1. CorrectDayText then clamps the day to the new month's length.
        /// </summary>
        private void OnClickIncMonth() {
            if (_monthNum >= MONTH_MAX) {
                _monthNum = MONTH_MIN;
            }
            else {
                _monthNum++;
            }
            SetMonthText();
            CorrectDayText();
        }

        private void SetMonthText() {
            _monthText.text = _monthNum.ToString();
        }

        private void SetDayText() {
            _dayText.text = _dayNum.ToString();
        }

        private void OnClickDecMonth() {
            if (_monthNum <= MONTH_MIN) {
                _monthNum = MONTH_MAX;
            }
            else {
                _monthNum--;
            }
            SetMonthText();
            CorrectDayText();
        }

        /// <summary>
        /// Example: in April (max 30), day 30 wraps to 1 and any lower day goes up by one.
        /// </summary>
        private void OnClickIncDay() {
            UpdateDayMax();
            if (_dayNum >= _dayMax) {
                _dayNum = DAY_MIN;
            }
            else {
                _dayNum++;
            }
            SetDayText();
        }

        private void UpdateDayMax() {
            if (BIG_MONTH.Contains(_monthNum)) {
                _dayMax = 31;
            }
            else if(SMALL_MONTH.Contains(_monthNum)) {
                _dayMax = 30;
            }
            else {
                _dayMax = 29;
            }
        }

        /// <summary>
        /// Example: day 31 in March, then month down to February gives a max of 29, so the day
        /// becomes 29. A day already within range keeps its value.
        /// </summary>
        private void CorrectDayText() {
            UpdateDayMax();
            if (_dayNum > _dayMax) {
                _dayNum = _dayMax;
            }
            SetDayText();
        }

        /// <summary>
        /// Day 1 wraps to the month's maximum, for example 31 in January.
        /// </summary>
        private void OnClickDecDay() {
            UpdateDayMax();
            if (_dayNum <= DAY_MIN) {
                _dayNum = _dayMax;
            }
            else {
                _dayNum--;
            }
            SetDayText();
        }
        
        /// <summary>
        /// The two flags, each with an early-return guard, make the name and birth highlights
        /// exclusive. Activating one loads the active sprite and turns the other off; only the
        /// birth section shows the arrow buttons.
        /// </summary>
        public void ActiveName() {
            if (_isNameActive) {
                return;
            }
            
            _isNameActive = true;
            DisActiveBirth();

            _nameBg.sprite = Resources.Load<Sprite>(BG_PREFIX + ACTIVE_BG_NAME);
        }

        private void ActiveBirth() {
            if (_isBirthActive) {
                return;
            }
            _isBirthActive = true;
            _arrowContainer.SetActive(true);
            DisActiveName();
            _birthBg.sprite = Resources.Load<Sprite>(BG_PREFIX + ACTIVE_BG_NAME);
        }

        private void DisActiveName() {
            if (!_isNameActive) {
                return;
            }
            _isNameActive = false;
            _nameBg.sprite = Resources.Load<Sprite>(BG_PREFIX + DISACTIVE_BG_NAME);
        }
        private void DisActiveBirth() {
            if (!_isBirthActive) {
                return;
            }
            _isBirthActive = false;
            _arrowContainer.SetActive(false);
            _birthBg.sprite = Resources.Load<Sprite>(BG_PREFIX + DISACTIVE_BG_NAME);
        }
        
    }
}
