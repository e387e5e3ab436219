/*
 * Rewarded-video operations keyed by a placeId string, the multi-placement form of
 * ITTRewardVideoAdLogic: check readiness for a load type, fetch or preload with a load listener,
 * and show with an interaction listener.
 */
namespace UnityPackages.Business.CmRewardVideo.Interface
{
    public interface ITTRewardVideoAdManager
    {
        /// <summary>
        /// isValid RewardVideoAd是否已经下载好
        /// </summary>
        /// <param name="placeId"></param>
        /// <param name="loadType"></param>
        /// <returns></returns>
        bool isRewardVideoAdValid(string placeId, int loadType);

        /// <summary>
        /// fetchRewardVideoAd 下载 getRewardVideoAd
        /// </summary>
        void fetchRewardVideoAd(string placeId, TTRewardVideoAdListener listener);

        /// <summary>
        /// preloadRewardVideoAd预加载视频。此api主要可以在刷新当前页面提前下载下次新视频,故只有当原视频加载成功新视频才开始加载
        /// </summary>
        /// <param name="placeId"></param>
        /// <param name="listener"></param>
        void preloadRewardVideoAd(string placeId, TTRewardVideoAdListener listener);

        /// <summary>
        /// showRewardVideoAd 展现激励视频
        /// </summary>
        void showRewardVideoAd(string placeId, TTRewardVideoAdInteractionListener listener);
    }
}
