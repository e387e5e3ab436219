/*
 * Settings page. Opening it switches to the second-page background music, and destroying it
 * returns to the default music. OnInitUi wires the back, personal info, about and help buttons on
 * the assigned images. InitSwitch then sets the voice and music toggles from stored preferences
 * and paints their sprites. The public switch handlers store each toggle's new state; for music
 * they also start or stop playback to match.
 */
using Common.Application;
using Common.System.Base.UI.Core;
using Main;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Settings
{
    public class SettingsScript : BaseUi
    {
        /// <summary>
        /// SetSwitch loads sprites from Resources at this prefix plus the on or off name, e.g.
        /// "Drawable/Common/toggle_on".
        /// </summary>
        private const string SWITCH_PREFIX = "Drawable/Common/";
        private const string SWITCH_ON = "toggle_on";
        private const string SWITCH_OFF = "toggle_off";
        public Image _back;
        public Image _aiiVoice;

        public Image _bgm;

        public Image _personalInfo;

        public Image _about;

        public Image _frequentQuestion;

        private Toggle _aiiVoiceToggle;
        private Toggle _bgmToggle;

        public override void OnInitUi()
        {
            GlobalAudioController.GetInstance().PlaSecondPageBgm();
            //返回
            var btnBack = _back.GetComponent<Button>();
            btnBack.onClick.AddListener(delegate ()
            {
                UiManager.Instance.CloseUi("Settings", true);
            });
            //个人信息
            Button personalInfoBtn = _personalInfo.GetComponent<Button>();
            personalInfoBtn.onClick.AddListener(OpenPersonalInfo);
            //关于
            Button aboutBtn = _about.GetComponent<Button>();
            aboutBtn.onClick.AddListener(OpenAbout);
            //帮助与反馈
            Button frequentQuestionBtn = _frequentQuestion.GetComponent<Button>();
            frequentQuestionBtn.onClick.AddListener(OpenFrequentQuestion);

            InitSwitch();
        }

        private void InitSwitch()
        {
            _aiiVoiceToggle = _aiiVoice.GetComponent<Toggle>();
            _bgmToggle = _bgm.GetComponent<Toggle>();
            // If either image lacks a Toggle, neither toggle is set from preferences.
            if (_aiiVoiceToggle == null || _bgmToggle == null) return;
            _aiiVoiceToggle.isOn = Common.System.Base.Data.PrefsUtils.IsAiiVoiceOpen();
            _bgmToggle.isOn = Common.System.Base.Data.PrefsUtils.IsBGMOpen();
            // Sprites are painted after isOn is set, so the images match the stored state.
            SetSwitch(_aiiVoice);
            SetSwitch(_bgm);
        }

        public void OnVoiceSwitchChanged()
        {
            SetSwitch(_aiiVoice);
            // The sprite is updated before this null check; SetSwitch does its own Toggle lookup
            // and returns if there is none.
            if (_aiiVoiceToggle == null) return;
            Common.System.Base.Data.PrefsUtils.SetAiiVoice(_aiiVoiceToggle.isOn);
        }

        public void OnBgmSwitchChanged()
        {
            SetSwitch(_bgm);
            // Returns when the toggle already matches the stored setting, so repeated change
            // events don't restart or stop the music again.
            if (_bgmToggle == null || _bgmToggle.isOn == Common.System.Base.Data.PrefsUtils.IsBGMOpen()) return;
            Common.System.Base.Data.PrefsUtils.SetBGMOpen(_bgmToggle.isOn);
            SetBgm();
        }

        private void SetSwitch(Image image)
        {
            var toggle = image.GetComponent<Toggle>();
            if (toggle == null) return;
            var spriteName = toggle.isOn ? SWITCH_ON : SWITCH_OFF;
            image.sprite = Resources.Load<Sprite>(SWITCH_PREFIX + spriteName);
        }

        #region ExternalMethod

        /// <summary>
        /// Reads the preference that was just stored rather than the toggle, so playback follows
        /// what was saved.
        /// </summary>
        private void SetBgm()
        {
            if (Common.System.Base.Data.PrefsUtils.IsBGMOpen())
            {
                GlobalAudioController.GetInstance().PlayBgm();
            }
            else
            {
                GlobalAudioController.GetInstance().StopBgm();
            }
        }

        private void OpenPersonalInfo()
        {
            var param = new Dictionary<string, object>();
            // Tells the personal info UI that it was opened from settings.
            param.Add("is_from_settings", true);
            UiManager.Instance.OpenUi("PersonalInfo", param, UiManager.Instance.GetTransform());
        }

        private void OpenAbout()
        {
            UiManager.Instance.OpenUi("UiAbout", null, UiManager.Instance.GetTransform());
        }

        private void OpenFrequentQuestion()
        {
            var param = new Dictionary<string, object>
            {
                {"url", "https://help.example/h5/question.html"}
            };

            UiManager.Instance.OpenUi("UiFullScreenWebview", param, UiManager.Instance.GetTransform());
        }

        #endregion

        public override void OnDestroyUi()
        {
            base.OnDestroyUi();
            // Restores the default music, which the second-page music replaced when this page
            // opened.
            GlobalAudioController.GetInstance().PlayDefaultBgm();
        }
    }
}
