/*
 * Runs HTTP requests for the business layer on Unity coroutines and hands each reply to a typed
 * callback. Get, Post and PostString check the URL and start a coroutine on UiCoroutine.Instance.
 * The coroutine builds a UnityWebRequest, sends it, and routes the outcome either to
 * HandlerSuccessData, which deserializes the body with Newtonsoft.Json, or to HandleConnectFaile,
 * which passes default(T). Post reads the shared _requestType, set earlier through setRequestType,
 * to choose the body encoding and headers, while PostString always sends form fields with the
 * login headers. Images load through HttpImageLoader or straight into a UI Image.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using UnityPackages.Business.CmLogic;
using Newtonsoft.Json;

namespace UnityPackages.Business.CmNetwork
{
    public class NetworkImp : INetwork
    {

        /// <summary>
        /// Only status 200 counts as success; any other code without a transport error, even
        /// another 2xx, goes to the failure callback.
        /// </summary>
        private const int SUCCESS_CODE = 200;

        public NetworkImp()

        {
            // Wallet is the default until setRequestType is called.
            _requestType = NetworkImp.TYPE_REQUEST_WALLET;
        }

        #region  请求参数

        /// <summary>
        /// _POST reads this during StartCoroutine, because Unity runs a coroutine's body up to its
        /// first yield immediately. A later setRequestType therefore does not change a request that
        /// has already started.
        /// </summary>
        public int _requestType { get; set; }

        /// <summary>
        /// Returns this so a caller can set the type and start the request in one expression, as
        /// NetworkManager does.
        /// </summary>
        public NetworkImp setRequestType(int type)
        {
            this._requestType = type;
            return this;
        }

        /// <summary>
        /// 账户请求
        /// </summary>
        public const int TYPE_REQUEST_ACCOUNT = 1;

        /// <summary>
        /// 商店请求
        /// </summary>
        public const int TYPE_REQUEST_SHOP = 2;

        /// <summary>
        /// 钱包请求
        /// </summary>
        public const int TYPE_REQUEST_WALLET = 3;

        /// <summary>
        /// 业务请求
        /// </summary>
        public const int TYPE_REQUEST_BUSINESS = 4;

        /// <summary>
        /// 登录的appid
        /// </summary>
        public const String LOGIN_APPID = "appid";

        /// <summary>
        /// 钱包的appid
        /// </summary>
        public const String WALLET_APPID = "Appid";

        /// <summary>
        /// These are header names whose values come from HttpUtils.getHeaderSid and getHeaderSig;
        /// LOGIN_APPID and WALLET_APPID differ only in letter case and are chosen per request type.
        /// </summary>
        public const String SID = "sid";

        public const String SIG = "sig";

        #endregion

        #region  公开方法
        /// <summary>
        /// An empty or null url is logged and the callback is never invoked, so a caller waiting on
        /// it gets no reply at all.
        /// </summary>
        public void Get<T>(string url, Dictionary<string, object> paramaters, Action<T> callback)
        {
            if (string.IsNullOrEmpty(url))
            {
                Debug.Log("网络请求地址为空");
                return;
            }
            // A null paramaters dictionary leaves the url unchanged; see ConstructorUrl for the
            // query format.
            string resultUrl = ConstructorUrl(url, paramaters);
            UiCoroutine.Instance.StartCoroutine(this._GET(resultUrl, callback));
        }

        public void Post<T>(string url, Dictionary<string, object> paramaters, Action<T> callback)
        {
            if (string.IsNullOrEmpty(url))
            {
                Debug.Log("网络请求地址为空");
                return;
            }
            // Body encoding is left to _POST, which picks it from _requestType.
            UiCoroutine.Instance.StartCoroutine(this._POST(url, paramaters, callback));
        }



        /// <summary>
        /// In this form variant the values must already be strings, and _requestType is not read,
        /// so the login headers are sent whatever type was set.
        /// </summary>
        public void PostString<T>(string url, Dictionary<string, string> paramaters, Action<T> callback)
        {
            if (string.IsNullOrEmpty(url))
            {
                Debug.Log("网络请求地址为空");
                return;
            }

            UiCoroutine.Instance.StartCoroutine(this._POSTString(url, paramaters, callback));
        }




        public void LoadImg<T>(string url, ImageLoaderType imageLoaderType, Action<T, string> callback) where T : class
        {

            // Loading into typed targets is handed entirely to the shared HttpImageLoader
            // instance, and no URL check is made here.
            SingleTon<HttpImageLoader>.Instance.LoadImg<T>(url, imageLoaderType, callback, null);
        }

        public void LoadImg(string url, Image src)
        {

            // No texture callback is passed. The sprite is set on src when the download succeeds,
            // and an empty url ends the coroutine at once.
            UiCoroutine.Instance.StartCoroutine(this._LoadImg(url, null, src));
        }

        #endregion


        #region  私有方法

        private IEnumerator _GET<T>(string url, Action<T> callback)
        {
            // A UnityWebRequest created from a URL alone uses GET. The buffer handler is needed so
            // downloadHandler.text can be read afterwards.
            using (UnityWebRequest request = new UnityWebRequest(url))
            {
                request.downloadHandler = new DownloadHandlerBuffer();
                yield return request.SendWebRequest();
                // A transport error is checked before the status code, so a failed connection
                // never reaches the 200 test.
                if (request.error != null)
                {
                    Debug.Log("url = " + url + "请求出错" + request.error);
                    this.HandleConnectFaile<T>(request, callback);
                }
                else if (request.responseCode == SUCCESS_CODE)
                {
                    this.HandlerSuccessData<T>(request, callback);

                }
                else
                {
                    Debug.Log("response code" + request.responseCode + " mesage" + request.error);
                    this.HandleConnectFaile<T>(request, callback);
                }
                this.CollectRequest(request);
            }
        }

        private IEnumerator _POSTString<T>(string url, Dictionary<string, string> paramaters, Action<T> callback)
        {

            Dictionary<string, string> headers = new Dictionary<string, string>();

            headers.Clear();

            string clientId = SingleTon<BusinessSDK>.Instance.clientId;
            headers.Add(LOGIN_APPID, clientId);
            headers.Add(SID, HttpUtils.getHeaderSid());
            headers.Add(SIG, HttpUtils.getHeaderSig());



            // UnityWebRequest.Post with a string dictionary form-encodes the fields into the body,
            // and the Content-Type set next restates that encoding.
            UnityWebRequest request = UnityWebRequest.Post(url, paramaters);

            request.SetRequestHeader("Content-Type", "application/x-www-form-urlencoded");
            if (headers.Count > 0)
            {
                foreach (var header in headers)
                {
                    request.SetRequestHeader(header.Key, header.Value);
                }
            }




            using (request)
            {
                yield return request.SendWebRequest();
                if (request.error != null)
                {
                    Debug.Log("url = " + url + "请求出错" + request.error);
                    this.HandleConnectFaile<T>(request, callback);
                }
                else if (request.responseCode == SUCCESS_CODE)
                {
                    this.HandlerSuccessData<T>(request, callback);

                }
                else
                {
                    Debug.Log("response code" + request.responseCode + " mesage" + request.error);
                    this.HandleConnectFaile<T>(request, callback);
                }
                this.CollectRequest(request);
            }
        }

        private IEnumerator _POST<T>(string url, Dictionary<string, object> paramaters, Action<T> callback)
        {

            Dictionary<string, string> headers = new Dictionary<string, string>();

            UnityWebRequest request = null;

            // Account requests send the parameters as JSON text with the login appid, sid and sig
            // headers.
            if (_requestType == TYPE_REQUEST_ACCOUNT)
            {
                headers.Clear();

                String clientId = SingleTon<BusinessSDK>.Instance.clientId;

                headers.Add(LOGIN_APPID, clientId);
                headers.Add(SID, HttpUtils.getHeaderSid());
                headers.Add(SIG, HttpUtils.getHeaderSig());
                String json = JsonConvert.SerializeObject(paramaters);
                byte[] bytes = Encoding.Default.GetBytes(json);


                request = new UnityWebRequest(url)
                {
                    uploadHandler = new UploadHandlerRaw(bytes),
                    downloadHandler = new DownloadHandlerBuffer(),
                    method = "POST",
                };
                request.SetRequestHeader("Content-Type", "application/x-www-form-urlencoded");
            }
            else
            {

                headers.Clear();

                byte[] requestData = null;

                String clientId = SingleTon<BusinessSDK>.Instance.clientId;
                // Wallet and shop bodies come from their HttpUtils ParamaterEncript helpers and
                // carry the Appid header; business bodies are encrypted with no appid header.
                if (_requestType == TYPE_REQUEST_WALLET)
                {
                    requestData = HttpUtils.WalletApiRequestParamaterEncript(paramaters);
                    headers.Add(WALLET_APPID, clientId);
                }
                else if (_requestType == TYPE_REQUEST_SHOP)
                {
                    headers.Add(WALLET_APPID, clientId);
                    requestData = HttpUtils.ShopApiRequestParamaterEncript(paramaters);

                }
                else if (_requestType == TYPE_REQUEST_BUSINESS)
                {
                    requestData = HttpUtils.BusinessApiRequestParamaterEncript(paramaters);
                }

                request = new UnityWebRequest(url)
                {
                    uploadHandler = new UploadHandlerRaw(requestData),
                    downloadHandler = new DownloadHandlerBuffer(),
                    method = "POST",
                };

                request.SetRequestHeader("Content-Type", "text/plain");
            }
            // Headers for either branch are applied here, before sending, because a
            // UnityWebRequest no longer accepts header changes once it has been sent.
            if (headers.Count > 0)
            {
                foreach (var header in headers)
                {
                    request.SetRequestHeader(header.Key, header.Value);
                }
            }
            using (request)
            {
                yield return request.SendWebRequest();
                if (request.error != null)
                {
                    Debug.Log("url = " + url + "请求出错" + request.error);
                    this.HandleConnectFaile<T>(request, callback);
                }
                else if (request.responseCode == SUCCESS_CODE)
                {
                    this.HandlerSuccessData<T>(request, callback);
                }
                else
                {
                    Debug.Log("response code" + request.responseCode + " mesage" + request.error);
                    this.HandleConnectFaile<T>(request, callback);
                }
                this.CollectRequest(request);
            }
        }

        private IEnumerator _LoadImg(string url, Action<Texture> result, Image image)

        {
            // An empty url ends the coroutine with no log and no callback.
            if (string.IsNullOrEmpty(url))
            {
                yield break;
            }
            using (UnityWebRequest request = UnityWebRequestTexture.GetTexture(url))
            {
                yield return request.SendWebRequest();
                // On failure only a log line is written; result and image are left untouched.
                if (request.isNetworkError || request.isHttpError)
                {
                    Debug.Log("图片加载失败" + request.error);
                }
                else
                {
                    Texture2D texture = DownloadHandlerTexture.GetContent(request);
                    if (result != null && texture != null)
                    {
                        result(texture);
                    }
                    if (image != null && texture != null)
                    {
                        // The sprite spans the whole texture and uses Vector2.zero, the
                        // bottom-left corner, as its pivot.
                        image.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero);
                    }
                    this.CollectRequest(request);
                }
            }
        }

        /// <summary>
        /// 处理请求数据
        /// </summary>
        private void HandlerSuccessData<T>(UnityWebRequest request, Action<T> callback)
        {
            // An empty body on a 200 reply is treated as a failure, so the callback receives
            // default(T) instead of a parsed object.
            if (string.IsNullOrEmpty(request.downloadHandler.text))
            {
                Debug.Log("url = " + request.url + "请求成功 数据解析出错");
                this.HandleConnectFaile(request, callback);
                return;
            }

            if (request.downloadHandler == null)
            {
                this.HandleConnectFaile(request, callback);
                return;
            }

            String json = request.downloadHandler.text;
            Debug.Log("请求成功 " + request.url);
            // If the body is not valid JSON for T, DeserializeObject throws here, inside the
            // coroutine, and the callback is not invoked.
            callback(JsonConvert.DeserializeObject<T>(json));

        }

        private void HandleConnectFaile<T>(UnityWebRequest request, Action<T> callback)
        {
            // For a reference type T this is null, so callers must check the argument before using
            // it.
            callback?.Invoke(default(T));
        }


        /// <summary>
        /// 组合url和参数
        /// </summary>
        private string ConstructorUrl(string url, Dictionary<string, object> paramaters)
        {
            // Example: url u with a=1 then b set to "x y" gives u?a=1&b=x%20y&. Each value goes
            // through Convert.ToString and then Uri.EscapeDataString, keys are appended as given,
            // and a trailing ampersand remains. An empty dictionary gives u?.
            if (paramaters == null)
            {
                return url;
            }
            StringBuilder builder = new StringBuilder(url);
            builder.Append("?");
            foreach (KeyValuePair<string, object> p in paramaters)
            {
                builder.Append(p.Key + "=" + Uri.EscapeDataString(Convert.ToString(p.Value)) + "&");
            }
            return builder.ToString();
        }


        /// <summary>
        /// post组合form
        /// </summary>
        private WWWForm ConstructorForm(Dictionary<string, string> paramaters)
        {
            WWWForm form = new WWWForm();
            foreach (var p in paramaters)
            {
                form.AddField(p.Key, p.Value);
            }
            return form;
        }

        /// <summary>
        /// 回收资源
        /// </summary>
        private void CollectRequest(UnityWebRequest request)
        {
            // Dispose releases the request's native resources; a null request is ignored.
            if (request != null)
            {
                request.Dispose();
                request = null;
            }
        }
        #endregion
    }
}
