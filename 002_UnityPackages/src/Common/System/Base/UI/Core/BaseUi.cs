/*
 * Base component for UI forms driven by UiManager, which passes arguments in through Arguments and
 * calls the lifecycle hooks. OnInitUi runs once after the first load, OnFreezeUi when a HideOther
 * form covers this one, OnReDesplayUi when it is shown again, OnHideUi when it is cached and
 * OnDestroyUi when it is closed for good.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Common.System.Base.UI.Core
{
    public abstract class BaseUi : MonoBehaviour
    {
        public UIFormShowMode showMode;

        /// <summary>
        /// When true, UiManager detaches the form from its parent canvas after opening, instead of
        /// resetting its local position to zero.
        /// </summary>
        [Header("是否独有canvas")]
        public bool isNewCanvas = false;

        /// <summary>
        /// 参数容器
        /// </summary>
        public Dictionary<string, object> Arguments { protected get; set; } = new Dictionary<string, object>();
        
        /// <summary>
        /// 生命周期，初始化
        /// 把申请出来的一些对象挂载到 脚本热更文件
        /// </summary>
        public abstract void OnInitUi();
        
        protected T GetParam<T>(string key, T defaultValue = default, bool removeAfterGet = false)
        {
            if (Arguments == null || !Arguments.ContainsKey(key))
            {
                return defaultValue;
            }

            // The cast throws InvalidCastException when the stored value is not a T; a null
            // Arguments or a missing key returns defaultValue instead.
            var val = (T) Arguments[key];
            if (removeAfterGet)
            {
                Arguments.Remove(key);
            }

            return val;
        }

        /// <summary>
        /// 生命周期，当界面隐藏时调用
        /// </summary>
        public virtual void OnHideUi()
        {

        }

        /// <summary>
        /// 当界面不可触摸，可见，被其他新界面覆盖
        /// </summary>
        public virtual void OnFreezeUi()
        {

        }

        /// <summary>
        /// 生命周期，当隐藏界面再次显示时调用
        /// </summary>
        public virtual void OnReDesplayUi()
        {

        }

        /// <summary>
        /// 生命周期，当界面销毁时调用
        /// </summary>
        public virtual void OnDestroyUi()
        {
            // Unity's bool conversion is false for an object that has already been destroyed, so a
            // second call does nothing.
            if (gameObject)
                Destroy(gameObject);
        }
    }
}
