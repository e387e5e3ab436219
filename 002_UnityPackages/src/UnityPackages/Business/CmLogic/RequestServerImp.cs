/*
 * Passes POST and GET calls, with their parameters and typed callback, on to the shared
 * NetworkManager instance; only POST carries a request type. The public pair requires T to derive
 * from BaseResultBean, while PostForData takes any T by asking for an HttpResult<T> and unwrapping
 * it.
 */
using System;
using System.Collections.Generic;
using UnityPackages.Business.CmModel;
using UnityPackages.Business.CmNetwork;

namespace UnityPackages.Business.CmLogic
{
    public class RequestServerImp : IRequestServer
    {
        public void PostRequest<T>(int requestType, string url, Dictionary<string, object> paramaters, Action<T> callback) where T : BaseResultBean
        {
            SingleTon<NetworkManager>.Instance.Post(requestType, url, paramaters, callback);
        }

        public void GetRequest<T>(string url, Dictionary<string, object> paramaters, Action<T> callback) where T : BaseResultBean
        {
            SingleTon<NetworkManager>.Instance.Get(url, paramaters, callback);
        }

        // 钱包、商店接口：返回HttpResult，ret成功时回调data，否则回调默认值
        internal static void PostForData<T>(int requestType, string url, Dictionary<string, object> paramaters, Action<T> callback)
        {
            // The caller cannot tell a failed request from a successful one whose data is empty.
            // For a reference-type T both arrive as null, and for a value type such as int both
            // arrive as 0.
            SingleTon<NetworkManager>.Instance.Post<HttpResult<T>>(requestType, url, paramaters,
                result => callback(result != null && result.ret == HttpCode.CODE_REQUEST_SUCCESS ? result.data : default(T)));
        }
    }
}
