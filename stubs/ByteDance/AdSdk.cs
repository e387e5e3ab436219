// Stand-in for the ByteDance.Union ad SDK types the repo lacks: a reward video "loads" at once and "plays" straight through to its close.
using System.Linq;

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
            listener?.OnVideoComplete();
            listener?.OnAdClose();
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
