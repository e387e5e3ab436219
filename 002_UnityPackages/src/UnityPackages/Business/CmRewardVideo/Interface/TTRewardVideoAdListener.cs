/*
 * Load callbacks: an error with a code and message, a loaded ad wrapper, or a notice that caching
 * has finished.
 */
using ByteDance.Union;

namespace UnityPackages.Business.CmRewardVideo.Interface
{
    public interface TTRewardVideoAdListener
    {
        void onAdError(int code, string message);
        void onRewardVideoAdLoad(TTRewardVideoAdAlone rewardVideoAd);
        void onRewardVideoCached();
    }
}
