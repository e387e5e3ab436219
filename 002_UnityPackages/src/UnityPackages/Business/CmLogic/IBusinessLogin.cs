/*
 * Login entry points; only DeviceLogin reports back, passing a success flag and user info to its
 * callback.
 */
using System;
using UnityPackages.Business.IxmeDex;

namespace UnityPackages.Business.CmLogic
{
    public interface IBusinessLogin
    {
        void Init();

        void regist();

        void DeviceLogin(Action<bool, UserInfoBean> action);

        void WeichatLogin();

        void QQLogin();

        void PhoneLogin();
    }
}
