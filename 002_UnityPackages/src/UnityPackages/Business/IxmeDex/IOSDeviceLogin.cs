/*
 * Sends the device register and device login requests. Each builds a form map of did, a key or
 * sign from HttpUtils, the device type, and extra set to getuser. It posts the map through
 * NetworkManager.PostString with TYPE_REQUEST_ACCOUNT, so the account headers are attached. The
 * callback receives the parsed HttpResult<DataBean>, or the default value on failure.
 */
using System;
using System.Collections.Generic;
using UnityPackages.Business.CmNetwork;

namespace UnityPackages.Business.IxmeDex
{
    public class IOSDeviceLogin
    {
        public const string DID = "did";
        public const string KEY = "key";
        public const string SIGN = "sign";
        public const string TYPE = "type";
        public const string EXTRA = "extra";
        public const string SSO_TOKEN = "sso_token";
        public const string GETUSER = "getuser";

        /// <summary>
        /// Registration sends key where login sends sign; otherwise the two form maps match.
        /// </summary>
        public static void DeviceRegist(Action<HttpResult<DataBean>> action)
        {
            Dictionary<string, string> map = new Dictionary<string, string>();
            map.Add(DID, HttpUtils.GetLoginDid());
            map.Add(KEY, HttpUtils.GetLoginKey());
            map.Add(TYPE, Constant.DEVICE_TYPE_ANDROID);
            map.Add(EXTRA, GETUSER);
            SingleTon<NetworkManager>.Instance.PostString(NetworkImp.TYPE_REQUEST_ACCOUNT, "https://xproxy.example/6/cgi/device_register", map, action);
        }

        public static void login(Action<HttpResult<DataBean>> action)
        {
            Dictionary<string, string> map = new Dictionary<string, string>();
            map.Add(DID, HttpUtils.GetLoginDid());
            map.Add(SIGN, HttpUtils.GetLoginSign());
            map.Add(TYPE, Constant.DEVICE_TYPE_ANDROID);
            map.Add(EXTRA, GETUSER);
            SingleTon<NetworkManager>.Instance.PostString(NetworkImp.TYPE_REQUEST_ACCOUNT, "https://xproxy.example/6/cgi/device_login", map, action);
        }

    }
}
