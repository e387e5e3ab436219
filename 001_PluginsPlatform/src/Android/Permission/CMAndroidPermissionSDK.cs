/*
 * Wraps one Java permission object, fetched once through its static getInstance, and sends check
 * or request calls for arrays of permission ids together with the current activity.
 */
using Plugins.Platform.Wrapper;
using UnityEngine;

namespace Plugins.Platform.Android.Permission
{
    public class CMAndroidPermissionSDK
    {
        private const string AndroidPermissionSdk = "com.renmeza.wrapper.CMPermissionSDK";

        private readonly AndroidJavaObject _permissionJavaObject;

        private CMAndroidPermissionSDK()
        {
            var androidJavaClass = new AndroidJavaClass(AndroidPermissionSdk);
            _permissionJavaObject = androidJavaClass.CallStatic<AndroidJavaObject>("getInstance");
        }

        public static CMAndroidPermissionSDK GetInstance()
        {
            return Holder.Instance;
        }

        public bool Request(int[] ids, PermissionCallback.OnCallback callback)
        {
            // A new proxy is built for each request, so each call's result code reaches only the
            // delegate passed with that call; the returned bool comes straight from Java.
            return _permissionJavaObject.Call<bool>("request",
                AndroidContextUtils.GetCurrentActivityContext(),
                ids,
                new PermissionCallback(callback));
        }

        public bool Check(int[] ids)
        {
            return _permissionJavaObject.Call<bool>("check",
                AndroidContextUtils.GetCurrentActivityContext(),
                ids);
        }

        /// <summary>
        /// Lazy holder: Instance is created when this nested type is initialized, no later than the
        /// first GetInstance call.
        /// </summary>
        private static class Holder
        {
            public static readonly CMAndroidPermissionSDK Instance = new CMAndroidPermissionSDK();
        }
    }
}
