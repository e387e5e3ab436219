/*
 * A data record for a shop item: product id, name, description, category, image, base and
 * discounted price, level, exp, weight and a local coming-soon flag, built on Bean. Properties
 * expose only some of the fields; rebate_price, level and exp have no accessors in this class and
 * are read only by ToString. Instances are built in code by GoodsModel, which wraps them in
 * WrappedGoods.
 */
using Common.System.Base.Data.DB.Wrapper;

namespace Wardrobe.entity
{
    public class GoodsItemBean : Bean
    {
        private string product_id; // 商品唯一ID，非灵户ID - PK
        private string name; // 名称
        private string description; // 描述
        private int category; // 商品分类
        private string image; // 图标
        private int price; // 基准价格
        private int rebate_price; // 折后价格
        private int level; // 级别: 1/2/3 普通/高级/稀有
        private int exp; // 笔刷经验
        private int weight; // 权重
        /// <summary>
        /// Defaults to false; GoodsModel sets it for items that are listed but flagged as coming
        /// soon.
        /// </summary>
        private bool isComingSoon; // 功能即将上线，使用本地字段支持
        public string ProductId
        {
            get { return product_id; }
            set { product_id = value; }
        }
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        public string Description
        {
            get { return description; }
            set { description = value; }
        }
        public int Category
        {
            get { return category; }
            set { category = value; }
        }
        public string Image
        {
            get { return image; }
            set { image = value; }
        }
        public int Price
        {
            get { return price; }
            set { price = value; }
        }
        public int Weight
        {
            get { return weight; }
            set { weight = value; }
        }

        public bool IsComingSoon
        {
            get { return isComingSoon; }
            set { isComingSoon = value; }
        }

        /// <summary>
        /// Adb shell dumpsys 格式化方式
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Produces a single-line "key: value" listing of all eleven fields, including the
            // three that have no properties.
            return "product_id: " + product_id
                + ", name: " + name
                + ", description: " + description
                + ", " + string.Format("{0}: {1}, ", "category", category)
                + "image: " + image
                + ", " + string.Format("{0}: {1}, ", "price", price)
                + string.Format("{0}: {1}, ", "rebate_price", rebate_price)
                + string.Format("{0}: {1},", "level", level)
                + string.Format("{0}: {1}, ", "exp", exp)
                + string.Format("{0}: {1}", "weight", weight)
                + string.Format("{0}: {1}", "isComingSoon", isComingSoon);
        }
    }
}
