/*
 * Drives the reward-video features end to end against the test server: the cooling-time dialog
 * that lets a frozen user end the wait by watching an ad, the memory-full reward that can be
 * claimed directly or doubled through an ad, and the ad manager's fetch, preload, show and expiry
 * rules. The UI is steered with click commands on scene-tree paths. Results are read back through
 * Tree(), the request paths from Paths(), server records such as Views and Rewards, and the values
 * stored in PrefsUtils. Listener turns every ad callback into a string, so a test can compare the
 * order of callbacks as one list. Results that arrive later are asserted only after Engine.Step or
 * Engine.RunSeconds has moved the game on.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Common.System.Base.Data;
using Numerical;
using UnityEngine;
using UnityPackages.Business.CmRewardVideo;
using UnityPackages.Business.CmRewardVideo.Interface;
using Xunit;

namespace Game.Tests
{
    public class AdTests : BusinessGame
    {
        /// <summary>
        /// Scene-tree path prefixes of the cooling-time dialog's panel and of the reward dialog;
        /// each ends in a slash so a child name can be appended to build a click command.
        /// </summary>
        const string Dialog = "MainCanvas/CoolingTimePanel(Clone)/Panel/", Reward = "MainCanvas/GetRewardPanel(Clone)/";

        /// <summary>
        /// Implements both ad listener interfaces and records every callback as one entry in Calls,
        /// so tests can compare exact callback order; error codes are kept, messages are dropped.
        /// </summary>
        class Listener : TTRewardVideoAdListener, TTRewardVideoAdInteractionListener
        {
            public readonly List<string> Calls = new List<string>();
            public TTRewardVideoAdAlone Ad;
            public void onAdError(int code, string message) => Calls.Add("error " + code);
            /// <summary>
            /// Stores the loaded ad in Ad before reading its place id, so a test can later check
            /// whether two fetches handed out the same ad object.
            /// </summary>
            public void onRewardVideoAdLoad(TTRewardVideoAdAlone ad) => Calls.Add("load " + (Ad = ad).getmPlaceId());
            public void onRewardVideoCached() => Calls.Add("cached");
            public void onAdShow() => Calls.Add("show");
            public void onAdVideoBarClick() => Calls.Add("bar");
            public void onAdClose() => Calls.Add("close");
            public void onVideoComplete() => Calls.Add("complete");
            public void onVideoError() => Calls.Add("video error");
        }

        static TTRewardVideoAdManagerAlone Ads => TTRewardVideoAdManagerAlone.Instance;

        [Fact]
        public void CoolingTimeAdEndsTheWait()
        {
            var user = LogIn();
            // A five-second freeze; the dialog opened next shows a watch count of 3.
            Frozen(user, 5);
            Do("click MainCanvas/TopBar/_sandClock");
            Assert.Contains("Text\"今日剩余3次\"", Tree());
            Do("click " + Dialog + "CloseText");
            Assert.DoesNotContain("CoolingTimePanel", Tree());
            Do("click MainCanvas/TopBar/_sandClock");
            Do("click " + Dialog + "WatchButton");
            // Seven seconds covers the watch and runs past the five-second freeze, so a countdown
            // left over from before the watch would have fired inside this window.
            Engine.RunSeconds(7);
            // the wait stays ended: no stale countdown asks again and ends it a second time
            Assert.Equal(new[] { "/1/api/ad/cool/start", "/1/api/cool_time", "/1/api/ad/cool/finish" }, Paths().TakeLast(3));
            Assert.True(Server.Views.Values.Single().Done);
            Assert.False(PrefsUtils.IsFrozen());
            // One watch is used up, so the 3 shown in the dialog falls to 2.
            Assert.Equal(2, PrefsUtils.GetCurrentDayLastWatchTimes());
            Assert.DoesNotContain("CoolingTimePanel", Tree());
        }

        [Fact]
        public void NoWatchesLeftTodayTheDialogOnlyCloses()
        {
            var user = LogIn();
            // Set before Frozen restarts the game, so the restarted client already knows no
            // watches remain and the watch button only closes the dialog.
            user.WatchesLeft = 0;
            Frozen(user);
            Do("click MainCanvas/TopBar/_sandClock");
            var tree = Tree();
            Assert.Contains("Text\"今日剩余0次\"", tree);
            Assert.Contains("Text\"今天看视频次数已经用完了哦\"", tree);
            Do("click " + Dialog + "WatchButton");
            Engine.RunSeconds(2);
            Assert.DoesNotContain("CoolingTimePanel", Tree());
            // An empty view list on the server shows the button never started a watch.
            Assert.Empty(Server.Views);
            Assert.True(PrefsUtils.IsFrozen());
        }

        [Fact]
        public void ServerRefusingTheWatchKeepsTheWait()
        {
            var user = LogIn();
            Frozen(user);
            // Set after the restart, so the client still believes a watch is left and tries it;
            // the server refuses, the freeze stays, and the dialog stays open with an error text
            // instead of closing.
            user.WatchesLeft = 0;
            Do("click MainCanvas/TopBar/_sandClock");
            Do("click " + Dialog + "WatchButton");
            Engine.RunSeconds(2);
            Assert.Empty(Server.Views);
            Assert.True(PrefsUtils.IsFrozen());
            var tree = Tree();
            Assert.Contains("CoolingTimePanel", tree);
            Assert.Contains("Text\"网络错误\"", tree);
        }

        // Memory full: the gift plays, then the reward dialog opens.
        private void MemoryFull(int fullTimes)
        {
            // Records how many fills came before, then adds the threshold GetMemoryThreshold gives
            // for fullTimes + 1.
            PrefsUtils.SetMemoryFullTimes(fullTimes);
            NumericalManager.GetInstance().AddExperience(NumericalConfig.GetInstance().GetMemoryThreshold(fullTimes + 1));
            Engine.RunSeconds(1.5f);
        }

        /// <summary>
        /// A first fill (0 earlier fills) leaves the user unfrozen, while a second fill (1 earlier)
        /// freezes the user and marks them as upgrading; every other check is the same for both
        /// rows.
        /// </summary>
        [Theory]
        [InlineData(0, false)]
        [InlineData(1, true)]
        public void UpgradeRewardClaimedDirectly(int fullTimes, bool frozen)
        {
            var user = LogIn();
            MemoryFull(fullTimes);
            Do("click " + Reward + "directReceive");
            Engine.Step(2);
            Assert.Equal("/1/api/upgrade", Paths().Last());
            // Both rows send exp 600 with the upgrade request, whatever fullTimes is.
            Assert.Equal("600", (string)Server.Requests.Last().Fields["exp"]);
            // 1010 is the 1000 coins a logged-in user starts with plus a reward of 10.
            Assert.Equal(1010, PrefsUtils.GetCurrentCoins());
            Assert.Equal(frozen, PrefsUtils.IsFrozen());
            Assert.Equal(frozen, PrefsUtils.IsUpgrading());
            var tree = Tree();
            Assert.DoesNotContain("GetRewardPanel", tree);
            Assert.Contains("领取成功，可在衣橱中查看金币", tree);
        }

        [Fact]
        public void UpgradeRewardDoubledThroughAnAd()
        {
            var user = LogIn();
            MemoryFull(0);
            Do("click " + Reward + "watchAdReceive");
            Engine.RunSeconds(2);
            // The upgrade comes first, then the ad's start, a cool_time query and the finish call,
            // in that order.
            Assert.Equal(new[] { "/1/api/upgrade", "/1/api/ad/double/start", "/1/api/cool_time", "/1/api/ad/double/finish" }, Paths().TakeLast(4));
            Assert.True(Server.Rewards.Values.Single().Doubled);
            // The doubled reward: 1000 + 2 × 10 = 1020, against 1010 for the direct claim.
            Assert.Equal(1020, PrefsUtils.GetCurrentCoins());
            // Even after a first fill, the ad path leaves the user frozen, unlike the direct
            // claim's row for fullTimes 0.
            Assert.True(PrefsUtils.IsFrozen());
            Assert.DoesNotContain("GetRewardPanel", Tree());
        }

        [Fact]
        public void RewardVideoManagerFetchesPreloadsAndShows()
        {
            var a = new Listener();
            // An empty place id fails at once with error 10000, before any engine step.
            Ads.fetchRewardVideoAd("", a);
            Assert.Equal(new[] { "error 10000" }, a.Calls);
            Ads.fetchRewardVideoAd("p", a);
            Engine.Step();
            // Shows the fetched ad. The fetch that follows lands while the ad is playing and gets
            // error 10011, which arrives before the video's complete and close callbacks.
            Ads.showRewardVideoAd("p", a);
            Engine.Step();
            Ads.fetchRewardVideoAd("p", a);
            Engine.RunSeconds(2);
            Assert.Equal(new[] { "error 10000", "load p", "cached", "show", "error 10011", "complete", "close" }, a.Calls);
            var pre = new Listener();
            var b = new Listener();
            // Preloading q for one listener and then fetching q for another gives the second
            // listener the same ad object, with its own load and cached callbacks.
            Ads.preloadRewardVideoAd("q", pre);
            Engine.Step();
            Ads.fetchRewardVideoAd("q", b);
            Engine.Step();
            Assert.Equal(new[] { "load q", "cached" }, b.Calls);
            Assert.Same(pre.Ad, b.Ad);
        }

        [Fact]
        public void ExpiredOrMissingAdIsNotShown()
        {
            var a = new Listener();
            // Nothing has been fetched for p yet, so showing it only reports a video error.
            Ads.showRewardVideoAd("p", a);
            Engine.Step();
            Assert.Equal(new[] { "video error" }, a.Calls);
            Ads.fetchRewardVideoAd("p", a);
            Engine.Step();
            var old = a.Ad;
            // Sets the ad's private load and cache times back to 1 through reflection; after that
            // the manager reports the cached ad as not valid.
            foreach (var f in new[] { "mLoadSuccessMillis", "mCacheSuccessMillis" })
                typeof(TTRewardVideoAdAlone).GetField(f, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(old, 1L);
            Assert.False(Ads.isRewardVideoAdValid("p", TTVideoConst.LOAD_TYPE_CACHE));
            // Showing the stale ad gives a video error, and the next fetch loads a new ad object
            // instead of reusing the old one.
            Ads.showRewardVideoAd("p", a);
            Ads.fetchRewardVideoAd("p", a);
            Engine.Step();
            Assert.Equal(new[] { "video error", "load p", "cached", "video error", "load p", "cached" }, a.Calls);
            Assert.NotSame(old, a.Ad);
        }
    }
}
