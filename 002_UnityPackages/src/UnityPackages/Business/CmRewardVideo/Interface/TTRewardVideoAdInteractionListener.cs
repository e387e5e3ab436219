/*
 * Playback callbacks for a shown rewarded video: shown, bar clicked, closed, completed or failed.
 * None takes arguments, so onVideoError carries no code, unlike TTRewardVideoAdListener.onAdError.
 */
namespace UnityPackages.Business.CmRewardVideo.Interface
{
    public interface TTRewardVideoAdInteractionListener
    {
        /// <summary>
        /// onAdShow 回调
        /// </summary>
        void onAdShow();

        /// <summary>
        /// onAdVideoBarClick 回调
        /// </summary>
        void onAdVideoBarClick();

        /// <summary>
        /// onAdClose 回调
        /// </summary>
        void onAdClose();

        /// <summary>
        /// onVideoComplete 回调
        /// </summary>
        void onVideoComplete();

        /// <summary>
        /// onVideoError 回调
        /// </summary>
        void onVideoError();
    }
}
