/*
 * Splash UI with two paths, chosen by whether the intro plot has been finished. On the first run
 * it shows a guide with a consent checkbox and a privacy link. Once the box is checked, Start
 * requests permissions and then swaps to the intro plot UI. On later runs it shows a loading bar
 * instead. A coroutine loads the main scene asynchronously with activation held back, and Update
 * eases the bar toward the load progress, closing the splash and letting the scene activate at
 * 100%.
 */
using Common.Application;
using Common.System.Base.Permission;
using Common.System.Base.UI.Core;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Splash
{
    public class SplashScript : BaseUi
    {
        private PermissionManager _permissionManager;
        private const string PREFIX = "Drawable/Splash/";
        private const string AGREE = "agree";
        private const string DISAGREE = "disagree";
        public GameObject _startButton;
        public Image _checkBox;
        public Text _protocolText;
        public GameObject _firstGuideContainer;
        public GameObject _loadingContainer;
        private AsyncOperation _asyncOperation;
        public Text _progressText;
        public Slider _progressBar;

        public override void OnInitUi()
        {
            // The returned instance is unused; only the call matters here.
            Main.GlobalAudioController.GetInstance();
            InitExp();
            if (!Common.System.Base.Data.PrefsUtils.IsPrefacePlotFinish())
            {
                InitFirstGuide();
                return;
            }
            InitLoading();
        }

        private void InitExp()
        {
            // At level 0, the stored experience is reset to 0 each time the splash opens.
            if (Common.System.Base.Data.PrefsUtils.GetLevel() == 0)
            {
                Common.System.Base.Data.PrefsUtils.SetExperienceValue(0);
            }
        }

        private void InitFirstGuide()
        {
            _firstGuideContainer.SetActive(true);
            _loadingContainer.SetActive(false);
            Button btn = _startButton.GetComponent<Button>();
            btn.onClick.AddListener(OnClickStart);

            Button protocolBtn = _protocolText.GetComponent<Button>();
            protocolBtn.onClick.AddListener(OnProtocolClicked);
        }

        private void InitLoading()
        {
            _firstGuideContainer.SetActive(false);
            _loadingContainer.SetActive(true);
            _progressBar.minValue = 0;
            _progressBar.maxValue = 1.0f;
            StartCoroutine(StartLoadingMain());
        }

        private System.Collections.IEnumerator StartLoadingMain()
        {
            _asyncOperation = Scenes.Base.MSceneManager.LoadSceneAsync("MainScene", null, false, "TransitionScene", false);
            // With activation held back, Unity stops reporting progress at 0.9 until
            // allowSceneActivation is set true, which Update does at 100%.
            _asyncOperation.allowSceneActivation = false;
            yield return _asyncOperation;
        }

        void Update()
        {
            // On the first-guide path no load was started, so _asyncOperation would be null below.
            if (!Common.System.Base.Data.PrefsUtils.IsPrefacePlotFinish())
                return;
            float progressValue = _asyncOperation.progress;
            // Progress of 0.9 means the scene is loaded but waiting to activate, so it is shown as
            // full.
            if (_asyncOperation.progress >= 0.9f)
            {
                progressValue = 1;
            }
            if (progressValue != _progressBar.value)
            {
                // Closes a fraction of the gap each frame (deltaTime per second), then snaps once
                // within 0.01; e.g. at 60 fps, going from 0 toward 1, the first frame moves about
                // 0.017.
                _progressBar.value = Mathf.Lerp(_progressBar.value, progressValue, Time.deltaTime * 1);
                if (Mathf.Abs(_progressBar.value - progressValue) < 0.01f)
                {
                    _progressBar.value = progressValue;
                }
            }
            // Truncates, so 100 only appears after the snap sets the value to exactly 1.
            int percent = (int)(_progressBar.value * 100);
            _progressText.text = percent + "%";
            if (percent == 100)
            {
                UiManager.Instance.CloseUi("UiSplash", true);
                _asyncOperation.allowSceneActivation = true;
            }
        }

        private bool IsLoadingFinish()
        {
            if (_asyncOperation == null)
            {
                return false;
            }
            return (0.9f - _asyncOperation.progress) < 0.0001f;
        }

        #region ButtonListener

        private void OnClickStart()
        {
            // Start does nothing until the consent checkbox is on.
            if (!_checkBox.GetComponent<Toggle>().isOn)
            {
                return;
            }

            CheckAndRequestPermission();
        }

        public void OnCheckChanged()
        {
            var toggle = _checkBox.GetComponent<Toggle>();
            // Swaps the checkbox sprite to "Drawable/Splash/agree" or "disagree" to match the
            // toggle.
            var spritePath = PREFIX + (toggle.isOn ? AGREE : DISAGREE);
            _checkBox.sprite = Resources.Load<Sprite>(spritePath);
        }

        private void OnProtocolClicked()
        {
            var param = new Dictionary<string, object>
            {
                {"url", "https://policies.example/privacy"}
            };

            UiManager.Instance.OpenUi("UiNormalWebview", param, UiManager.Instance.GetTransform());
        }
        #endregion

        private void CheckAndRequestPermission()
        {
            _permissionManager = PermissionManager.Get();
            _permissionManager.Request(PermissionScene.SceneSplash, delegate (int code)
            {
                // UI work is queued to the main thread through Loom; the result code isn't used,
                // so the intro plot opens either way.
                Loom.QueueOnMainThread(OnPermissionRequestFinished);
            });
        }

        private void OnPermissionRequestFinished()
        {
            UiManager.Instance.OpenUi("UiPrefacePlot", null, UiManager.Instance.GetTransform());
            UiManager.Instance.CloseUi("UiSplash", true);
        }

        private void OnDestroy()
        {
            if (_permissionManager != null)
            {
                _permissionManager = null;
            }
        }
    }
}
