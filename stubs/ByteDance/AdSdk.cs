// Stand-in for the ByteDance.Union ad SDK types the repo lacks: a reward video "loads" at once and "plays" 1.5 s of game time with the app in the background, then completes and closes.
using System;
using System.Linq;
using UnityEngine;

namespace ByteDance.Union
{
    public static class SDK
    {
        public static AdNative CreateAdNative() => new AdNative();
    }

    public class AdSlot
    {
        public string CodeId { get; private set; }

        public class Builder
        {
            readonly AdSlot slot = new AdSlot();

            public Builder SetCodeId(string codeId)
            {
                slot.CodeId = codeId;
                return this;
            }

            public AdSlot Build() => slot;
        }
    }

    public class AdNative
    {
        // The listener interface (IRewardVideoAdListener) is declared by the game's own copy, which this library cannot see: it is called by name.
        public void LoadRewardVideoAd(AdSlot adSlot, object listener)
        {
            if (string.IsNullOrEmpty(adSlot.CodeId))
            {
                Call(listener, "OnError", -1, "ad slot has no code id");
                return;
            }
            Call(listener, "OnRewardVideoAdLoad", new RewardVideoAd());
            Call(listener, "OnRewardVideoCached");
        }

        static void Call(object listener, string method, params object[] args) =>
            listener.GetType().GetInterfaces().Select(i => i.GetMethod(method)).First(m => m != null).Invoke(listener, args);
    }

    public interface IRewardAdInteractionListener
    {
        void OnAdShow();
        void OnAdVideoBarClick();
        void OnAdClose();
        void OnVideoComplete();
        void OnVideoError();
    }

    public class RewardVideoAd
    {
        IRewardAdInteractionListener listener;

        public void SetRewardAdInteractionListener(IRewardAdInteractionListener listener) => this.listener = listener;

        public void ShowRewardVideoAd()
        {
            listener?.OnAdShow();
            Engine.Focus(false);
            int frames = 45;
            Action tick = null, drop = null;
            drop = () =>
            {
                Engine.OnFrame -= tick;
                Engine.OnReset -= drop;
            };
            tick = () =>
            {
                if (--frames > 0) return;
                drop();
                listener?.OnVideoComplete();
                listener?.OnAdClose();
                Engine.Focus(true);
            };
            Engine.OnFrame += tick;
            Engine.OnReset += drop;
        }
    }

    public class BannerAd { }

    public class DrawFeedAd { }

    public class FeedAd { }

    public class FullScreenVideoAd { }

    public class InteractionAd { }

    public class NativeAd { }

    public class SplashAd { }
}
