/*
 * Toolbox screen that switches between three panel layouts: the first guide, the clothes guide and
 * the normal toolbox. A "guide" scene parameter equal to 1 starts the guide flow, and clicks move
 * it on through PrefsUtils flags. Buttons send mate_cn_toolbox reports, and navigation goes
 * through TransitionManager with the camera found at init.
 */
using System.Collections.Generic;
using Business.Report;
using Common.Application;
using Common.System.Base.Data;
using Common.System.Base.UI.Core;
using Story.Scenes;
using UnityEngine;
using UnityEngine.UI;

namespace Scenes {
    public class ToolBoxScript : BaseUi {
        public Image _backButton;
        public Image _settingsButton;
        public Image _guideItemGroup;
        public GameObject _normalGroup;
        public GameObject _firstGuideGroup;
        public Image _firstGuideItem;
        public GameObject _toolboxGroup;
        public Image _clothesGuide;

        private bool _isGuide;
        public Camera _camera;

        public override void OnInitUi() {
            // Read without removal. A missing key gives 0, so only an explicit guide=1 enters the
            // guide flow.
            _isGuide = Scenes.Base.MSceneManager.GetParam("guide", 0) == 1;
            // The first Camera found replaces any inspector value. It is handed to
            // TransitionManager for the scene changes.
            _camera = FindObjectOfType<Camera>();
            InitView();
        }

        private void InitView() {
            mate_cn_toolbox.DoReport(1);
            _backButton.GetComponent<Button>().onClick.AddListener(
                () => {
                    mate_cn_toolbox.DoReport(2);
                    TransitionManager
                        .GetInstance()
                        .LoadMainScene(_camera, BackMainScene);
                }
            );

            _settingsButton.GetComponent<Button>().onClick.AddListener(
                () => {
                    mate_cn_toolbox.DoReport(5);
                    UiManager.Instance.OpenUi("Settings", null, UiManager.Instance.GetTransform());
                }
            );

            _firstGuideItem.GetComponent<Button>().onClick.AddListener(OnClickFirstGuide);
            _clothesGuide.GetComponent<Button>().onClick.AddListener(OnClickClothesGuide);

            if (_isGuide) {
                InitFirstGuide();
            }
            else {
                InitNormalToolbox();
            }
        }

        /// <summary>
        /// Passed as the callback for returning to the main scene. The story event is sent at most
        /// once, because the pref flag it checks is cleared right after.
        /// </summary>
        private void BackMainScene() {
            if (_isGuide && PrefsUtils.IsNeedShowToolboxGuide()) {
                StoryEventManager
                    .GetInstance()
                    .SendMessage("ToolBoxGuide", StoryEventConstants.EventState.ToolBoxGuide.Finished, true);
                PrefsUtils.SetNeedShowToolboxGuide(false);
            }
        }

        /// <summary>
        /// These three methods each set all four panels, so the layout never depends on the
        /// previous state: first guide (normal and first-guide panels), clothes guide (guide item
        /// only), normal (normal and toolbox panels).
        /// </summary>
        private void InitFirstGuide() {
            _normalGroup.gameObject.SetActive(true);
            _firstGuideGroup.gameObject.SetActive(true);
            _toolboxGroup.SetActive(false);
            _guideItemGroup.gameObject.SetActive(false);
        }


        private void InitClothesGuide() {
            _normalGroup.gameObject.SetActive(false);
            _firstGuideGroup.gameObject.SetActive(false);
            _toolboxGroup.SetActive(false);
            _guideItemGroup.gameObject.SetActive(true);
        }

        private void InitNormalToolbox() {
            _normalGroup.gameObject.SetActive(true);
            _firstGuideGroup.gameObject.SetActive(false);
            _toolboxGroup.SetActive(true);
            _guideItemGroup.gameObject.SetActive(false);
        }

        /// <summary>
        /// Marks the first guide as seen, then shows the clothes guide if it is still pending,
        /// otherwise the normal toolbox.
        /// </summary>
        private void OnClickFirstGuide() {
            PrefsUtils.SetClickedFirstToolboxSceneGuide(true);
            if (PrefsUtils.IsNeedShowClothesGuide()) {
                InitClothesGuide();
            }
            else {
                InitNormalToolbox();
            }
        }

        private void OnClickClothesGuide() {
            mate_cn_toolbox.DoReport(3);
            PrefsUtils.SetClickedFirstClothesGuide(true);
            Dictionary<string, object> ps = new Dictionary<string, object> {
                {"guide", 1}
            };
            
            // Opens the clothes scene with guide=1, so that scene can start its own guide.
            // Resetting to the normal layout means a return lands on the plain toolbox.
            TransitionManager.GetInstance().LoadSceneWithTransition("ClothesScene", _camera, null, ps);
            InitNormalToolbox();
        }
    }
}
