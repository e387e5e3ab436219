// Stand-in for the Java login activity the game's login reaches: device values from this machine; no WeChat sign-in here, so the login callback is never called.
using UnityEngine;

namespace Android
{
    public class MainActivity
    {
        public void initContext(Activity activity)
        {
        }

        public void LoginPublicParameterInit(string weChatAppId, string loginSdkAppId, string loginSdkAppSalt, string applicationId)
        {
        }

        public string getAndroidId() => SystemInfo.deviceUniqueIdentifier.Substring(0, 16);

        public string getAndroidChannelId() => "0";

        public string getAndroidVersionName() => "1.0";

        public void setUnityLoginCallBack(AndroidJavaProxy callBack)
        {
        }
    }
}
