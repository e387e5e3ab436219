/*
 * Intermediate scene that MSceneManager loads when a transition is requested. Start reads and
 * removes the target name and async flag and shows the last screenshot as background. It then
 * loads the target either synchronously at once or asynchronously, with activation held back until
 * a minimum animation time has passed, loading is done and the exit animation has played. A
 * smoothed percentage is shown in the meantime.
 */
using System.Collections;
using Scenes.Base;
using UnityEngine;
using UnityEngine.UI;

namespace Scenes {
    /// <summary>
    /// 转场场景
    /// </summary>
    public class TransitionScene:BaseScene {
        private string _sceneName;
        public Image _bgImage;
        public GameObject _baoAnimRoot;
        public Text _loadingText;
        private Animator _baoAnim;
        private bool _isAsyncLoad;
        private AsyncOperation _asyncOperation;
        private LoadingBaoHologramController _controller;
        public Canvas _animCanvas;
        private float _showProgress;

        private void Start() {
            _baoAnim = _baoAnimRoot.GetComponent<Animator>();
            // These two remove their keys before GetParams takes the remaining parameters, so the
            // target scene does not receive them.
            _sceneName = MSceneManager.GetParamSceneName();
            _isAsyncLoad = MSceneManager.GetParamNeedAsyncLoad();
            
            _controller = _animCanvas.GetComponent<LoadingBaoHologramController>();
            
            _bgImage.sprite = MSceneManager._lastSceneScreenShot;
            MSceneManager._lastSceneScreenShot = null;
            StartTargetScene();
            
        }

        private void StartTargetScene() {
            // Without a target name the scene stays on the transition screen.
            if (string.IsNullOrEmpty(_sceneName)) {
                return;
            }

            if (!_isAsyncLoad) {
                MSceneManager.LoadScene(_sceneName, MSceneManager.GetParams());
                return;
            }

            _asyncOperation = MSceneManager.LoadSceneAsync(_sceneName, MSceneManager.GetParams());
            // While activation is held, Unity stops progress at 0.9. EndLoading later releases it.
            _asyncOperation.allowSceneActivation = false;
            StartCoroutine(CheckLoading());
        }

        private void Update() {
            if (_asyncOperation != null) {
                float progress = _asyncOperation.progress;
                // 0.9 counts as 100%, since held loading never goes beyond it.
                if (progress >= 0.9f) {
                    progress = 1f;
                }

                // Each frame closes a deltaTime share of the gap. At 60 fps that is about 1.7% of
                // the remaining gap, so the shown number eases toward the target.
                _showProgress = Mathf.Lerp(_showProgress, progress, Time.deltaTime);
                _loadingText.text = (int) (_showProgress * 100f) + "%";
            }
        }

        /// <summary>
        /// Waits at least 2.6 s, then checks every 2 s. Example: loading done at 3 s is found at
        /// the 4.6 s check, and the exit animation starts then.
        /// </summary>
        IEnumerator CheckLoading() {
            _controller.StartAnimation();
            //最少加载2.6秒
            yield return new WaitForSeconds(2.6f);
            if (IsLoadingFinish()) {
                //如果加载时间小于2.6秒，则等到时间到之后结束动画并且直接跳入到目标场景
                PlayAndWaitStopAnim();
                yield break;
            }
            while (true) {
                yield return new WaitForSeconds(2);
                if (IsLoadingFinish()) {
                    break;
                }
            }

            PlayAndWaitStopAnim();
        }

        private void PlayAndWaitStopAnim() {
            _controller.StopAnimation();
            StartCoroutine(WaitAnimStop());
        }

        /// <summary>
        /// Checks once per frame, each time by starting a new coroutine, until the LoadingOut state
        /// has played past its end (normalizedTime &gt; 1). Without an Animator it activates at
        /// once.
        /// </summary>
        private IEnumerator WaitAnimStop() {
            yield return new WaitForEndOfFrame();
            if (_baoAnim == null) {
                EndLoading();
                yield break;
            }

            AnimatorStateInfo info = _baoAnim.GetCurrentAnimatorStateInfo(5);
            if (info.IsName("Movement Layer.LoadingOut") && info.normalizedTime > 1) {
                EndLoading();
            }
            else {
                StartCoroutine(WaitAnimStop());
            }
        }

        private bool IsLoadingFinish() {
            if (_asyncOperation == null) {
                return false;
            }

            // True once progress is within 0.0001 of 0.9, the level where held loading stops.
            return 0.9 - _asyncOperation.progress < 0.0001;
        }

        private void EndLoading() {
            if (_asyncOperation == null) {
                return;
            }

            _asyncOperation.allowSceneActivation = true;
        }
    }
}
