/*
 * A lazily created singleton that persists across scenes. It holds the current background music
 * and UI click clips, loads them from Resources by path, and hands them to MAudioManager. Each
 * frame it checks for a left mouse press. A press on a screen-space-camera canvas goes through an
 * optional filter and a Button check to pick a click sound. Otherwise, a press on the registered
 * Live2D model plays a model click sound. Background music plays only when the saved preference
 * allows it.
 */
using System.Collections.Generic;
using Models;
using UnityEngine;
using UnityEngine.UI;

namespace Main
{
    public class GlobalAudioController : MonoBehaviour
    {
        private string _bgm;
        private AudioClip _bgmAudioClip;

        private string _uiSoundEffect;
        private AudioClip _uiSoundAudioClip;

        private OnFilterUiWidgetSound _clickUiFilter;

        private GameObject _humanObj;

        public string Bgm
        {
            get => _bgm;
            set
            {
                // Setting the same path again keeps the loaded clip and skips another
                // Resources.Load.
                if (string.Equals(_bgm, value))
                {
                    return;
                }

                _bgm = value;
                // This only loads the clip; PlayBgm must be called to hear it.
                _bgmAudioClip = GetAudioClip(_bgm);
            }
        }

        public string UiClickEffect
        {
            get => _uiSoundEffect;
            set
            {
                if (string.Equals(_uiSoundEffect, value))
                {
                    return;
                }

                _uiSoundEffect = value;
                _uiSoundAudioClip = GetAudioClip(_uiSoundEffect);
            }
        }

        /// <summary>
        /// Passing null removes the filter, and the Button check alone then decides.
        /// </summary>
        public void SetUiClickSoundFilter(OnFilterUiWidgetSound filterUiWidgetSound)
        {
            _clickUiFilter = filterUiWidgetSound;
        }

        public GameObject HumanModel
        {
            get => _humanObj;
            set
            {
                // Null values and objects without BaseLive2DModelController are ignored, so this
                // setter never clears the model. The reference is dropped only when IsOnHumanModel
                // catches a destroyed object.
                if (value == null || value.GetComponent<BaseLive2DModelController>() == null)
                {
                    return;
                }

                _humanObj = value;
            }
        }

        private void OnClickHuman()
        {
            var audio = GetAudioClip("Audio/SoundEffect/click_human");
            MAudioManager.GetInstance().PlaySoundEffect(audio, 0.2f);
        }

        public static AudioClip GetAudioClip(string path)
        {
            // A null or empty path gives null, and the MAudioManager play methods ignore a null
            // clip.
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }

            return Resources.Load<AudioClip>(path);
        }
        
        private static GlobalAudioController _instance;

        public static GlobalAudioController GetInstance()
        {
            if (_instance == null)
            {
                var obj = new GameObject("GlobalAudioController");
                obj.AddComponent<GlobalAudioController>();
                DontDestroyOnLoad(obj);
                _instance = obj.GetComponent<GlobalAudioController>();
                // The defaults are set right after creation, so the first caller gets clips ready
                // to play.
                _instance.Bgm = "Audio/Bgm/default_bgm";
                _instance.UiClickEffect = "Audio/SoundEffect/default_click_ui";
            }

            return _instance;
        }

        public void PlayBgm()
        {
            if (_bgmAudioClip == null)
            {
                return;
            }

            // The preference is checked on each call. Turning it off blocks later starts but does
            // not stop music already playing.
            if (!Common.System.Base.Data.PrefsUtils.IsBGMOpen())
            {
                return;
            }

            MAudioManager.GetInstance().PlayBgm(_bgmAudioClip, 0.2f);
        }

        public void PlayDefaultBgm()
        {
            _instance.Bgm = "Audio/Bgm/default_bgm";
            PlayBgm();
        }

        public void PlaSecondPageBgm()
        {
            _instance.Bgm = "Audio/Bgm/second_bgm";
            PlayBgm();
        }

        public void StopBgm()
        {
            MAudioManager.GetInstance().StopBgm();
        }

        void Update()
        {
            PlayUiClickEffect();
        }

