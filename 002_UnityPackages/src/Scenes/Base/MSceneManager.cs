using System;
using System.Collections.Generic;
using System.Text;
using Common.System.Base.UI.Core;
using UnityEngine;
using UnityEngine.SceneManagement;

// ReSharper disable once InconsistentNaming
namespace Scenes.Base {
    /**
     * 场景管理
     */
    public static class MSceneManager {
        // ReSharper disable once InconsistentNaming
        private static readonly object Lock = new object();
        /// <summary>
        /// Screenshot shown as background by the transition scene, which clears it after reading.
        /// </summary>
        public static Sprite _lastSceneScreenShot;
        /// <summary>
        /// Replaced by each load call. GetParam reads single entries; GetParams takes the whole
        /// dictionary and clears the field.
        /// </summary>
        private static Dictionary<string, object> _params;

        private const string ExtraSceneName = "extra_scene_name";
        private const string ExtraLoadAsync = "extra_load_async";
        private const string DefaultTransitionSceneName = "TransitionScene";

        public const string Scheme = "jumpscene";
        private const string Host = "app.example";

        public static string GetSceneUrl(string sceneName, Dictionary<string, object> param = null) {
            if (string.IsNullOrEmpty(sceneName)) {
                return null;
            }

            StringBuilder builder = new StringBuilder();
            builder.Append(Scheme + "://" + Host + "/" + sceneName);
            if (param == null || param.Count == 0) {
                return builder.ToString();
            }

            builder.Append("?");
            foreach (var p in param) {
                builder.Append(Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value + "") + "&");
            }

            return builder.ToString();
        }

        /**
       * 切换场景
       * sceneName 场景名
       * ps 传递的参数
       * isNeedTransition 是否需要Transition
       * transitionSceneName 打算传递的时候直接传入GlobalConstants.ScenesDefine.TransitionScene就行了
       * isAdd 是否是Add方式跳转，如果是的话，不会删除前一个场景
       */
        public static void LoadScene(string sceneName, Dictionary<string, object> ps = null, bool isNeedTransition = false,
            string transitionSceneName = DefaultTransitionSceneName, bool isAdd = false) {
            lock (Lock) {
                _params = ps;
                LoadSceneMode mode = isAdd ? LoadSceneMode.Additive : LoadSceneMode.Single;

                if (!isNeedTransition) {
                    SysLoadScene(sceneName, mode);
                    return;
                }

                // A transition always needs a dictionary to carry the target name, even if the
                // caller passed none.
                if (_params == null) {
                    _params = new Dictionary<string, object>();
                }

                // TransitionScene reads these keys through GetParamSceneName and
                // GetParamNeedAsyncLoad, which remove them. The target scene therefore sees only
                // the caller's parameters.
                _params[ExtraSceneName] = sceneName;
                _params[ExtraLoadAsync] = false;
                SysLoadScene(transitionSceneName, mode);
            }
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, Dictionary<string, object> ps = null, bool isNeedTransition = false,
            string transitionSceneName = DefaultTransitionSceneName, bool isAdd = false) {
            lock (Lock) {
                _params = ps;
                LoadSceneMode mode = isAdd ? LoadSceneMode.Additive : LoadSceneMode.Single;

                if (!isNeedTransition) {
                    return SysLoadSceneAsync(sceneName, mode);
                }

                if (_params == null) {
                    _params = new Dictionary<string, object>();
                }

                _params[ExtraSceneName] = sceneName;
                _params[ExtraLoadAsync] = true;
                // The transition scene itself is loaded synchronously. The null return means the
                // real AsyncOperation is created later inside that scene.
                SysLoadScene(transitionSceneName, mode);

                return null;
            }
        }

        public static Dictionary<string, object> GetParamsFromUrl(string url) {
            try {
                if (string.IsNullOrEmpty(url)) {
                    return null;
                }

                // Query starts with "?", which is removed. The trailing "&" from GetSceneUrl
                // leaves an empty last segment.
                string[] sps = new Uri(url).Query.Replace("?", "").Split('&');
                Dictionary<string, object> ps = new Dictionary<string, object>();
                foreach (string p in sps) {
                    string[] pair = p.Split('=');
                    // A segment without exactly one "=" ends parsing and returns what was
                    // gathered. For "?a=1&", the empty last segment stops the loop with {a: 1}.
                    if (pair.Length != 2) {
                        return ps;
                    }

                    ps[Uri.UnescapeDataString(pair[0])] = ParseParam(Uri.UnescapeDataString(pair[1]));
                }

                return ps;
            }
            catch (Exception) {
                return null;
            }
        }

