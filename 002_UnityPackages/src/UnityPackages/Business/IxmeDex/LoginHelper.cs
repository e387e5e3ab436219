/*
 * Wraps the Java MainActivity object used for WeChat login. The constructor gives it the current
 * Unity activity through initContext. setLoginCallBack registers a C# IUnityLoginCallBack with
 * Java by wrapping it in an AndroidJavaProxy, which forwards each success or failure report from
 * Java to that callback.
 */
using System;
using UnityEngine;

namespace UnityPackages.Business.IxmeDex
{
    /// <summary>
    /// 登录SDK辅助类
    /// </summary>
    public class LoginHelper
    {
        private static string defaultDirectory;

        /// 引用AndroidJavaObject类
        private readonly AndroidJavaObject javaObject;

        /// the java Class.
        [SerializeField] private AndroidJavaClass mJc;

        /// <summary>
        /// the java currentActivity Object.
        /// </summary>
        [SerializeField] private AndroidJavaObject mCurrentActivity;

        /// <summary>
        /// LoginHelper的构造函数
        /// </summary>
        public LoginHelper()
        {
            Debug.Log("LoginHelper LoginHelper() ");
            mJc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            mCurrentActivity = mJc.GetStatic<AndroidJavaObject>("currentActivity");

            javaObject = new AndroidJavaObject("com.logic.MainActivity");
            javaObject.Call("initContext", mCurrentActivity);
        }

        /// <summary>
        /// Android原生方法的回调监听器
        /// </summary>
        private ListenerAdapter mListenerAdapter;

        public interface IUnityLoginCallBack
        {
            void weChatLoginSuccess(string userInfoJsonString);

            void weChatLoginFailed();
        }

        /// <summary>
        /// 设置CallBack回调，请在登录微信之前调用
        /// </summary>
        /// <param name="unityLoginCallBack">unityLoginCallBack</param>
        public void setLoginCallBack(IUnityLoginCallBack unityLoginCallBack)
        {
            // A null callback leaves any adapter registered earlier in place.
            if (unityLoginCallBack == null)
            {
                return;
            }

            // The adapter is kept in mListenerAdapter so the C# object passed to Java stays
            // referenced by this helper.
            mListenerAdapter = new ListenerAdapter(unityLoginCallBack);
            javaObject.Call("setUnityLoginCallBack", mListenerAdapter);
        }


        private class ListenerAdapter : AndroidJavaProxy
        {
            private readonly IUnityLoginCallBack mUnityLoginCallBack;

            /// <summary>
            /// The base constructor names the Java interface this proxy implements; the string must
            /// match that interface's full name on the Java side.
            /// </summary>
            public ListenerAdapter(IUnityLoginCallBack unityLoginCallBack) : base(
                "com.logic.interfaces.unity.IUnityLoginCallBack")
            {
                mUnityLoginCallBack = unityLoginCallBack;
            }

            /// <summary>
            /// Java calls reach these private methods by name through AndroidJavaProxy, so their
            /// names and parameters must match the Java interface.
            /// </summary>
            private void weChatLoginSuccess(string userInfoJsonString)
            {
                mUnityLoginCallBack.weChatLoginSuccess(userInfoJsonString);
            }

            private void weChatLoginFailed()
            {
                mUnityLoginCallBack.weChatLoginFailed();
            }
        }
    }
}
