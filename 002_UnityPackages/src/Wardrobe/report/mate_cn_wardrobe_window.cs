/*
 * Analytics record for the wardrobe buy dialog, written to the mate_cn_wardrobe_window table
 * through Infoc. The action codes cover showing the dialog, clicking buy or cancel, and the
 * purchase result; the panel reports both too few coins and a failed request as
 * action_buy_failure. ReportAll logs the values, then builds one record with the action, clothes
 * id and price and reports it.
 */
using Plugins.Platform.Wrapper;

namespace Wardrobe.report
{
    public class mate_cn_wardrobe_window : Infoc
    {
        public const byte action_show = 1;
        public const byte action_click_buy = 2;
        public const byte action_click_cancel = 3;
        public const byte action_buy_success = 4;
        public const byte action_buy_failure = 5;

        /// <summary>
        /// Turns on force for the record whenever the base class resets it.
        /// </summary>
        protected override void reset()
        {
            this.setForce(true);
        }

        protected override string getTableName()
        {
            return "mate_cn_wardrobe_window";
        }

        public mate_cn_wardrobe_window action(byte action)
        {
                this.set("action", action);
                return this;
        }  
        public mate_cn_wardrobe_window  clothes_id(string clothes_id)
        {
            this.set("clothes_id", clothes_id);
            return this;
        }  
        public mate_cn_wardrobe_window clothes_price(long clothes_price)
        {
            this.set("clothes_price", clothes_price);
            return this;
        }

        public static void ReportAll(byte action,string goodsId,long price)
        {   
            KLog.Debug("mate_cn_wardrobe_window::"+$"{nameof(action)}:{action}, "+ $"goodsId:{goodsId}, "+ $"{nameof(price)}:{price}");
            new mate_cn_wardrobe_window().
                action(action).
                clothes_id(goodsId).
                clothes_price(price).
                report();
        }
    }
}