        /// <summary>
        /// The order matters: "1" becomes an int, "1.5" a float, "true" a bool, anything else stays
        /// a string, and empty becomes null.
        /// </summary>
        private static object ParseParam(string param) {
            if (string.IsNullOrEmpty(param)) {
                return null;
            }

            if (int.TryParse(param, out int iResult)) {
                return iResult;
            }
            
            if (float.TryParse(param, out float fResult)) {
                return fResult;
            }

            if (bool.TryParse(param, out bool bResult)) {
                return bResult;
            }

            return param;
        }

        public static string GetSceneNameFromUrl(string url) {
            if (string.IsNullOrEmpty(url)) {
                return null;
            }

            try {
                // LocalPath "/ToolBox" loses its leading slash and gives "ToolBox".
                return new Uri(url).LocalPath.Remove(0, 1);
            }
            catch (Exception) {
                return null;
            }
        }

        /// <summary>
        /// Returns null if scheme or host do not match, the parameters cannot be parsed or the
        /// scene name is empty. It also returns null when a transition is used, as LoadSceneAsync
        /// does.
        /// </summary>
        public static AsyncOperation LoadSceneByUrlAsync(string url, bool isNeedTransition = false,
            string transitionSceneName = DefaultTransitionSceneName, bool isAdd = false) {
            if (!VerifyUrl(url)) {
                return null;
            }

            Dictionary<string, object> ps = GetParamsFromUrl(url);
            if (ps == null) {
                return null;
            }

            string sceneName = GetSceneNameFromUrl(url);
            if (string.IsNullOrEmpty(sceneName)) {
                return null;
            }

            KLog.Debug("--- sceneName = "+ sceneName);
            return LoadSceneAsync(sceneName, ps, isNeedTransition, transitionSceneName, isAdd);
        }

        private static bool VerifyUrl(string url) {
            if (string.IsNullOrEmpty(url)) {
                return false;
            }
            
            Uri uri = new Uri(url);
            return string.Equals(Scheme, uri.Scheme) && string.Equals(Host, uri.Host);
        }

        public static T GetParam<T>(string key, T defaultValue = default, bool removeAfterGet = false) {
            lock (Lock) {
                if (_params == null || !_params.ContainsKey(key)) {
                    return defaultValue;
                }

                object o = _params[key];
                // A stored value that is already T is returned as is. Otherwise Convert.ChangeType
                // is used, so a stored string "5" read as int gives 5. A null value gives
                // defaultValue.
                T v = o == null ? defaultValue : o is T t ? t : (T) Convert.ChangeType(o, typeof(T));
                if (removeAfterGet) {
                    _params.Remove(key);
                }

                return v;
            }
        }

        public static string GetParamSceneName() {
            return GetParam(ExtraSceneName, "", true);
        }

        public static bool GetParamNeedAsyncLoad() {
            return GetParam(ExtraLoadAsync, false, true);
        }

        /// <summary>
        /// Hands over the dictionary and clears the field, so later GetParam calls return their
        /// defaults until the next load.
        /// </summary>
        public static Dictionary<string, object> GetParams() {
            lock (Lock) {
                Dictionary<string, object> cache = _params;
                _params = null;
                return cache;
            }
        }

        public static void UnloadScene(string name) {
           SceneManager.UnloadSceneAsync(name);
        }

        /// <summary>
        /// UI is cleared right after the load starts, so UI opened by the previous scene is
        /// dropped.
        /// </summary>
        private static void SysLoadScene(string sceneName, LoadSceneMode mode) {
            SceneManager.LoadScene(sceneName, mode);
            ClearCacheUi();
        }
        
        private static AsyncOperation SysLoadSceneAsync(string sceneName, LoadSceneMode mode) {
            AsyncOperation operation = SceneManager.LoadSceneAsync(sceneName, mode);
            ClearCacheUi();
            return operation;
        }

        private static void ClearCacheUi() {
           UiManager.Instance.ClearAllUi();
        }

        public static bool IsCurrentActiveScene(string sceneName) {
            if (string.IsNullOrEmpty(sceneName)) {
                return false;
            }
            
            return string.Equals(SceneManager.GetActiveScene().name, sceneName);
        }
    }
}
