/*
 * Recharge page report sent to table mate_coin_recharge; callers chain SetAction, SetItemId,
 * SetPayWay and SetSource on a new instance before reporting.
 */
using Plugins.Platform.Wrapper;


/// <summary>
///  充值页面事件 mate_coin_recharge
/// </summary>
namespace Business.Report
{
    public class mate_coin_recharge : Infoc
    {
        /// <summary>
        /// Page actions use 1 to 3 and payment results use 101 to 103, so the two groups never
        /// share a code in the action field.
        /// </summary>
        public const int ActionShow = 1; //打开充值页面
        public const int ActionClickItem = 2; //点击充值挡位
        public const int ActionClose = 3; //关闭充值页面

        public const int ActionPaySuccess = 101; //充值成功
        public const int ActionPayCancel = 102; //充值取消
        public const int ActionPayFailure = 103; //充值失败

        public const int ActionPayWayWeiXin = 1;

        /// <summary>
        /// Values for SetSource, telling which page opened recharge.
        /// </summary>
        public const int SourceBuyGoods = 1; // 从商品购买页
        public const int SourceCoinBalance = 2;  // 从金币余额页

        protected override void reset()
        {
            setForce(true);
        }

        protected override string getTableName()
        {
            return "mate_coin_recharge";
        }

        public mate_coin_recharge SetAction(int action)
        {
            set("action", action);
            return this;
        }

        /// <summary>
        /// 充值挡位对应的ID, 使用API中获取到的id, 获取失败上报-1
        /// </summary>
        public mate_coin_recharge SetItemId(string itemId)
        {
            set("item_type", itemId);
            return this;
        }

        public mate_coin_recharge SetPayWay(int payWay)
        {
            set("payment_way", payWay);
            return this;
        }

        public mate_coin_recharge SetSource(int source)
        {
            set("source", source);
            return this;
        }
    }
}
