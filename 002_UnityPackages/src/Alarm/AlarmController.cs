/*
 * Runs the alarm-setting screen. On init it loads the last saved alarm into the time and weekday
 * controllers, wires the back, switch and save buttons, and asks for the alert-window permission.
 * The on/off state lives in _isOn, and UpdateWidgetStatus pushes it to the switch sprite, the
 * background sprite and the time controller together. Saving builds an alarm record from both
 * controllers and hands it to AlarmManager. In guide mode every exit returns to the main scene
 * with a story event code; otherwise the screen loads the toolbox scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Alarm.bean;
using Business.Report;
using Common.Application;
using Common.Application.Widget;
using Common.System.Base.Data;
using Common.System.Base.Permission;
using Common.System.Base.UI.Core;
using Common.System.Utils;
using Loom = Common.Application.Loom;
using Main;
using Scenes.Base;
using Story.Scenes;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Alarm
{
    public class AlarmController : BaseUi
    {
        public Image _backImage;
        public Image _switchImage;
        public Image _timeAndSwitchBg;
        public Image _saveImage;
        public GameObject _timeContainer;
        public GameObject _repeatContainer;
        public Canvas _bgCanvas;
        public Camera _camera;

        /// <summary>
        /// Looked up from the containers in OnInitUi and null until then, which SaveAlarm and
        /// SetTimeStatus check for.
        /// </summary>
        private AlarmTimeController _timeController;
        private WeekDayController _weekDayController;

        private bool _isOn;
        /// <summary>
        /// True when the scene was opened with a "guide" parameter of 1; it chooses between the
        /// story-return path and the toolbox path on every exit.
        /// </summary>
        private bool _isGuide;
        /// <summary>
        /// Set only after a successful non-guide save and never cleared; it blocks the back and
        /// save buttons during the three-second wait before the toolbox loads.
        /// </summary>
        private bool _isSaving;

        /// <summary>
        /// Any result other than success leaves the screen: guide mode returns to the main scene
        /// with the Cancel event, otherwise the toolbox loads. A successful result keeps the screen
        /// open. Both exits go through Loom.QueueOnMainThread so the scene change runs on the main
        /// thread.
        /// </summary>
        private void ShowPermissionGuideIfNeeded()
        {
           

            PermissionManager.Get().Request(PermissionManager.PermissionCode.PERMISSION_ALERT_WINDOW,
                (code =>
                {
                    if (code != PermissionManager.ResultSuccessful)
                    {
                        if (_isGuide)
                        {
                            Loom.QueueOnMainThread((() => BackMainScene(StoryEventConstants.EventState.AlarmGuide.Cancel)));
                        }
                        else
                        {
                            Loom.QueueOnMainThread(() => MSceneManager.LoadScene("ToolBoxScene"));
                        }
                    }
                }));
           
        }

        /// <summary>
        /// Called after InitSettings, so the first UpdateWidgetStatus draws the loaded on/off
        /// state.
        /// </summary>
        private void InitWidget()
        {
            UpdateWidgetStatus();

            // Ignored while a save is pending so the delayed toolbox load is not doubled; in guide
            // mode, leaving without saving counts as SettingFailed.
            _backImage.GetComponent<Button>().onClick.AddListener(() =>
            {
                if (_isSaving)
                {
                    return;
                }

                mate_cn_clock.DoReport(mate_cn_clock.ACTION_BACK);
                if (_isGuide)
                {
                    BackMainScene(StoryEventConstants.EventState.AlarmGuide.SettingFailed);
                }
                else
                {
                    MSceneManager.LoadScene("ToolBoxScene");
                }
            });

            // Toggling only changes the screen; nothing is stored until Save is pressed.
            _switchImage.GetComponent<Button>().onClick.AddListener(() =>
            {
                _isOn = !_isOn;
                UpdateWidgetStatus();
            });

            _saveImage.GetComponent<Button>().onClick.AddListener(SaveAlarm);
        }

        private void UpdateWidgetStatus()
        {
            SetSwitchStatus();
            SetTimeAndSwitchBgStatus();
            SetTimeStatus();
        }

        /// <summary>
        /// Falls back to 08:00, an empty repeat string and off when no alarm was saved; these
        /// values are set before OnInitUi calls StartInit on the controllers.
        /// </summary>
        private void InitSettings()
        {
            var lastAlarmInfo = AlarmManager.GetSaveAlarm();
            _timeController._hour = lastAlarmInfo?.trigger_hour ?? 8;
            _timeController._minute = lastAlarmInfo?.trigger_minutes ?? 0;
            _weekDayController.SetRepeatString(lastAlarmInfo?.repeat ?? "");
            _isOn = lastAlarmInfo?.isOn ?? false;
        }

        private void SetSwitchStatus()
        {
            var imageDir = "Drawable/Common/";
            var imageName = _isOn ? "toggle_on" : "toggle_off";
            _switchImage.sprite = Resources.Load<Sprite>(imageDir + imageName);
        }

        private void SetTimeAndSwitchBgStatus()
        {
            var imageDir = "Drawable/Alarm/";
            var imageName = _isOn ? "bg_on" : "bg_off";
            _timeAndSwitchBg.sprite = Resources.Load<Sprite>(imageDir + imageName);
        }

        private void SetTimeStatus()
        {
            if (_timeController != null)
            {
                _timeController.SetStatus(_isOn);
            }
        }

        /// <summary>
        /// Returns early while a save is pending or before OnInitUi has found the controllers.
        /// </summary>
        private void SaveAlarm()
        {
            if (_isSaving || _weekDayController == null || _timeController == null)
            {
                return;
            }

            var alarmInfo = new AlarmClockInfo
            {
                create_date = TimeUtils.getCurrentTime(),
                desc = "",
                repeat = _weekDayController.GetRepeatString(),
                trigger_hour = _timeController.GetHour(),
                trigger_minutes = _timeController.GetMinute(),
                isOn = _isOn
            };
            mate_cn_clock.DoReport(mate_cn_clock.ACTION_CLICK_SAVE,AlarmUtils.GetFormatTime(_timeController.GetHour(),_timeController.GetMinute()),AlarmUtils.GetFormatRepeat(_weekDayController.GetRepeatString()));
            bool result = AlarmManager.CreateAlarm(alarmInfo);
            // Read before it is cleared below, so the first successful save in guide mode still
            // reports FirstSetSuccessful; the flag is cleared only when CreateAlarm succeeded.
            bool firstSetAlarm = PrefsUtils.IsFirstSetAlarm();
            if (firstSetAlarm && result)
            {
                PrefsUtils.SetFirstSetAlarm(false);
            }

            if (_isGuide)
            {
                // Success on the first set gives FirstSetSuccessful, any later success gives
                // SetSuccessful, and failure gives SettingFailed.
                int guideResult = result ? (firstSetAlarm ? StoryEventConstants.EventState.AlarmGuide.FirstSetSuccessful : StoryEventConstants.EventState.AlarmGuide.SetSuccessful) : StoryEventConstants.EventState.AlarmGuide.SettingFailed;
                BackMainScene(guideResult);
            }
            else
            {
                if (result)
                {
                    _isSaving = true;
                    Toast.Show(_bgCanvas.gameObject, "保存成功", true);
                    PrefsUtils.SetAlarmOpen(_isOn);
                    StartCoroutine(WaitForBack(LoadToolboxScene));
                }
                else
                {
                    // After a failure _isSaving stays false, so the user can try again.
                    Toast.Show(_bgCanvas.gameObject, "保存失败", false);
                }
            }
        }

        /// <summary>
        /// Once the transition reaches the main scene, the callback closes the alarm UI and sends
        /// the state to the story under the "AlarmGuide" key.
        /// </summary>
        private void BackMainScene(int eventState)
        {
            TransitionManager.GetInstance().LoadMainScene(_camera, delegate
            {
                UiManager.Instance.CloseUi("UiAlarmMain");
                StoryEventManager.GetInstance().SendMessage("AlarmGuide", eventState);
            });
        }

        private void LoadToolboxScene()
        {
            MSceneManager.LoadScene("ToolBoxScene");
        }

        /// <summary>
        /// Runs as a coroutine of this component, so it stops if the component is destroyed before
        /// the three seconds pass.
        /// </summary>
        private IEnumerator WaitForBack(Action action)
        {
            yield return new WaitForSeconds(3f);
            action();
        }

        /// <summary>
        /// Click-sound filter registered in OnInitUi. It returns true with the number-select sound
        /// path as soon as any hit object's name contains one of the four hour/minute increase or
        /// decrease names. A null or empty list, or no match, returns false with a null path.
        /// </summary>
        private bool OnFilterTimeButton(List<GameObject> hitObjects, out string soundPath)
        {
            if (hitObjects == null || hitObjects.Count == 0)
            {
                soundPath = null;
                return false;
            }

            foreach (var hitObject in hitObjects)
            {
                if (!string.IsNullOrEmpty(hitObject.name))
                {
                    if (hitObject.name.Contains("HourIncreaseImage")
                        || hitObject.name.Contains("MinuteIncreaseImage")
                        || hitObject.name.Contains("HourDecreaseImage")
                        || hitObject.name.Contains("MinuteDecreaseImage"))
                    {
                        soundPath = "Audio/SoundEffect/number_select";
                        return true;
                    }
                }
            }

            soundPath = null;

            return false;
        }

        /// <summary>
        /// Order matters: the controllers are fetched before InitSettings writes to them, settings
        /// load before StartInit, and _isGuide is set before the buttons and the permission
        /// callback can read it.
        /// </summary>
        public override void OnInitUi()
        {
            mate_cn_clock.DoReport(mate_cn_clock.ACTION_SHOW);
            GlobalAudioController.GetInstance().PlaSecondPageBgm();
            GlobalAudioController.GetInstance().SetUiClickSoundFilter(OnFilterTimeButton);

            _timeController = _timeContainer.GetComponent<AlarmTimeController>();
            _weekDayController = _repeatContainer.GetComponent<WeekDayController>();
            InitSettings();
            _weekDayController.StartInit();
            _timeController.StartInit();
            _isGuide = MSceneManager.GetParam("guide", 0) == 1;
            InitWidget();
            ShowPermissionGuideIfNeeded();
        }

        /// <summary>
        /// Clears the click-sound filter so the global audio controller no longer calls into this
        /// destroyed screen.
        /// </summary>
        public override void OnDestroyUi()
        {
            base.OnDestroyUi();
            GlobalAudioController.GetInstance().StopBgm();
            GlobalAudioController.GetInstance().SetUiClickSoundFilter(null);
        }
    }
}
