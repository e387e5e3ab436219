/*
 * Logs a device in against the account service. Regist posts the device id, key, type and extra to
 * the register URL. DeviceLogin waits for that reply, ignores its result, then posts the id and
 * sign to the login URL. A successful reply with data saves sid and ssoToken through
 * UserInfoManager and reports the user info; every other outcome reports false and null. The
 * WeChat, QQ and phone methods only log a message.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityPackages.Business.CmNetwork;
using UnityPackages.Business.IxmeDex;

namespace UnityPackages.Business.CmLogic
{
    // 设备登录：先注册设备（已注册也继续），再登录，保存sid和token
    public class BusinessLoginImp : IBusinessLogin
    {
        public void Init()
        {
        }

        public void regist()
        {
            // Fire and forget: the registration result is discarded.
            Regist(result => { });
        }

        public void DeviceLogin(Action<bool, UserInfoBean> action)
        {
            // Login runs whatever the registration result, so an already registered device still
            // logs in.
            Regist(registResult => Login(action));
        }

        public void WeichatLogin()
        {
            Debug.Log("BusinessLogin WeichatLogin not supported");
        }

        public void QQLogin()
        {
            Debug.Log("BusinessLogin QQLogin not supported");
        }

        public void PhoneLogin()
        {
            Debug.Log("BusinessLogin PhoneLogin not supported");
        }

        private void Regist(Action<HttpResult<DataBean>> action)
        {
            Dictionary<string, string> map = new Dictionary<string, string>();
            map.Add(IOSDeviceLogin.DID, HttpUtils.GetLoginDid());
            map.Add(IOSDeviceLogin.KEY, HttpUtils.GetLoginKey());
            // The register and login requests both send DEVICE_TYPE_ANDROID as the type.
            map.Add(IOSDeviceLogin.TYPE, Constant.DEVICE_TYPE_ANDROID);
            map.Add(IOSDeviceLogin.EXTRA, IOSDeviceLogin.GETUSER);
            SingleTon<NetworkManager>.Instance.PostString(NetworkImp.TYPE_REQUEST_ACCOUNT, HttpConst.DEVICE_REGIST_URL, map, action);
        }

        private void Login(Action<bool, UserInfoBean> action)
        {
            Dictionary<string, string> map = new Dictionary<string, string>();
            map.Add(IOSDeviceLogin.DID, HttpUtils.GetLoginDid());
            // Login sends a sign where registration sends a key.
            map.Add(IOSDeviceLogin.SIGN, HttpUtils.GetLoginSign());
            map.Add(IOSDeviceLogin.TYPE, Constant.DEVICE_TYPE_ANDROID);
            map.Add(IOSDeviceLogin.EXTRA, IOSDeviceLogin.GETUSER);
            SingleTon<NetworkManager>.Instance.PostString<HttpResult<DataBean>>(NetworkImp.TYPE_REQUEST_ACCOUNT, HttpConst.DEVICE_LOGIN_URL, map, result =>
            {
                // A null response, a ret other than the success code, or missing data all count as
                // failure.
                if (result == null || result.ret != HttpCode.CODE_REQUEST_SUCCESS || result.data == null)
                {
                    action?.Invoke(false, null);
                    return;
                }

                UserInfoManager.saveLoginInfo(result.data.sid, result.data.ssoToken);
                // Success is reported even when extra is missing; the user info is then null.
                action?.Invoke(true, result.data.extra?.userInfo);
            });
        }
    }
}
