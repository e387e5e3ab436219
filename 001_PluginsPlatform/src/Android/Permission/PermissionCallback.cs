/*
 * Lets Java call back into C#: the proxy stands for the named Java interface and forwards each
 * result code to a C# delegate.
 */
using UnityEngine;

namespace Plugins.Platform.Android.Permission
{
    public class PermissionCallback : AndroidJavaProxy
    {
        private const string AndroidPermissionCallback = "com.renmeza.wrapper.CMPermissionSDK$ICallback";
        private readonly OnCallback _callback;

        public PermissionCallback(OnCallback callback) : base(AndroidPermissionCallback)
        {
            _callback = callback;
        }

        /// <summary>
        /// 申请权限回调
        /// </summary>
        public void onCallback(int resultCode)
        {
            // Java finds this method by name, so renaming onCallback breaks delivery of the result
            // code.
            _callback.Invoke(resultCode);
        }

        public delegate void OnCallback(int resultCode);
    }
}
