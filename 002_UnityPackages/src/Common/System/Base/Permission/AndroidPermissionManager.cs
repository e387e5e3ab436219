/*
 * Android version of the permission flow: each scene ID is turned into an array of permission IDs
 * by a static Java helper method, and checking and requesting are passed to the native permission
 * SDK singleton.
 */
using System;
using UnityEngine;
using Plugins.Platform.Android.Permission;

namespace Common.System.Base.Permission
{
    class AndroidPermissionManager : PermissionManager
    {
        protected override Boolean RequestInternal(Int32 scene, OnFinished onFinished)
        {
            var permissions = GetPermissionBeans(scene);
            // A null array means the scene needs no permissions, so success is reported to the
            // caller at once.
            if (permissions == null)
            {
                onFinished?.Invoke(ResultSuccessful);
                return false;
            }

            // The SDK's result code is passed on to onFinished, and the SDK's return value becomes
            // this method's result.
            return CMAndroidPermissionSDK.GetInstance().Request(permissions, code => onFinished?.Invoke(code));
        }

        public override Boolean Check(Int32 scene)
        {
            var permissions = GetPermissionBeans(scene);
            return permissions == null
                ? true
                : CMAndroidPermissionSDK.GetInstance().Check(permissions);
        }

        public override Int32[] GetPermissionBeans(Int32 scene)
        {
            // The Java class handle is disposed when the method returns, and a new one is created
            // on each call.
            using var jClass = new AndroidJavaClass("com.renmeza.common.permission.PermissionUtils");
            return jClass.CallStatic<Int32[]>("getPermissionsBySceneId", scene);
        }
    }
}
