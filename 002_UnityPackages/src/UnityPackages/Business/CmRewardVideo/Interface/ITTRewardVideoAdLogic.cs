/*
 * Rewarded-video operations for one placement: check readiness, fetch or preload, then show. Load
 * outcomes go to a TTRewardVideoAdListener and playback events to a separate
 * TTRewardVideoAdInteractionListener.
 */
namespace UnityPackages.Business.CmRewardVideo.Interface
{
    /// <summary>
    /// Mirrors ITTRewardVideoAdManager without the placeId argument.
    /// </summary>
    public interface ITTRewardVideoAdLogic
    {
        /// <summary>
        /// isValid RewardVideoAd是否已经下载好
        /// </summary>
        /// <param name="loadType"></param>
        /// <returns></returns>
        bool isRewardVideoAdValid(int loadType);

        /// <summary>
        /// fetchRewardVideoAd 下载 rewardvideoad
        /// </summary>
        /// <param name="listener"></param>
        void fetchRewardVideoAd(TTRewardVideoAdListener listener);

        /// <summary>
        /// preloadRewardVideoAd预加载视频。此api主要可以在刷新当前页面提前下载下次新视频,故只有当原视频加载成功新视频才开始加载
        /// </summary>
        /// <param name="listener"></param>
        void preloadRewardVideoAd(TTRewardVideoAdListener listener);

        /// <summary>
        /// showRewardVideoAd 展现激励视频
        /// </summary>
        /// <param name="listener"></param>
        void showRewardVideoAd(TTRewardVideoAdInteractionListener listener);
    }
}
