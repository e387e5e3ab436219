/*
 * Ad expiry duration and the two loadType values, 1 for cache and 2 for load.
 */
using UnityEngine;

namespace UnityPackages.Business.CmRewardVideo
{
    public class TTVideoConst
    {
        /// <summary>
        /// 穿山甲失效时间
        /// </summary>
        public const long TT_AD_VALID_TIME = 216000000L;

        public const int LOAD_TYPE_CACHE = 1;
        public const int LOAD_TYPE_LOAD = 2;
    }
}
