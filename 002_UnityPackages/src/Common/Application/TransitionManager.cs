/*
 * Switches scenes with a screenshot handoff. A load call first captures the given camera's view
 * into MSceneManager._lastSceneScreenShot. It then starts a coroutine on the shared instance that
 * waits for the end of the frame, runs the optional caller task, and asks MSceneManager to load
 * the target scene, passing "TransitionScene" along.
 */
using System.Collections;
using System.Collections.Generic;
using Scenes.Base;
using Utils;
using UnityEngine;

namespace Common.Application
{
    public class TransitionManager : MonoBehaviour
    {
        public delegate void BeforeLoading();

        private static TransitionManager _Instance;

        private TransitionManager()
        {
        }

        /// <summary>
        /// Builds the single instance lazily on a new GameObject that is kept across scene loads,
        /// so coroutines started on it keep running while scenes change.
        /// </summary>
        public static TransitionManager GetInstance()
        {
            if (_Instance == null)
            {
                GameObject gameObject = new GameObject(nameof(TransitionManager));
                GameObject.DontDestroyOnLoad(gameObject);
                _Instance = gameObject.AddComponent<TransitionManager>();
            }

            return _Instance;
        }

        public void LoadMainScene(Camera screenShotCamera, BeforeLoading task)
        {
            MSceneManager._lastSceneScreenShot = ScreenShotUtils.GetScreenSprite(screenShotCamera);
            StartCoroutine(StartLoad(task, "MainScene", null));
        }

        public void LoadSceneWithTransition(string sceneName, Camera camera, BeforeLoading task = null,
            Dictionary<string, object> parameters = null)
        {
            MSceneManager._lastSceneScreenShot = ScreenShotUtils.GetScreenSprite(camera);
            StartCoroutine(StartLoad(task, sceneName, parameters));
        }

        private IEnumerator StartLoad(BeforeLoading task, string sceneName,
            Dictionary<string, object> parameters)
        {
            yield return new WaitForEndOfFrame();
            task?.Invoke();
            MSceneManager.LoadSceneAsync(sceneName, parameters, true, "TransitionScene", false);
        }
    }
}
