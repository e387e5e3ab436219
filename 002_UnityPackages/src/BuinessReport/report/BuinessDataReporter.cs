/*
 * Assembles one ad report request and sends it. setData stores a public-data header and a list of
 * items, then DoReport joins the header's report string with an "&attach=[...]" JSON array of the
 * items. A coroutine then POSTs that text to the fixed collection host. Callers must call setData
 * before DoReport, because a missing header makes DoReport send nothing. Each reporter holds its
 * own header and items, and the outcome of the request is only logged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using BusinessReport.bean;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Networking;
using UnityPackages.Business.CmNetwork;
namespace BuinessReport.report
{
    public class BuinessDataReporter
    {

        private const string CONTENT_TYPE = "Content-Type";//请求头属性名
        private const string CONTENT_TYPE_FORM = "application/x-www-form-urlencoded";//表单类型

        private const string HOST_INTERNAL = "https://collect.adtrack.example/rp/";

        #region 上报协议相关

        /// <summary>
        /// AdBusinessRptAdapter passes this as the request version when it builds third-party
        /// report data.
        /// </summary>
        public const int PROTOCAL_VERSION = 26;

        #endregion

        protected BuinessPublicData mPublic;
        protected List<BuinessDataItem> mItems;
        private bool isViewPagerRp;
        
        /// <summary>
        /// Wraps the single item in a fresh list, replacing any items set earlier.
        /// </summary>
        public void setData(BuinessDataItem item,BuinessPublicData publicData)
        {
            this.mPublic = publicData;
            this.mItems = new List<BuinessDataItem>();
            this.mItems.Add(item);
        }

        /// <summary>
        /// Keeps a reference to the caller's list rather than a copy, so items added to it before
        /// DoReport are included in the post.
        /// </summary>
        public void setData(List<BuinessDataItem> items,BuinessPublicData publicData)
        {
            this.mPublic = publicData;
            this.mItems = items;
        }

        /// <summary>
        /// Returns null when there are no items. Otherwise two items give
        /// "&amp;attach=[{...},{...}]", with commas only between entries because isBegin skips the
        /// first one.
        /// </summary>
        private string getDatas()
        {
            if (mItems == null || mItems.Count == 0)
            {
                return null;
            }
            StringBuilder sb = new StringBuilder();
            sb.Append("&attach=[");
            bool isBegin = true;
            foreach (BuinessDataItem item in mItems)
            {
                if (isBegin) 
                {
                    isBegin = false;
                }
                else
                {
                    sb.Append(",");
                }
                sb.Append(item.toReportString());
            }

            sb.Append ("]");
            return sb.ToString ();
        }

        public void setIsViewPagerRp(bool isViewPagerRp)
        {
            this.isViewPagerRp = isViewPagerRp;
        }

        private string getUploadUrl()
        {
            return HOST_INTERNAL;
        }

        public void DoReport()
        {
            // Without a header nothing is posted, even if items were set.
            if (mPublic == null)
            {
                return;
            }
            // With no items, data is null and string concatenation treats null as empty, so only
            // the header's report string is sent.
            String header = mPublic.toReportString();
            String data = getDatas();

            _RequestByPost(this.getUploadUrl(), header + data);
        }

        void _RequestByPost(string url, string data)
        {
            // The coroutine runs on the UiCoroutine instance, so DoReport returns before the
            // request completes and callers never see the result.
            UiCoroutine.Instance.StartCoroutine(_POST(url, data));
        }
        
        //发送post请求
        IEnumerator _POST(string url, string data)
        {
            // The using block disposes the request after the send finishes, whichever branch below
            // logs.
            using (var request = new UnityWebRequest(url, "POST") { uploadHandler = new UploadHandlerRaw(Encoding.UTF8.GetBytes(data)) })
            {
                //设置当前请求头  属性为“Content-Type”，值为“application/x-www-form-urlencoded”
                request.SetRequestHeader(CONTENT_TYPE, CONTENT_TYPE_FORM);
                yield return request.SendWebRequest();
                // A set error string is logged first; otherwise any status other than exactly 200
                // is logged, including other 2xx codes.
                if (request.error != null)
                {
                    Debug.Log("url = " + url + "请求出错" + request.error);
                }
                else if (request.responseCode != 200)
                {
                    Debug.Log("response code" + request.responseCode + " mesage" + request.error);
                }
            }
        }
        
        //处理成功的数据
        void HandlerSuccessData<T>(UnityWebRequest request, System.Action<T> callback)
        {
            // Empty response text is logged and skipped. Otherwise the text is deserialized as T
            // with Json.NET and handed to the callback, and malformed JSON throws to the caller.
            if (string.IsNullOrEmpty(request.downloadHandler.text))
            {
                Debug.Log("url = " + request.url + "请求成功 数据解析出错");
                return;
            }
            if (request.downloadHandler != null)
            {
                string json = request.downloadHandler.text;
                Debug.Log("请求成功 " + json);
                T data = JsonConvert.DeserializeObject<T>(json);
                callback(data);
            }
        }
    }
    
   
}
