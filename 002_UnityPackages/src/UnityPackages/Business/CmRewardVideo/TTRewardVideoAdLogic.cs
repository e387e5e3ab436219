/*
 * Manages one placement through a single slot, mRewardVideoAd, and the flag mIsShowing. A load
 * goes through AdNative with a fresh LoadListenerAdapter, whose load callback fills the slot.
 * fetch reuses the slot only while its cache time is fresh, whereas preload and show go by the
 * load time. Showing empties the slot and sets mIsShowing until the interaction adapter sees a
 * close or a video error, so each show needs a new load first.
 */
using ByteDance.Union;
using Common.Application;
using UnityEngine;
using UnityPackages.Business.CmRewardVideo.Interface;

namespace UnityPackages.Business.CmRewardVideo
{
    // 单个广告位的激励视频：加载、缓存（预加载供之后fetch使用）、展示；SDK回调都转到主线程
    public class TTRewardVideoAdLogic : ITTRewardVideoAdLogic
    {
        private readonly string mPlaceId;
        private readonly AdNative mAdNative;

        // 已加载未展示的广告，展示后清空
        private TTRewardVideoAdAlone mRewardVideoAd;

        /// <summary>
        /// Set in showRewardVideoAd and cleared only on the main thread by OnAdClose or
        /// OnVideoError. While it is set, fetch reports CODE_SHOW_ING and show only logs.
        /// </summary>
        private bool mIsShowing;

        public TTRewardVideoAdLogic(string placeId, AdNative adNative)
        {
            mPlaceId = placeId;
            mAdNative = adNative;
        }

        public bool isRewardVideoAdValid(int loadType)
        {
            // A null slot means nothing has loaded yet, or the last ad has already been shown.
            return mRewardVideoAd != null && mRewardVideoAd.isRewardVideoAdValid(loadType);
        }

        public void fetchRewardVideoAd(TTRewardVideoAdListener listener)
        {
            if (mIsShowing)
            {
                // Like every listener call here, the error is queued to the main thread, so it
                // arrives after fetch has returned.
                Loom.QueueOnMainThread(() => listener?.onAdError(TTVideoAdCode.CODE_SHOW_ING, TTVideoAdCode.MESSAGE_REWARD_SHOW_ING));
                return;
            }

            if (isRewardVideoAdValid(TTVideoConst.LOAD_TYPE_CACHE))
            {
                // Captured before queuing so that the queued callback delivers this ad even if the
                // slot changes before it runs.
                TTRewardVideoAdAlone cached = mRewardVideoAd;
                Loom.QueueOnMainThread(() =>
                {
                    // Replays both the load and the cached callbacks, so a listener sees the same
                    // sequence as it would for a fresh load.
                    listener?.onRewardVideoAdLoad(cached);
                    listener?.onRewardVideoCached();
                });
                return;
            }

            // Reached when the slot is empty, when its cache time is stale, or when an ad has
            // loaded but its cached callback has not come yet (cache time still 0).
            loadRewardVideoAd(listener);
        }

        public void preloadRewardVideoAd(TTRewardVideoAdListener listener)
        {
            // Returns without any listener callback while a held ad is within the validity window
            // by load time, even if it has not cached yet.
            if (isRewardVideoAdValid(TTVideoConst.LOAD_TYPE_LOAD))
            {
                return;
            }

            loadRewardVideoAd(listener);
        }

