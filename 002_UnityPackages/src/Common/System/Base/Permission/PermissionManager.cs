/*
 * Base for platform permission handling. Request first asks Check whether the scene's permissions
 * are already granted, and only falls through to the platform's RequestInternal when they are not.
 * GetPermissionBeans maps a scene to its permission IDs. Results reach callers through OnFinished
 * as one of the three Result constants. Get always builds the Android manager.
 */
using System;
using System.Collections.Generic;

namespace Common.System.Base.Permission
{
    public abstract class PermissionManager
    {
        public const Int32 ResultSuccessful = 1;
        public const Int32 ResultFailed = 2;
        public const Int32 ResultCancel = 3;

        public static class PermissionCode
        {
            /// <summary>
            /// Reuses the alarm-clock scene constant, so this permission code and that scene share
            /// one value.
            /// </summary>
            public const Int32 PERMISSION_ALERT_WINDOW = PermissionScene.SceneAlarmClock;
        }

        public delegate void OnFinished(Int32 code);

        /// <summary>
        /// Scene-to-permission table read by the base GetPermissionBeans; the Android override
        /// queries Java instead and never reads it.
        /// </summary>
        protected readonly Dictionary<Int32, Int32[]> Permissions = new Dictionary<Int32, Int32[]>();

        /// <summary>
        /// 请求权限
        /// </summary>
        /// <param name="scene">场景</param>
        /// <param name="onFinished">回调</param>
        /// <returns>返回值,可能会有两个不同的含义
        /// 1. 直接返回ResultSuccessful状态:
        /// 当前场景不需要申请权限或者已经获得权限
        /// 2. 返回false:
        /// 当前场景所需权限已在弹窗中授权,返回false并且通过onFinished回调返回结果
        /// </returns>
        protected abstract Boolean RequestInternal(Int32 scene, OnFinished onFinished);

        public abstract Boolean Check(Int32 scene);

        /// <summary>
        /// 请求权限
        /// </summary>
        /// <param name="scene">场景</param>
        /// <param name="onFinished">回调</param>
        /// <returns>返回值,可能会有两个不同的含义
        /// 1. 直接返回ResultSuccessful状态(onFinished也会立即回调):
        /// 当前场景不需要申请权限或者已经获得权限
        /// 2. 返回false:
        /// 当前场景所需权限已在弹窗中授权,返回false并且通过onFinished回调返回结果
        /// </returns>
        public Boolean Request(Int32 scene, OnFinished onFinished)
        {
            // When Check passes, success is reported synchronously and true is returned without
            // showing any prompt.
            if (Check(scene))
            {
                onFinished?.Invoke(ResultSuccessful);
                return true;
            }
            return RequestInternal(scene, onFinished);
        }

        public virtual Int32[] GetPermissionBeans(Int32 scene)
        {
            // The dictionary indexer throws KeyNotFoundException for a scene that was never added.
            return Permissions[scene];
        }

        /// <summary>
        /// 获取权限manager对象
        /// </summary>
        /// <returns></returns>
        public static PermissionManager Get()
        {
            // Always returns the Android manager, whatever the platform, since the iOS class is
            // abstract.
            return new AndroidPermissionManager();
        }
    }

    public struct PermissionBean
    {
        public Int32 Id;
        public String Name;

        public PermissionBean(Int32 id, String name)
        {
            Id = id;
            Name = name;
        }
    }
}
