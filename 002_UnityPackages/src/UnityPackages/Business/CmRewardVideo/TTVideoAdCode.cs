/*
 * Error codes and messages reported through onAdError: 10000 for an empty place id on load, and
 * 10011 when a reward video is already showing.
 */
namespace UnityPackages.Business.CmRewardVideo
{
    /// <summary>
    /// 视频广告错误码
    /// </summary>
    public class TTVideoAdCode
    {
        #region LoadAd Result Code

        public const int CODE_PLACE_ID_EMPTY = 10000;
        public const string MESSAGE_PLACE_ID_EMPTY = @"place id is empty";

        #endregion

        #region ShowAd Result Code

        public const int CODE_SHOW_ING = 10011;
        public const string MESSAGE_REWARD_SHOW_ING = @"current reward video ad is showing";

        #endregion
    }
}
