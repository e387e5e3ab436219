/*
 * Wraps a single rewarded-video placement, so no method takes a place id: getmPlaceId reports it,
 * readiness is checked per load type, the time of a successful cache is recorded, and the Pangle
 * RewardVideoAd is returned.
 */
using ByteDance.Union;

namespace UnityPackages.Business.CmRewardVideo.Interface
{
    public interface ITTRewardVideoAdAlone
    {
        string getmPlaceId();


        /// <summary>
        /// isValid RewardVideoAd是否已经下载好
        /// </summary>
        /// <param name="loadType"></param>
        /// <returns></returns>
        bool isRewardVideoAdValid(int loadType);

        /// <summary>
        /// saveRewardVideoAdCacheSuccessMillis 记录 rewardvideoad 缓存成功的时间戳
        /// </summary>
        void saveRewardVideoAdCacheSuccessMillis();

        /// <summary>
        /// getRewardVideoAd
        /// </summary>
        /// <returns></returns>
        RewardVideoAd getRewardVideoAd();

    }
}
