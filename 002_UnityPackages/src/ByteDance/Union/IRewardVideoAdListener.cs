/*
 * Receives reward video results: an error, the loaded RewardVideoAd, and a separate cached notice.
 */
namespace ByteDance.Union
{
    public interface IRewardVideoAdListener
    {
        void OnError(int code, string message);

        void OnRewardVideoAdLoad(RewardVideoAd ad);

        void OnRewardVideoCached();
    }
}
