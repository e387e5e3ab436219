/*
 * Holds one loaded reward video with two timestamps. The load time is set in the constructor; the
 * cache time is set only when saveRewardVideoAdCacheSuccessMillis is called. isRewardVideoAdValid
 * picks one of them by load type and checks its age.
 */
using ByteDance.Union;
using Common.System.Utils;
using UnityPackages.Business.CmRewardVideo.Interface;

namespace UnityPackages.Business.CmRewardVideo
{
    // 一个已加载的激励视频：广告位、加载及缓存成功的时间（有效期 TTVideoConst.TT_AD_VALID_TIME）
    public class TTRewardVideoAdAlone : ITTRewardVideoAdAlone
    {
        private readonly string mPlaceId;
        private readonly RewardVideoAd mRewardVideoAd;
        private readonly long mLoadSuccessMillis;
        /// <summary>
        /// Stays 0 until saveRewardVideoAdCacheSuccessMillis runs, and 0 fails the successMillis
        /// &gt; 0 test, so a cache-type check is false until then.
        /// </summary>
        private long mCacheSuccessMillis;

        public TTRewardVideoAdAlone(string placeId, RewardVideoAd rewardVideoAd)
        {
            mPlaceId = placeId;
            mRewardVideoAd = rewardVideoAd;
            mLoadSuccessMillis = TimeUtils.getCurrentTime();
        }

        public string getmPlaceId()
        {
            return mPlaceId;
        }

        public bool isRewardVideoAdValid(int loadType)
        {
            // Any loadType other than LOAD_TYPE_CACHE uses the load time.
            long successMillis = loadType == TTVideoConst.LOAD_TYPE_CACHE ? mCacheSuccessMillis : mLoadSuccessMillis;
            // The comparison is strict: an ad loaded at time L is valid while now - L <
            // TT_AD_VALID_TIME, so at exactly TT_AD_VALID_TIME it counts as expired.
            return mRewardVideoAd != null && successMillis > 0 &&
                   TimeUtils.getCurrentTime() - successMillis < TTVideoConst.TT_AD_VALID_TIME;
        }

        public void saveRewardVideoAdCacheSuccessMillis()
        {
            mCacheSuccessMillis = TimeUtils.getCurrentTime();
        }

        public RewardVideoAd getRewardVideoAd()
        {
            return mRewardVideoAd;
        }
    }
}
