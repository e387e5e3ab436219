/*
 * Holds BusinessGame, the base for tests run against a test server whose records they read
 * directly, and the business tests that use it. Those tests cover device login at start-up, the
 * first-open time, playing offline, the frozen countdown, coin recharge through the billing
 * service, and buying clothes with coins. BusinessGame starts the server and main scene, restarts
 * the game frozen, dumps the scene tree as text and lists request paths without story calls.
 * BillingService.TestPaid is static, so the base Dispose sets it back to false after each test.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Billing;
using Common.Application.DB;
using Common.System.Base.Data.DB;
using Common.System.Base.Data;
using Numerical;
using Server;
using UnityEngine;
using UnityPackages.Business.CmLogic;
using UnityPackages.Business.CmNetwork;
using UnityPackages.Business.CmRewardVideo;
using UnityPackages.Business.IxmeDex;
using Xunit;

namespace Game.Tests
{
    public abstract class BusinessGame : FreshGame
    {
        // Starts the server and the main scene: the device registers and logs in.
        protected User LogIn()
        {
            StartServer();
            Play("MainScene");
            // Start-up registers one device, so Single returns that user and throws if there are
            // none or several.
            return Server.Users.Values.Single();
        }

        // The server froze the user; the game restarts frozen and asks for the time left.
        protected void Frozen(User user, int seconds = 600)
        {
            // Writes the freeze on the server and the frozen flag locally, then resets the engine
            // and renews the game so the next main-scene start begins frozen.
            user.FreezeStart = DateTime.Now;
            user.FreezeSeconds = seconds;
            PrefsUtils.SetFrozen(true);
            Engine.Reset();
            Renew();
            Play("MainScene");
        }

        protected string Tree()
        {
            // Out collects everything the game prints; clearing it first leaves only the tree dump
            // in the returned text.
            Out.GetStringBuilder().Clear();
            Do("tree");
            return Out.ToString();
        }

        /// <summary>
        /// Story requests are left out so order checks on business calls do not depend on them.
        /// </summary>
        protected string[] Paths() => Server.Requests.Select(r => r.Path).Where(p => !p.StartsWith("/story/")).ToArray();

        protected string Reports() => File.ReadAllText(Path.Combine(DataDir, "infoc.log"));

        public override void Dispose()
        {
            // The paid-recharge test sets this static flag, which would otherwise carry over into
            // the next test.
            BillingService.TestPaid = false;
            base.Dispose();
        }
    }

    public class BusinessTests : BusinessGame
    {
        const string Wardrobe = "UiManager/UiWardrobe(Clone)/";

        [Fact]
        public void StartUpLogsTheDeviceInAndStoresItsCoins()
        {
            int refreshed = 0;
            // Counts CoinRefresh events; login must raise exactly one.
            EventManager.Instance.RegisterEvent(EventID.CoinRefresh, p => refreshed++);
            var user = LogIn();
            // Register, then login, then the user query, and no other non-story request.
            Assert.Equal(new[] { "/6/cgi/device_register", "/6/cgi/device_login", "/1/api/me" }, Paths());
            Assert.Equal(user.Token, UserInfoManager.getAccessToken());
            Assert.Equal(user.Sid, UserInfoManager.getLocalHeaderSid());
            Assert.Equal(1000, PrefsUtils.GetCurrentCoins());
            Assert.Equal(1, refreshed);
        }

        [Fact]
        public void StartUpStoresTheFirstOpenAsUnixTimeInSummerTime()
        {
            // A zone now on summer time; TZ is process-wide, which holds as the tests run one at a time.
            var zone = new[] { "Europe/Berlin", "Australia/Sydney" }.First(z => TimeZoneInfo.FindSystemTimeZoneById(z).IsDaylightSavingTime(DateTime.UtcNow));
            var machineZone = Environment.GetEnvironmentVariable("TZ");
            Environment.SetEnvironmentVariable("TZ", zone);
            // TimeZoneInfo caches the local zone, so the cache is cleared for TZ to take effect,
            // and cleared again in finally once TZ is restored.
            TimeZoneInfo.ClearCachedData();
            try
            {
                Play("MainScene");
                // The stored value must be UTC-based Unix milliseconds from the last minute. Local
                // wall time stored as if it were UTC would be off by the zone offset, such as 2 h
                // = 7,200,000 ms in Berlin summer, far outside the 60,000 range.
                Assert.InRange(DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() - PrefsUtils.GetFirstOpenMainSceneTime(), 0, 60000);
            }
            finally
            {
                Environment.SetEnvironmentVariable("TZ", machineZone);
                TimeZoneInfo.ClearCachedData();
            }
        }

        [Fact]
        public void OfflineTheGameGoesOnWithoutLogin()
        {
            // StartServer is not called, so device login fails; the game goes on with an empty
            // token, no coins and the chat view in place.
            Play("MainScene");
            Assert.Contains("device_login请求出错", Out.ToString());
            Assert.Equal("", UserInfoManager.getAccessToken());
            Assert.Equal(0, PrefsUtils.GetCurrentCoins());
            Assert.Contains("[ChatMessageView]", Tree());
        }

        [Fact]
        public void FrozenTimerAsksTheServerForTheTimeLeft()
        {
            var user = LogIn();
            // Set before the restart; the client reads 2 back through the cool_time query.
            user.WatchesLeft = 2;
            Frozen(user);
            Assert.Contains("/1/api/cool_time", Paths());
            Assert.Equal(2, PrefsUtils.GetCurrentDayLastWatchTimes());
            Engine.RunSeconds(1);
            // 600 seconds less one second shows as 09:59, so the 09:5 prefix is enough.
            Assert.Contains("_timeText Text\"09:5", Tree());
            // With no time left on the server, losing and regaining focus makes the game ask
            // again; two steps later the freeze and the sand clock are gone.
            user.FreezeSeconds = 0;
            Engine.Focus(false);
            Engine.Focus(true);
            Engine.Step(2);
            Assert.False(PrefsUtils.IsFrozen());
            Assert.DoesNotContain("_sandClock Image", Tree());
        }

        [Fact]
        public void RechargeListsTheWalletPacksAndPayingEndsUnpaid()
        {
            LogIn();
            Play("ClothesScene");
            Do("click " + Wardrobe + "m_GoldCoinPanel");
            Engine.Step(2);
            var tree = Tree();
            // Four coin packs are listed; the price check only looks for ￥6.
            foreach (var coins in new[] { "60", "300", "680", "1280" }) Assert.Contains("coinText Text\"" + coins + "\"", tree);
            Assert.Contains("priceText Text\"￥6\"", tree);
            // Without TestPaid the payment ends unpaid: the server order stays unpaid, a failure
            // toast shows and the report logs action=102.
            Do("click " + Wardrobe + "foregroundCanvas/ChargeDialog(Clone)/BackgroundImage/Grid/ChargeCoinItem(Clone)/payButton");
            Engine.Step(3);
            Assert.False(Server.PayOrders.Values.Single().Paid);
            Assert.Contains("充值失败，请重试一下", Tree());
            Assert.Contains("action=102", Reports());
        }

        /// <summary>
        /// Rows: the wallet reports unpaid, giving action=103 and the 1000 starting coins
        /// untouched; or paid, giving action=101 and 1000 + 60 = 1060.
        /// </summary>
        [Theory]
        [InlineData(false, "充值失败，请重试一下", "action=103", 1000)]
        [InlineData(true, "充值成功，金币+60", "action=101", 1060)]
        public void PaidRechargeIsVerifiedWithTheWallet(bool walletPaid, string toast, string report, long coins)
        {
            var user = LogIn();
            BillingService.TestPaid = true;
            Play("ClothesScene");
            Do("click " + Wardrobe + "m_GoldCoinPanel");
            Engine.Step(2);
            Do("click " + Wardrobe + "foregroundCanvas/ChargeDialog(Clone)/BackgroundImage/Grid/ChargeCoinItem(Clone)/payButton");
            // Set after the click creates the order but before the engine steps, so the verify
            // call sees this value.
            Server.PayOrders.Values.Single().Paid = walletPaid;
            Engine.Step(4);
            Assert.Equal("/1/pay/order/verify", Paths().Last());
            Assert.Contains(toast, Tree());
            Assert.Contains(report, Reports());
            Assert.Equal(coins, user.Coins);
        }

        /// <summary>
        /// suit_college costs 400 here: 1000 - 400 = 600 is left after buying. 100 is too little,
        /// so nothing is bought, the coins stay and the not-enough dialog opens.
        /// </summary>
        [Theory]
        [InlineData(1000, true, "600")]
        [InlineData(100, false, "100")]
        public void ShopPaysWithCoins(long coins, bool bought, string left)
        {
            var user = LogIn();
            user.Coins = coins;
            Play("ClothesScene");
            Do("click " + Wardrobe + "m_TabLayout/Suit");
            Do("click " + Wardrobe + "m_GoodsScrollView/Viewport/Content/suit_college");
            Do("click " + Wardrobe + "SaveBtnUi");
            Do("click " + Wardrobe + "foregroundCanvas/UiBuyDialog(Clone)/buyButtonUi");
            Engine.Step(3);
            Assert.Equal(bought, user.Owned.Contains("suit_college"));
            Assert.Equal(left, user.Coins.ToString());
            var tree = Tree();
            Assert.Equal(bought, tree.Contains("CoinAmountText Text\"600\""));
            Assert.Equal(!bought, tree.Contains("[CoinNotEnoughDialog]"));
        }
    }
}
