/*
 * Entry point for network calls: a lazily created MonoBehaviour singleton that runs NetWorker
 * coroutines, since coroutines need a component to run on. The static Get and Post go through
 * Instance. The typed downloads are instance methods and run on whichever UnityNetManager they are
 * called on. Get first appends its parameters to the URL as a query string.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

namespace Common.Application.Net
{
    public class UnityNetManager : MonoBehaviour
    {
        private string _tag = "UnityNetManager";

        /// <summary>
        /// One stateless worker shared by every call.
        /// </summary>
        static NetWorker _worker = new NetWorker();

        private static UnityNetManager _instance;

        /// <summary>
        /// The first access creates a GameObject carrying this component; later accesses reuse it.
        /// </summary>
        public static UnityNetManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    GameObject objNetworkMgr = new GameObject("UnityNetworkManager");
                    _instance = objNetworkMgr.AddComponent<UnityNetManager>();
                }

                return _instance;
            }
        }

        public static void Get(string url, Dictionary<string, string> paramaters, Action<bool, string> actionResult)
        {
            // An empty URL is logged and dropped, and the callback is never invoked.
            if (string.IsNullOrEmpty(url))
            {
                KLog.Debug("网络请求地址为空");
                return;
            }

            string serverURL = ConstructorUrl(url, paramaters);
            Instance.StartCoroutine(_worker._Get(serverURL, actionResult));
        }

        public void GetBytes(string url, Action<bool, string, byte[]> actionResult)
        {
            StartCoroutine(_worker._GetBytes(url, actionResult));
        }

        public void GetTexture(string url, Action<bool, string, Texture2D> actionResult)
        {
            StartCoroutine(_worker._GetTexture(url, actionResult));
        }

        public void GetAssetBundle(string url, Action<bool, string, AssetBundle> actionResult)
        {
            StartCoroutine(_worker._GetAssetBundle(url, actionResult));
        }

        public void GetAudioClip(string url, Action<bool, string, AudioClip> actionResult, AudioType audioType = AudioType.WAV)
        {
            StartCoroutine(_worker._GetAudioClip(url, actionResult, audioType));
        }

        /// <summary>
        /// 例如：下载保存地址/Assets/StreamingAssets
        /// </summary>
        public void DownloadFile(string url,string downloadFilePathAndName,Action<bool, string> actionResult)
        {
            // Same rule as Get: an empty URL is logged and returns without a callback.
            if(string.IsNullOrEmpty(url))
            {
                KLog.Debug(_tag + " DownloadFile url is null or empty");
                return;
            }

            StartCoroutine(_worker._DownloadFile(url, downloadFilePathAndName , actionResult));
        }

        public static void Post(string serverURL, Dictionary<string, string> parameters, Action<bool, string> actionResult)
        {
            Instance.StartCoroutine(_worker._Post(serverURL, parameters, actionResult));
        }
        
        /// <summary>
        /// Overload for a JSON string body, sent with a JSON content type instead of as form
        /// fields.
        /// </summary>
        public static void Post(string serverURL, string paramsJson, Action<bool, string> actionResult)
        {
            Instance.StartCoroutine(_worker._PostWithContentTypeJson(serverURL, paramsJson, actionResult));
        }

        /// <summary>
        /// Returns url unchanged for null parameters. Otherwise it appends ? and then
        /// key=value&amp; for each pair, the value URL-escaped, so url "a" with x=1 and y=2 becomes
        /// "a?x=1&amp;y=2&amp;", and an empty dictionary gives "a?".
        /// </summary>
        private static string ConstructorUrl(string url, Dictionary<string, string> paramaters)
        {
            if (paramaters == null)
            {
                return url;
            }
            global::System.Text.StringBuilder urlBuilder = new global::System.Text.StringBuilder(url);

            urlBuilder.Append("?");
            foreach (KeyValuePair<string, string> item in paramaters)
            {
                urlBuilder.Append(item.Key + "=" + Uri.EscapeDataString(item.Value ?? "") + "&");
            }

            return urlBuilder.ToString();
        }
    }
}
