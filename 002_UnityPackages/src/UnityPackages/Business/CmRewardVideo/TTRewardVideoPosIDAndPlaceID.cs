namespace UnityPackages.Business.CmRewardVideo
{
    /// <summary>
    /// 穿山甲的激励广告id
    /// </summary>
    public class TTRewardVideoPosid
    {
        /// <summary>
        /// 副线激励视频
        /// </summary>
        public const string SECONDARY_LINE_POISD = @"YOUR_REWARD_VIDEO_POS_ID";
    }

    /// <summary>
    /// 穿山甲的激励广告iosid
    /// </summary>
    public class TTRewardVideoPlaceid
    {
        /// <summary>
        /// 副线激励视频
        /// </summary>
        public const string SECONDARY_LINE_POISD = @"YOUR_REWARD_VIDEO_PLACE_ID";
    }
}
