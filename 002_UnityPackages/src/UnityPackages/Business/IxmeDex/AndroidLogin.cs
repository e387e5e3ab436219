/*
 * Bridges Unity to the Android login side through JNI. initAndroidDeviceLoginData first builds the
 * Java MainActivity object and hands it the Unity activity and the four login constants. It then
 * reads the channel id, Android id and version name from Java and saves each through
 * LoginParameterManager into PlayerPrefs.
 */
using UnityEngine;

namespace UnityPackages.Business.IxmeDex
{
    public class AndroidLogin
    {
        public static readonly string WE_CHAT_APP_ID = "YOUR_WECHAT_APP_ID"; // 登录sdk配置的微信APPID
        public static readonly string LOGIN_SDK_APPID = "YOUR_LOGIN_SDK_APPID"; // 登录sdk配置的APPID
        public static readonly string LOGIN_SDK_APPSALT = "YOUR_LOGIN_SDK_APPSALT"; // 登录sdk配置的APPSALT
        public static readonly string APPLICATION_ID = "com.example.mate"; // 登录sdk配置的包名

        private AndroidJavaClass mJc; // Android Java类，用于获取Unity当前的Activity
        private AndroidJavaObject mCurrentActivity; // Android Java对象，用于获取Unity当前的Activity
        private AndroidJavaObject mActivity; // Android Java运行时对象
        private LoginHelper mLoginHelper; // 登录辅助类


        public void initAndroidDeviceLoginData()
        {
            Debug.Log("Login init");
            // This must run first, because each setter below returns without doing anything while
            // mActivity is null.
            initAndroidActivity();
            setAndroidChannelId();
            setAndroidId();
            setAndroidVersionName();

        }


        private void initAndroidActivity()
        {
            mJc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            // The running activity is passed through initContext before LoginPublicParameterInit
            // and before any of the getters below are called.
            mCurrentActivity = mJc.GetStatic<AndroidJavaObject>("currentActivity");
            mActivity = new AndroidJavaObject("com.logic.MainActivity");
            mActivity.Call("initContext", mCurrentActivity);
            mActivity.Call("LoginPublicParameterInit", WE_CHAT_APP_ID, LOGIN_SDK_APPID, LOGIN_SDK_APPSALT, APPLICATION_ID);
        }


        private void setAndroidId()
        {
            if (mActivity == null)
            {
                return;
            }
            // Call<string> runs the Java getter synchronously and the returned text is saved to
            // PlayerPrefs; the setter drops an empty result.
            LoginParameterManager.setAndroidId(mActivity.Call<string>("getAndroidId"));
        }


        private void setAndroidChannelId()
        {
            if (mActivity == null)
            {
                return;
            }
            LoginParameterManager.setAndroidChannelId(mActivity.Call<string>("getAndroidChannelId"));
        }



        private void setAndroidVersionName()
        {
            if (mActivity == null)
            {
                return;
            }
            LoginParameterManager.setAndroidVersionName(mActivity.Call<string>("getAndroidVersionName"));
        }



    }


}
