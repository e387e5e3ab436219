/*
 * Fires one report for each report table, each built through its own static or fluent API, and
 * compares the whole report log under DataDir in one assertion. Each expected line is the table
 * name, a tab, the fields as an ampersand-joined query string, a tab and True. The check therefore
 * also fixes the order in which reports are written and the order of fields inside each row.
 */
using Business.Report;
using Memory.report;
using Wardrobe.entity;
using Wardrobe.report;
using Xunit;

namespace Game.Tests
{
    public class AnalyticsTests : FreshGame
    {
        [Fact]
        public void EveryReportTableWritesItsRowWithItsFields()
        {
            mate_cn_clock.DoReport(mate_cn_clock.ACTION_CLICK_SAVE, 730, 135);
            mate_cn_toolbox.DoReport(mate_cn_toolbox.ACTION_CLICK_CLOCK);
            mate_cn_level_aii.DoReport(2);
            mate_cn_level_bot.DoReport(1);
            new mate_coin_recharge().SetAction(mate_coin_recharge.ActionPaySuccess).SetItemId("7").SetPayWay(1).SetSource(mate_coin_recharge.SourceCoinBalance).report();
            new mate_double_coin().setAction(mate_double_coin.ActionDoubleGetSuccess).report();
            // The owned hair item reports item_status=2 and item_type=2, while the unowned
            // dress-up item on the next line reports item_status=0 and item_type=3.
            var hair = new WrappedGoods(new GoodsItemBean {ProductId = "hair_1", Price = 60, Category = ShopGoods.CateHair}) {IsOwned = true};
            new mate_shop_buy().SetAction(mate_shop_buy.ActionPreView).SetGoodsData(hair).report();
            new mate_shop_buy().SetAction(mate_shop_buy.ActionBuySuccess).SetGoodsData(new WrappedGoods(new GoodsItemBean {ProductId = "bg_1", Price = 90, Category = ShopGoods.CateDressUp})).report();
            new mate_unlock_time().setSource(mate_unlock_time.SourceFromChat).setAction(mate_unlock_time.ActionUnlockSuccess).report();
            // Only posid and action are set, yet the row starts with network=2, which the report
            // adds itself.
            new mate_cn_adsdk_view_video().setPosid("945").setAction(mate_cn_adsdk_view_video.ActionAdShow).report();
            mate_memories_list.ReportAll(mate_memories_list.action_click, 3, 1);
            // Passing false for the first-visit flag is written as is_first=2.
            mate_memories_detail.ReportAll(mate_memories_detail.action_back, 3, false);
            mate_cn_wardrobe.ReportAll(mate_cn_wardrobe.action_save, "suit_doggy", 100);
            mate_cn_wardrobe_window.ReportAll(mate_cn_wardrobe_window.action_buy_success, "suit_doggy", 100);
            Assert.Equal(
                "mate_cn_clock\taction=3&clock_time=730&clock_repeat=135\tTrue\n" +
                "mate_cn_toolbox\taction=4\tTrue\n" +
                "mate_cn_level_aii\tlevel_aii=2\tTrue\n" +
                "mate_cn_level_bot\tlevel_bot=1\tTrue\n" +
                "mate_coin_recharge\taction=101&item_type=7&payment_way=1&source=2\tTrue\n" +
                "mate_double_coin\taction=102\tTrue\n" +
                "mate_shop_buy\taction=1&item_id=hair_1&item_price=60&item_status=2&item_type=2\tTrue\n" +
                "mate_shop_buy\taction=101&item_id=bg_1&item_price=90&item_status=0&item_type=3\tTrue\n" +
                "mate_unlock_time\tsource=2&action=3\tTrue\n" +
                "mate_cn_adsdk_view_video\tnetwork=2&posid=945&action=3\tTrue\n" +
                "mate_memories_list\taction=2&memories_id=3&memories_num=1\tTrue\n" +
                "mate_memories_detail\taction=6&memories_id=3&is_first=2\tTrue\n" +
                "mate_cn_wardrobe\taction=3&clothes_id=suit_doggy&clothes_price=100\tTrue\n" +
                "mate_cn_wardrobe_window\taction=4&clothes_id=suit_doggy&clothes_price=100\tTrue\n",
                Live.Reports(DataDir));
        }
    }
}
