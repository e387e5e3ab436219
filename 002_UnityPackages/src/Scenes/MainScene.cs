/*
 * Runs the main scene's HUD. On start it loads ads, moves widgets below the notch, fills the
 * memory progress bar, meet-day counter and clock, wires the chat and memory buttons, and attaches
 * the story controller. The progress bar shows the stored memory value as a percentage of the
 * threshold for the next fill. It is updated through a NumericalManager subscription and reset
 * when FrozenManager reports that the frozen period has finished. Both subscriptions are removed
 * in OnDestroy. A one-second coroutine that restarts itself refreshes the day count and the clock.
 */
using Common.System.Base.Data;
using Common.System.Utils;
using Numerical;
using Plugins.Platform.Wrapper;
using Scenes.Base;
using Scenes.Utils;
using Story.Scenes;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityPackages.Business.IxmeDex;

namespace Scenes
{
    public class MainScene : BaseScene
    {
        private Button _btnChat;

        public Canvas foregroundCanvas;
        private GameObject _messageBox;
        public Text _meetDays;
        public Text _time;

        public GameObject _titleContainer;

        public GameObject _progressBar;
        [SerializeField] private Button MemoryBtn;
        public GameObject ChatButtonObj;
        public GameObject _audioMouth;
        public GameObject _gift;
        public GameObject _sandClock;
        /// <summary>
        /// Set in InitProgressBar; OnFrozenFinished uses it without a null check.
        /// </summary>
        private ProgressBarController _controller;

        void Awake()
        {
            // On the first ever open, the flag is cleared and the current time is stored as the
            // first-open time.
            if (PrefsUtils.IsFirstOpenMainScene())
            {
                PrefsUtils.SetFirstOpenMainScene(false);
                PrefsUtils.SetFirstOpenMainSceneTime(TimeUtils.getCurrentTime());
            }
        }

        // Use this for initialization
        private void Start()
        {
            Business.BusinessSingleton.GetInstance().LoadAd();
            // Logs only whether an access token exists and masks its value.
            KLog.Debug("Experience: 用户Token: " + (string.IsNullOrEmpty(UserInfoManager.getAccessToken()) ? "empty" : "***"));
            InitWidget();
            // Registered after InitWidget, so _controller is already set when callbacks arrive.
            NumericalManager.GetInstance().RegisterMemoryChangeSubscriber(OnMemoryChanged);
            FrozenManager.GetInstance().RegisterFrozenFinish(OnFrozenFinished);
            gameObject.AddComponent<MainSceneStoryController>();
        }

        void OnMemoryChanged(int value)
        {
            // Ignores non-positive values and calls that come before the bar exists; the progress
            // is taken from the stored memory value, not from value.
            if (_controller == null || value <= 0) return;
            int times = PrefsUtils.GetMemoryFullTimes() + 1;
            int memoryValue = PrefsUtils.GetMemoryValue();
            // The threshold is for the next fill (full count + 1); e.g. memory 30 against a
            // threshold of 120 tweens the bar to 25.
            _controller.TweenToProgress((float)memoryValue / NumericalConfig.GetInstance().GetMemoryThreshold(times) * 100);
        }

        void OnFrozenFinished()
        {
            // The stored memory goes back to 0 along with the bar.
            PrefsUtils.SetMemoryValue(0);
            _controller.ResetProgress();
        }

        private void InitWidget()
        {
            FitNotchWidget();
            InitMouthAudio();
            InitProgressBar();
            InitMeetDays();
            InitTime();
            InitChatBtn();
            MemoryBtn.onClick.AddListener(() =>
            {
                // The memory button does nothing while an upgrade dialog is showing.
                if (PrefsUtils.IsShowingUpgradeDialog())
                {
                    return;
                }
                MSceneManager.LoadScene("MemoryScene", null, false, "TransitionScene", false);
            });

            StartUpdateTime();
        }

        private void FitNotchWidget()
        {
            // Subtracting the notch height from y moves each element down below the notch; running
            // this twice would shift them twice.
            _titleContainer.GetComponent<RectTransform>().anchoredPosition -=
                new Vector2(0, NotchUtils.GetNotchHeight());
            _progressBar.GetComponent<RectTransform>().anchoredPosition -=
                new Vector2(0, NotchUtils.GetNotchHeight());
            _gift.GetComponent<RectTransform>().anchoredPosition -=
                new Vector2(0, NotchUtils.GetNotchHeight());
            _sandClock.GetComponent<RectTransform>().anchoredPosition -=
                new Vector2(0, NotchUtils.GetNotchHeight());
            MemoryBtn.GetComponent<RectTransform>().anchoredPosition -=
                new Vector2(0, NotchUtils.GetNotchHeight());
        }

        private void InitMouthAudio()
        {
            var audioSource = _audioMouth.GetComponent<AudioSource>();
            if (audioSource == null) return;
            // With the voice setting off, the mouth audio is muted; with it on, the volume is 0.9.
            audioSource.volume = PrefsUtils.IsAiiVoiceOpen() ? 0.9f : 0;
        }

        private void InitProgressBar()
        {
            _controller = _progressBar.GetComponent<ProgressBarController>();
            // While frozen, the bar shows full regardless of the stored memory.
            if (PrefsUtils.IsFrozen())
            {
                _controller.SetProgress(100);
            }
            else
            {
                int memoryValue = PrefsUtils.GetMemoryValue();
                int times = PrefsUtils.GetMemoryFullTimes() + 1;
                float currentProgress = (float)memoryValue / NumericalConfig.GetInstance().GetMemoryThreshold(times);
                _controller.SetProgress(currentProgress * 100);
            }
        }

        private void OnClickChatButton()
        {
        }

        private void InitChatBtn()
        {
            _btnChat = ChatButtonObj.GetComponent<Button>();
            _btnChat.onClick.AddListener(OnClickChatButton);
        }

        private void InitMeetDays()
        {
            _meetDays.text = MeetDaysUtils.GetMeetDays().ToString();
        }


        private void InitTime()
        {
            _time.text = TimeUtils.getHHmmString();
        }

        #region 定时刷新时间

        private void StartUpdateTime()
        {
            StartCoroutine(Loop());
        }

        private IEnumerator Loop()
        {
            // Each run waits a second, refreshes, then starts a new copy of itself; the loop ends
            // only when the object's coroutines stop, e.g. when it is destroyed.
            yield return new WaitForSeconds(1);
            InitMeetDays();
            InitTime();
            StartCoroutine(Loop());
        }

        private void OnDestroy()
        {
            FrozenManager.GetInstance().UnRegisterFrozenFinish(OnFrozenFinished);
            NumericalManager.GetInstance().UnregisterMemoryChangeSubscriber(OnMemoryChanged);
        }

        #endregion
    }
}
