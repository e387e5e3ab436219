/*
 * Gives the hair style, background and clothes suit types from Config.GoodsType names as category
 * constants.
 */
using Common.Application.Constant;

namespace Wardrobe.entity
{
    public static class GoodsCategory
    {
        public const int CATEGORY_HAIR_STYLE = Config.GoodsType.HairStyle;
        public const int CATEGORY_BACKGROUND = Config.GoodsType.Bg;
        public const int CATEGORY_CLOTHES_SUIT = Config.GoodsType.ClothesSuit;
    }
}
