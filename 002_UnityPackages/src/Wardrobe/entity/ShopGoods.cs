/*
 * Holds the same three Config.GoodsType values as GoodsCategory; CateDressUp is the background
 * type.
 */
using Common.Application.Constant;

namespace Wardrobe.entity
{
    public static class ShopGoods
    {
        public const int CateHair = Config.GoodsType.HairStyle;
        public const int CateDressUp = Config.GoodsType.Bg;
        public const int CateCloth = Config.GoodsType.ClothesSuit;
    }
}