        private void PlayUiClickEffect()
        {
            if (!Input.GetMouseButtonDown(0))
            {
                return;
            }

            // UI hits take priority; the model is only tested when the press lands on no UI.
            if (IsOnUiComponent(out var objects))
            {
                // A true result means the default click sound is skipped, either because the
                // filter already played a sound or because no Button was hit.
                if (FilterUiWidget(objects))
                {
                    return;
                }

                MAudioManager.GetInstance().PlaySoundEffect(_uiSoundAudioClip, 0.2f);
                return;
            }

            if (IsOnHumanModel(Input.mousePosition))
            {
                OnClickHuman();
                return;
            }
        }

        private bool IsOnHumanModel(Vector3 position)
        {
            if (_humanObj == null)
            {
                return false;
            }

            try
            {
                var baseModel = _humanObj.GetComponent<BaseLive2DModelController>();
                if (baseModel == null)
                {
                    return false;
                }

                return baseModel.IsPositionOnModel(position);
            }
            catch (MissingReferenceException e)
            {
                // Touching a destroyed model object throws here. The reference is dropped so later
                // clicks skip the model test.
                KLog.Exception(e);
                _humanObj = null;
                return false;
            }
        }

        /// <summary>
        /// With no filter, a press on a plain Image returns true and stays silent, while a press on
        /// a Button returns false and the caller plays the default clip. A filter that returns true
        /// plays the clip at its path, or the default clip when the path is empty.
        /// </summary>
        private bool FilterUiWidget(List<GameObject> objects)
        {
            if (_clickUiFilter == null)
            {
                return !IsHaveButtonComponent(objects);
            }

            if (!_clickUiFilter(objects, out var audio))
            {
                return !IsHaveButtonComponent(objects);
            }

            var audioClip = !string.IsNullOrEmpty(audio) ? GetAudioClip(audio) : _uiSoundAudioClip;
            MAudioManager.GetInstance().PlaySoundEffect(audioClip, 0.2f);
            return true;
        }

        private static bool IsHaveButtonComponent(List<GameObject> objects)
        {
            if (objects == null || objects.Count == 0)
            {
                return false;
            }

            foreach (var obj in objects)
            {
                if (obj == null)
                {
                    continue;
                }

                if (obj.GetComponent<Button>() != null)
                {
                    return true;
                }
            }

            return false;
        }


        private static List<Canvas> FindTopCanvas()
        {
            // Only root canvases are kept; the method returns null when the scene has no canvas at
            // all.
            var canvasArray = FindObjectsOfType<Canvas>();
            if (canvasArray == null || canvasArray.Length == 0)
            {
                return null;
            }

            var list = new List<Canvas>();
            foreach (var canvas in canvasArray)
            {
                if (canvas == null)
                {
                    continue;
                }

                if (canvas.rootCanvas == canvas)
                {
                    list.Add(canvas);
                }
            }

            return list;
        }

        private static bool IsOnUiComponent(out List<GameObject> hit)
        {
            var canvasList = FindTopCanvas();
            if (canvasList == null || canvasList.Count == 0)
            {
                hit = null;
                return false;
            }

            foreach (var canvas in canvasList)
            {
                // Only Screen Space - Camera canvases with a camera are tested, so overlay and
                // world-space canvases never count as UI hits.
                if (canvas == null || canvas.renderMode != RenderMode.ScreenSpaceCamera)
                {
                    continue;
                }

                var worldCamera = canvas.worldCamera;
                if (worldCamera == null)
                {
                    continue;
                }

                var position = Input.mousePosition;
                // The first root canvas containing the point wins, and its hit objects are
                // returned.
                if (RayCastCheckUtils.IsPositionOnUIComponent(worldCamera, canvas, position))
                {
                    hit = RayCastCheckUtils.GetHitUiComponents(worldCamera, canvas, position);
                    return true;
                }
            }

            hit = null;
            return false;
        }

        /// <summary>
        /// The filter returns true when it handles the click itself. It sets audio to a Resources
        /// path, or to empty to use the default click clip.
        /// </summary>
        public delegate bool OnFilterUiWidgetSound(List<GameObject> objects, out string audio);
    }
}
