/*
 * Shop purchase report sent to table mate_shop_buy. SetGoodsData fills the item id, price, status
 * and type from a WrappedGoods, and it reads the action stored by SetAction.
 */
using Plugins.Platform.Wrapper;
using Wardrobe.entity;

namespace Business.Report
{
    public class mate_shop_buy : Infoc
    {
        public const int ActionPreView = 1; // 预览
        public const int ActionClickSave = 2; //点击保存
        public const int ActionClickBuy = 3; // 点击购买
        public const int ActionBuyCancel = 4; //取消购买

        public const int ActionBuySuccess = 101; //购买成功
        public const int ActionBuyCoinNotEnough = 102; //钱不够
        public const int ActionBuyFailure = 103; //购买失败


        private const int TypeClothes = 1; // 衣服
        private const int TypeHairStyle = 2; //发型
        private const int TypeBackGround = 3; //背景

        private const int StatusNotOwn = 1;
        private const int StatusOwn = 2;
        /// <summary>
        /// Copy of the last action set, kept so that SetGoodsData can decide whether ownership is
        /// reported.
        /// </summary>
        private int _action; //动作

        protected override void reset()
        {
            setForce(true);
        }

        protected override string getTableName()
        {
            return "mate_shop_buy";
        }

        public mate_shop_buy SetAction(int action)
        {
            set("action", action);
            _action = action;
            return this;
        }

        /// <summary>
        /// Call SetAction first: item_status is 1 or 2 only for preview and save, and 0 for any
        /// other action or when no action was set. A null goods or Bean leaves every item field
        /// unset. Example: previewing an owned item gives item_status 2.
        /// </summary>
        public mate_shop_buy SetGoodsData(WrappedGoods goods)
        {
            if (goods?.Bean == null)
            {
                return this;
            }

            set("item_id", goods.Bean.ProductId);
            set("item_price", goods.Bean.Price);

            if (_action == ActionPreView || _action == ActionClickSave)
            {
                set("item_status", goods.IsOwned ? StatusOwn : StatusNotOwn);
            }
            else
            {
                set("item_status", 0);
            }

            int itemType;
            // Shop categories map to report types as follows: dress-up gives 3, cloth gives 1,
            // hair gives 2, and any other category gives 0.
            switch (goods.Bean.Category)
            {
                case ShopGoods.CateDressUp:
                    itemType = TypeBackGround;
                    break;
                case ShopGoods.CateCloth:
                    itemType = TypeClothes;
                    break;
                case ShopGoods.CateHair:
                    itemType = TypeHairStyle;
                    break;
                default:
                    itemType = 0;
                    break;
            }

            set("item_type", itemType);
            return this;
        }
    }
}
