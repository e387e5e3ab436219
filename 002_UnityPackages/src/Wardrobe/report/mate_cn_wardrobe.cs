/*
 * Analytics record for the wardrobe screen, written to the mate_cn_wardrobe table through Infoc.
 * The byte constants are the action codes. The chainable setters fill the action, clothes_id and
 * clothes_price fields. ReportAll logs the values, then builds a new record and reports it in one
 * call. Callers with no item pass an empty id and -1 as the price.
 */
using Plugins.Platform.Wrapper;

namespace Wardrobe.report
{
    public class mate_cn_wardrobe : Infoc
    {
        public const byte action_show = 1;
        public const byte action_back = 2;
        public const byte action_save = 3;
        public const byte action_click_tab_clothes = 4;
        public const byte action_click_tab_hair_style = 5;
        public const byte action_click_tab_bg = 6;
        public const byte action_click_recharge = 7;
        public const byte action_save_success = 8;

        /// <summary>
        /// Turns on force for the record whenever the base class resets it.
        /// </summary>
        protected override void reset()
        {
            this.setForce(true);
        }

        protected override string getTableName()
        {
            return "mate_cn_wardrobe";
        }

        public mate_cn_wardrobe action(byte action)
        {
                this.set("action", action);
                return this;
        }  
        public mate_cn_wardrobe clothes_id(string clothes_id)
        {
            this.set("clothes_id", clothes_id);
            return this;
        }  
        public mate_cn_wardrobe clothes_price(long clothes_price)
        {
            this.set("clothes_price", clothes_price);
            return this;
        }

        /// <summary>
        /// Each call builds its own record, so no field values carry over between reports.
        /// </summary>
        public static void ReportAll(byte action,string goodsId,long price)
        {   
            KLog.Debug("mate_cn_wardrobe::"+$"{nameof(action)}:{action}, "+ $"goodsId:{goodsId}, "+ $"{nameof(price)}:{price}");
            new mate_cn_wardrobe().
                action(action).
                clothes_id(goodsId).
                clothes_price(price).
                report();
        }
    }
}
