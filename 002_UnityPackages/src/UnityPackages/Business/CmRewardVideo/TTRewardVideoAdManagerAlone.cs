/*
 * Routes reward-video requests to one TTRewardVideoAdLogic per place id. Each logic object is
 * created lazily on first use and kept in a map for the life of the singleton. All logic objects
 * share the single AdNative created in the constructor. Every public method first rejects a null
 * or empty place id, then delegates validity checks, fetching, preloading and showing to that
 * place's logic object.
 */
using System.Collections.Generic;
using ByteDance.Union;
using UnityEngine;
using UnityPackages.Business.CmNetwork;
using UnityPackages.Business.CmRewardVideo.Interface;

namespace UnityPackages.Business.CmRewardVideo
{
    /// <summary>
    /// 副线激励视频代理，用来兜底
    /// </summary>
    public class TTRewardVideoAdManagerAlone : SingleTon<TTRewardVideoAdManagerAlone>, ITTRewardVideoAdManager
    {
        private readonly Dictionary<string, TTRewardVideoAdLogic> mTTRewardVideoAdLogicMap;

        private readonly AdNative mTTAdNative;

        public TTRewardVideoAdManagerAlone()
        {
            // Created once here so that every place's logic reuses the same ad loader.
            mTTAdNative = SDK.CreateAdNative();
            mTTRewardVideoAdLogicMap = new Dictionary<string, TTRewardVideoAdLogic>();
        }

        public bool isRewardVideoAdValid(string placeId, int loadType)
        {
            if (string.IsNullOrEmpty(placeId))
            {
                Debug.Log(placeId + ":TTRewardVideoAdManagerAlone [isRewardVideoAdValid] placeId is empty ");
                return false;
            }

            // loadType is passed through unchanged; TTVideoConst defines 1 for cache and 2 for
            // load.
            return smartCreateRewardVideoAdLogic(placeId).isRewardVideoAdValid(loadType);
        }

        public void fetchRewardVideoAd(string placeId, TTRewardVideoAdListener listener)
        {
            // A null listener is only logged; the fetch still goes ahead with the null listener.
            if (listener == null)
            {
                Debug.Log(placeId + ":TTRewardVideoAdManagerAlone [fetchRewardVideoAd] listener is null ");
            }

            if (string.IsNullOrEmpty(placeId))
            {
                listener?.onAdError(TTVideoAdCode.CODE_PLACE_ID_EMPTY, TTVideoAdCode.MESSAGE_PLACE_ID_EMPTY);
                Debug.Log(placeId + ":TTRewardVideoAdManagerAlone [fetchRewardVideoAd] placeId is empty ");
                return;
            }

            smartCreateRewardVideoAdLogic(placeId).fetchRewardVideoAd(listener);
        }

        public void preloadRewardVideoAd(string placeId, TTRewardVideoAdListener listener = null)
        {
            if (string.IsNullOrEmpty(placeId))
            {
                if (listener != null)
                {
                    listener.onAdError(TTVideoAdCode.CODE_PLACE_ID_EMPTY, TTVideoAdCode.MESSAGE_PLACE_ID_EMPTY);
                }

                Debug.Log(placeId + ":TTRewardVideoAdManagerAlone [preloadFullScreenVideoAd] placeId is empty");
                return;
            }

            smartCreateRewardVideoAdLogic(placeId).preloadRewardVideoAd(listener);
        }

        public void showRewardVideoAd(string placeId, TTRewardVideoAdInteractionListener listener)
        {
            // Unlike fetch and preload, an empty place id here sends no error callback to the
            // listener and is only logged.
            if (string.IsNullOrEmpty(placeId))
            {
                Debug.Log("TTRewardVideoAdManagerAlone [showRewardVideoAd] placeId is null");
                return;
            }

            smartCreateRewardVideoAdLogic(placeId).showRewardVideoAd(listener);
        }

        /// <summary>
        /// Returns the stored logic for placeId, or creates and stores one, so repeated calls for
        /// the same id reach the same object.
        /// </summary>
        private TTRewardVideoAdLogic smartCreateRewardVideoAdLogic(string placeId)
        {
            TTRewardVideoAdLogic ttRewardVideoAdLogic = null;

            if (mTTRewardVideoAdLogicMap != null && mTTRewardVideoAdLogicMap.ContainsKey(placeId))
            {
                ttRewardVideoAdLogic = mTTRewardVideoAdLogicMap[placeId];
            }

            if (ttRewardVideoAdLogic == null)
            {
                // create for place
                ttRewardVideoAdLogic = new TTRewardVideoAdLogic(placeId, mTTAdNative);
                // Add throws on a duplicate key, but it runs only after the lookup has found no
                // entry for placeId.
                mTTRewardVideoAdLogicMap?.Add(placeId, ttRewardVideoAdLogic);
            }

            return ttRewardVideoAdLogic;
        }
    }
}