        public void showRewardVideoAd(TTRewardVideoAdInteractionListener listener)
        {
            if (mIsShowing)
            {
                Debug.Log(mPlaceId + ":TTRewardVideoAdLogic [showRewardVideoAd] " + TTVideoAdCode.CODE_SHOW_ING + " " + TTVideoAdCode.MESSAGE_REWARD_SHOW_ING);
                return;
            }

            // Validity here is checked by load time, not cache time, so an ad can be shown before
            // its cached callback arrives.
            if (!isRewardVideoAdValid(TTVideoConst.LOAD_TYPE_LOAD))
            {
                Loom.QueueOnMainThread(() => listener?.onVideoError());
                return;
            }

            RewardVideoAd rewardVideoAd = mRewardVideoAd.getRewardVideoAd();
            // Clearing the slot before showing keeps the same ad from being shown twice; the next
            // fetch or preload then loads a new one.
            mRewardVideoAd = null;
            mIsShowing = true;
            // The interaction listener is attached before ShowRewardVideoAd so that the show
            // callbacks reach the adapter.
            rewardVideoAd.SetRewardAdInteractionListener(new InteractionListenerAdapter(this, listener));
            rewardVideoAd.ShowRewardVideoAd();
        }

        private void loadRewardVideoAd(TTRewardVideoAdListener listener)
        {
            AdSlot adSlot = new AdSlot.Builder().SetCodeId(mPlaceId).Build();
            // Each load gets its own adapter, so overlapping loads do not share an mAd.
            mAdNative.LoadRewardVideoAd(adSlot, new LoadListenerAdapter(this, listener));
        }

        private class LoadListenerAdapter : IRewardVideoAdListener
        {
            private readonly TTRewardVideoAdLogic mLogic;
            private readonly TTRewardVideoAdListener mListener;
            /// <summary>
            /// The ad from this load's OnRewardVideoAdLoad, or null before that. A cached callback
            /// that comes first saves no time but still notifies the listener.
            /// </summary>
            private TTRewardVideoAdAlone mAd;

            public LoadListenerAdapter(TTRewardVideoAdLogic logic, TTRewardVideoAdListener listener)
            {
                mLogic = logic;
                mListener = listener;
            }

            public void OnError(int code, string message)
            {
                // A load error leaves the slot as it is.
                Loom.QueueOnMainThread(() => mListener?.onAdError(code, message));
            }

            public void OnRewardVideoAdLoad(RewardVideoAd ad)
            {
                Loom.QueueOnMainThread(() =>
                {
                    mAd = new TTRewardVideoAdAlone(mLogic.mPlaceId, ad);
                    // The newest load overwrites the slot, replacing any ad still held there.
                    mLogic.mRewardVideoAd = mAd;
                    mListener?.onRewardVideoAdLoad(mAd);
                });
            }

            public void OnRewardVideoCached()
            {
                Loom.QueueOnMainThread(() =>
                {
                    // Stamps only this adapter's ad. If a later load has replaced the slot, the
                    // stamp goes to an ad that is no longer held.
                    mAd?.saveRewardVideoAdCacheSuccessMillis();
                    mListener?.onRewardVideoCached();
                });
            }
        }

        private class InteractionListenerAdapter : IRewardAdInteractionListener
        {
            private readonly TTRewardVideoAdLogic mLogic;
            private readonly TTRewardVideoAdInteractionListener mListener;

            public InteractionListenerAdapter(TTRewardVideoAdLogic logic, TTRewardVideoAdInteractionListener listener)
            {
                mLogic = logic;
                mListener = listener;
            }

            public void OnAdShow()
            {
                Loom.QueueOnMainThread(() => mListener?.onAdShow());
            }

            public void OnAdVideoBarClick()
            {
                Loom.QueueOnMainThread(() => mListener?.onAdVideoBarClick());
            }

            public void OnAdClose()
            {
                Loom.QueueOnMainThread(() =>
                {
                    // Close and video error are the only callbacks that clear the flag; until one
                    // of them runs, fetch and show are refused.
                    mLogic.mIsShowing = false;
                    mListener?.onAdClose();
                });
            }

            public void OnVideoComplete()
            {
                Loom.QueueOnMainThread(() => mListener?.onVideoComplete());
            }

            public void OnVideoError()
            {
                Loom.QueueOnMainThread(() =>
                {
                    mLogic.mIsShowing = false;
                    mListener?.onVideoError();
                });
            }
        }
    }
}
