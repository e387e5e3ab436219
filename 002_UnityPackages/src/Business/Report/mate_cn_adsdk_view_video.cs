/*
 * Rewarded-video ad event report sent to table mate_cn_adsdk_view_video. Callers chain setPosid
 * and setAction on a new instance, and reset adds the current network code and the force flag.
 */
using Plugins.Platform.Wrapper;
using UnityEngine;


namespace Business.Report
{
    public class mate_cn_adsdk_view_video : Infoc
    {
        public const int ActionLoadAd = 1;            //请求广告     
        public const int ActionLoadAdDataSuccess = 2; //加载广告素材
        public const int ActionAdShow = 3;            //广告开始show
        public const int ActionAdClick = 4;           //广告被点击
        public const int ActionAdClose = 5;           //广告关闭
        public const int ActionAdVideoComplete = 6;   //播放完成


        protected override void reset()
        {
            setNetWork();
            setForce(true);

        }

        protected override string getTableName()
        {
            return "mate_cn_adsdk_view_video";
        }

        
        //广告对应的id
        public mate_cn_adsdk_view_video setPosid(string posid)
        {
            set("posid", posid);
            return this;
        }

        /// <summary>
        /// Takes one of the action constants above, from 1 for a request to 6 for a finished video.
        /// </summary>
        public mate_cn_adsdk_view_video setAction(int action)
        {
            set("action", action);
            return this;
        }

        /// <summary>
        /// Maps Unity's reachability to a code: mobile data gives 1, LAN/Wi-Fi gives 2, and not
        /// reachable stays 0.
        /// </summary>
        private void setNetWork()
        {
            int netWork = 0;
            switch (Application.internetReachability)
            {
                case NetworkReachability.ReachableViaCarrierDataNetwork: //数据流量
                    netWork = 1;
                    break;
                case NetworkReachability.ReachableViaLocalAreaNetwork: //WIFI
                    netWork = 2;
                    break;
            }

            set("network", netWork);
        }
    }
}
