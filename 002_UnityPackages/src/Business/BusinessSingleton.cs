/*
 * Starts the business SDK and logs the device in. GetInstance creates a persistent GameObject with
 * this component, and Unity then calls Start, which runs BusinessInit. BusinessInit builds the SDK
 * configuration, initializes the SDK, prepares Android device login data and starts a device
 * login. A successful login triggers a user info request; LoadAd separately preloads a rewarded
 * video.
 */
using UnityEngine;
using UnityPackages.Business.IxmeDex;
using UnityPackages.Business.CmLogic;
using UnityPackages.Business.CmNetwork;
using UnityPackages.Business.CmRewardVideo;
using UnityPackages.Business.CmUtils;

namespace Business
{
    //该脚本挂在当前类的类名园文件上
    public class BusinessSingleton : MonoBehaviour
    {
        /// <summary>
        /// Set only by GetInstance; an instance placed in a scene by hand does not assign it.
        /// </summary>
        private static BusinessSingleton instance;

        public static BusinessSingleton GetInstance()
        {
            if (instance == null)
            {
                GameObject gameObject = new GameObject("BusinessInit");
                // DontDestroyOnLoad keeps the object alive across scene loads.
                GameObject.DontDestroyOnLoad(gameObject);
                instance = gameObject.AddComponent<BusinessSingleton>();
            }
            return instance;
        }

        // 业务初始化
        void Awake()
        {
            BusinessInit();
        }

        public void BusinessInit()
        {
            BusinessSDK.Builder businessSDKBuilder = new BusinessSDK.Builder()
                .setAppSalt("YOUR_APP_SALT")
                .setClientId("YOUR_CLIENT_ID")
                .setClientSecret("YOUR_CLIENT_SECRET")
                .setWalletSecret("YOUR_WALLET_SECRET")
                .setBusinessSecret("YOUR_BUSINESS_SECRET")
                .setAppSecret("YOUR_APP_SECRET");

            BusinessSDK.Instance.Init(businessSDKBuilder.Build());

            //登录业务 登录一次 任意场景都可用UserInfoManager.getAccessToken()
            AndroidLogin loginData=new AndroidLogin();
            // The device login data is prepared before DeviceLogin is called.
            loginData.initAndroidDeviceLoginData();

            BusinessSDK.Instance.LoginHelper().DeviceLogin(LoginCallBack);

        }

        private void LoginCallBack(bool isLogin, UserInfoBean userInfoBean)
        {
            if (isLogin)
            {
                // A failed login does nothing further here.
                Business.Utils.UserInfo.RequestInfo();
            }
        }

        public void LoadAd()
        {
            //加载视频缓存
            TTRewardVideoAdManagerAlone.Instance.preloadRewardVideoAd("YOUR_PRELOAD_REWARD_VIDEO_AD_ID", null);
        }
    }
}
