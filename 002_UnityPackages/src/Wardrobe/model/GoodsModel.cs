/*
 * Supplies wardrobe item lists built in code (clothes suits, hair styles and backgrounds), each
 * item wrapped in WrappedGoods. For suits, GetClothesSuitList lays saved state from PrefsUtils
 * over a fresh list: the saved preferred suit id marks which item is checked, and a
 * semicolon-separated string of owned ids marks ownership. The first suit is also marked owned,
 * and it is checked when no saved preference matches. SavePreferenceOfGoods and SaveOwnedGoods
 * write that same state back for the suit category only; other categories are accepted and
 * ignored. Each call rebuilds the lists, so flags set on returned objects are not kept between
 * calls.
 */
using System.Collections.Generic;
using Wardrobe.entity;

namespace Wardrobe.model
{
    public class GoodsModel
    {
        /// <summary>
        /// 查询套装资产 with 优先级 和 归属 信息设置
        /// </summary>
        /// <returns></returns>
        public List<WrappedGoods> GetClothesSuitList()
        {
            // A new list is built on each call, so nothing set on a previous result carries over;
            // only the prefs below restore state.
            List<WrappedGoods> goodsItemBeanList = GenClothesGoods();

            if (goodsItemBeanList != null && goodsItemBeanList.Count > 0)
            {
                //--- 偏好设置 ---
                bool existPreferenceItem = false;
                // Every item whose ProductId equals the saved id is checked; an empty id means no
                // preference, which is what GetPreferenceOfGoods returns for non-suit categories.
                string goodsId = GetPreferenceOfGoods(GoodsCategory.CATEGORY_CLOTHES_SUIT);
                if (!string.IsNullOrEmpty(goodsId))
                {
                    foreach (var item in goodsItemBeanList)
                    {
                        if (goodsId.Equals(item.Bean.ProductId))
                        {
                            existPreferenceItem = true;
                            item.IsChecked = true;
                        }
                    }
                }
                // 找不到偏好资产或数据不存在，默认第一个为偏好资产
                if (!existPreferenceItem)
                {
                    // Fallback when the preference is empty or names an unknown id; e.g. a saved
                    // "suit_old" matches nothing here, so the white T-shirt at index 0 is checked.
                    goodsItemBeanList[0].IsChecked = true;
                }

                //--- 拥有资产 初始化 ---
                string goodsIdsString = Common.System.Base.Data.PrefsUtils.GetOwnedClothesGoodsIds("");
                string[] goodsIds = goodsIdsString?.Split(';');
                if (goodsIds != null && goodsIds.Length >= 1)
                {
                    // For each saved id, the first item with that ProductId is marked owned; the
                    // inner break stops at the first match, and ids with no item are ignored.
                    foreach (var id in goodsIds)
                    {
                        foreach (var item in goodsItemBeanList)
                        {
                            if (item.Bean.ProductId.Equals(id))
                            {
                                item.IsOwned = true;
                                break;
                            }
                        }
                    }
                }

                //--- 默认 第一个资产为拥有 ---
                goodsItemBeanList[0].IsOwned = true;
            }

            return goodsItemBeanList;
        }

        /// <summary>
        /// 获取套装资产列表 
        /// </summary>
        /// <returns></returns>
        private List<WrappedGoods> GenClothesGoods()
        {
            // List order matters: index 0 is the default checked and default owned suit in
            // GetClothesSuitList, so the white T-shirt priced 0 must stay first.
            List<WrappedGoods> goodsItemBeanList = new List<WrappedGoods>();

            GoodsItemBean plainShirt = new GoodsItemBean()
            {
                ProductId = "suit_white_T_shirt",
                Name = "白色T恤",
                Category = GoodsCategory.CATEGORY_CLOTHES_SUIT,
                Image = "resource://Drawable/Wardrobe/wardrobe_clothes_suit_1",
                Price = 0
            };
            GoodsItemBean doggy = new GoodsItemBean()
            {
                ProductId = "suit_doggy",
                Name = "狗狗睡衣",
                Category = GoodsCategory.CATEGORY_CLOTHES_SUIT,
                Image = "resource://Drawable/Wardrobe/wardrobe_clothes_suit_2",
                Price = 0
            };
            GoodsItemBean college = new GoodsItemBean()
            {
                ProductId = "suit_college",
                Name = "学院风",
                Category = GoodsCategory.CATEGORY_CLOTHES_SUIT,
                Image = "resource://Drawable/Wardrobe/wardrobe_clothes_suit_4",
                Price = 400
            };
            GoodsItemBean casual = new GoodsItemBean()
            {
                ProductId = "suit_casual",
                Name = "休闲套装",
                Category = GoodsCategory.CATEGORY_CLOTHES_SUIT,
                Image = "resource://Drawable/Wardrobe/wardrobe_clothes_suit_6",
                Price = 500
            };
            // This suit and the four after it are flagged IsComingSoon; the first four suits are
            // not.
            GoodsItemBean dungarees = new GoodsItemBean()
            {
                ProductId = "suit_beidaiku",
                Name = "背带裤",
                Category = GoodsCategory.CATEGORY_CLOTHES_SUIT,
                Image = "resource://Drawable/Wardrobe/wardrobe_clothes_suit_7",
                Price = 450,
                IsComingSoon = true
            };
            GoodsItemBean wizard = new GoodsItemBean()
            {
                ProductId = "suit_mofaxueyuan",
                Name = "魔法学院",
                Category = GoodsCategory.CATEGORY_CLOTHES_SUIT,
                Image = "resource://Drawable/Wardrobe/wardrobe_clothes_suit_8",
                Price = 500,
                IsComingSoon = true
            };
            GoodsItemBean sport = new GoodsItemBean()
            {
                ProductId = "suit_yundongtaozhuang",
                Name = "运动套装",
                Category = GoodsCategory.CATEGORY_CLOTHES_SUIT,
                Image = "resource://Drawable/Wardrobe/wardrobe_clothes_suit_9",
                Price = 350,
                IsComingSoon = true
            };
            GoodsItemBean gentleman = new GoodsItemBean()
            {
                ProductId = "suit_shenshi",
                Name = "绅士",
                Category = GoodsCategory.CATEGORY_CLOTHES_SUIT,
                Image = "resource://Drawable/Wardrobe/wardrobe_clothes_suit_10",
                Price = 500,
                IsComingSoon = true
            };
            GoodsItemBean hoodie = new GoodsItemBean()
            {
                ProductId = "suit_maoshan",
                Name = "帽衫",
                Category = GoodsCategory.CATEGORY_CLOTHES_SUIT,
                Image = "resource://Drawable/Wardrobe/wardrobe_clothes_suit_11",
                Price = 400,
                IsComingSoon = true
            };

            // The add order sets the list order and therefore which suit is index 0.
            goodsItemBeanList.Add(new WrappedGoods(plainShirt));
            goodsItemBeanList.Add(new WrappedGoods(doggy));
            goodsItemBeanList.Add(new WrappedGoods(college));
            goodsItemBeanList.Add(new WrappedGoods(casual));
            goodsItemBeanList.Add(new WrappedGoods(dungarees));
            goodsItemBeanList.Add(new WrappedGoods(wizard));
            goodsItemBeanList.Add(new WrappedGoods(sport));
            goodsItemBeanList.Add(new WrappedGoods(gentleman));
            goodsItemBeanList.Add(new WrappedGoods(hoodie));

            return goodsItemBeanList;
        }

        /// <summary>
        /// 获取 特定资产 的 偏好设置
        /// </summary>
        /// <param name="categoryId"></param>
        /// <returns></returns>
        private string GetPreferenceOfGoods(int categoryId)
        {
            // Only the suit preference is stored; hair style, background and unknown categories
            // return an empty string, which callers treat as no preference.
            switch (categoryId)
            {
                case GoodsCategory.CATEGORY_HAIR_STYLE:
                    return "";
                case GoodsCategory.CATEGORY_BACKGROUND:
                    return "";
                case GoodsCategory.CATEGORY_CLOTHES_SUIT:
                    return Common.System.Base.Data.PrefsUtils.GetPreferenceClothesId();
                default:
                    return "";
            }
        }

        /// <summary>
        /// 保存 特定资产 的 偏好设置
        /// </summary>
        /// <param name="categoryId"></param>
        /// <param name="goodsId"></param>
        public void SavePreferenceOfGoods(int categoryId, string goodsId)
        {
            // Only suits are written; for other categories the id is dropped. The id is passed to
            // PrefsUtils without any check.
            switch (categoryId)
            {
                case GoodsCategory.CATEGORY_HAIR_STYLE:
                    break;
                case GoodsCategory.CATEGORY_BACKGROUND:
                    break;
                case GoodsCategory.CATEGORY_CLOTHES_SUIT:
                    Common.System.Base.Data.PrefsUtils.SetPreferenceClothesId(goodsId);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 保存 某资产 的 拥有信息
        /// </summary>
        /// <param name="categoryId"></param>
        /// <param name="goodsId"></param>
        /// <returns></returns>
        public bool SaveOwnedGoods(int categoryId, string goodsId)
        {
            // 空，不做处理
            if (string.IsNullOrEmpty(goodsId) || string.IsNullOrWhiteSpace(goodsId))
            {
                return false;
            }

            // Blank ids have already been rejected above, so every branch below works with a
            // non-empty id.
            switch (categoryId)
            {
                case GoodsCategory.CATEGORY_HAIR_STYLE:
                    break;
                case GoodsCategory.CATEGORY_BACKGROUND:
                    break;
                case GoodsCategory.CATEGORY_CLOTHES_SUIT:
                    bool existItem = false;
                    // Reads the saved owned ids and looks for an exact match of goodsId among the
                    // ';' pieces.
                    string str = Common.System.Base.Data.PrefsUtils.GetOwnedClothesGoodsIds("");
                    if (!string.IsNullOrEmpty(str) && !string.IsNullOrWhiteSpace(str))
                    {
                        string[] goodsIds = str.Split(';');
                        if (goodsIds.Length >= 1)
                        {
                            foreach (var id in goodsIds)
                            {
                                if (goodsId.Equals(id))
                                {
                                    existItem = true;
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        // A blank stored value is treated as empty, so the first save stores just
                        // "goodsId;".
                        str = "";
                    }
                    
                    if (!existItem)
                    {
                        // Appends the id and its terminator, e.g. "suit_doggy;" plus
                        // "suit_college" becomes "suit_doggy;suit_college;", the format
                        // GetClothesSuitList splits.
                        str = $"{str}{goodsId};";
                        Common.System.Base.Data.PrefsUtils.SetOwnedClothesGoodsIds(str);
                    }
                    else
                    {
                        // An id that is already stored is logged and nothing is written.
                        KLog.Debug("已经拥有该资产 categoryId:{0},goodsId:{1}", categoryId, goodsId);
                        return false;
                    }
                    break;
                default:
                    break;
            }

            return false;
        }

        /// <summary>
        /// 查询发型资产 with 优先级 和 归属 信息设置
        /// </summary>
        /// <returns></returns>
        public List<WrappedGoods> GetHairStyleList()
        {
            // Hair styles are built fresh on each call and never read from prefs. Only the default
            // style (price 0, weight 1) is checked, through the two-argument constructor; the
            // other five are flagged coming soon.
            GoodsItemBean style1 = new GoodsItemBean()
            {
                ProductId = "hair_style_default",
                Name = "日常",
                Category = GoodsCategory.CATEGORY_HAIR_STYLE,
                Image = "resource://Drawable/Wardrobe/hair_style_default",
                Price = 0,
                Weight = 1
            };
            GoodsItemBean style2 = new GoodsItemBean()
            {
                ProductId = "hair_style_001",
                Name = "韩式",
                Category = GoodsCategory.CATEGORY_HAIR_STYLE,
                Image = "resource://Drawable/Wardrobe/hair_style_001",
                Price = 50,
                IsComingSoon = true
            };
            GoodsItemBean style3 = new GoodsItemBean()
            {
                ProductId = "hair_style_002",
                Name = "阳光",
                Category = GoodsCategory.CATEGORY_HAIR_STYLE,
                Image = "resource://Drawable/Wardrobe/hair_style_002",
                Price = 50,
                IsComingSoon = true
            };
            GoodsItemBean style4 = new GoodsItemBean()
            {
                ProductId = "hair_style_003",
                Name = "银色",
                Category = GoodsCategory.CATEGORY_HAIR_STYLE,
                Image = "resource://Drawable/Wardrobe/hair_style_003",
                Price = 50,
                IsComingSoon = true
            };
            GoodsItemBean style5 = new GoodsItemBean()
            {
                ProductId = "hair_style_004",
                Name = "艺术家",
                Category = GoodsCategory.CATEGORY_HAIR_STYLE,
                Image = "resource://Drawable/Wardrobe/hair_style_004",
                Price = 50,
                IsComingSoon = true
            };
            GoodsItemBean style6 = new GoodsItemBean()
            {
                ProductId = "hair_style_005",
                Name = "嘻哈",
                Category = GoodsCategory.CATEGORY_HAIR_STYLE,
                Image = "resource://Drawable/Wardrobe/hair_style_005",
                Price = 50,
                IsComingSoon = true
            };

            List<WrappedGoods> goodsItemBeanList = new List<WrappedGoods>();
            // None of these wrappers is marked owned, so IsOwned reads false for every hair style.
            goodsItemBeanList.Add(new WrappedGoods(style1, true));
            goodsItemBeanList.Add(new WrappedGoods(style2));
            goodsItemBeanList.Add(new WrappedGoods(style3));
            goodsItemBeanList.Add(new WrappedGoods(style4));
            goodsItemBeanList.Add(new WrappedGoods(style5));
            goodsItemBeanList.Add(new WrappedGoods(style6));

            return goodsItemBeanList;
        }

        /// <summary>
        /// 查询背景资产 with 优先级 和 归属 信息设置
        /// </summary>
        /// <returns></returns>
        public List<WrappedGoods> GetBgList()
        {
            // A single default background, returned checked and not owned.
            GoodsItemBean style1 = new GoodsItemBean()
            {
                ProductId = "bg_style_default",
                Name = "几何蓝",
                Category = GoodsCategory.CATEGORY_BACKGROUND,
                Image = "resource://Drawable/Wardrobe/wardrobe_bg_default",
                Price = 0,
                Weight = 1,
            };

            List<WrappedGoods> goodsItemBeanList = new List<WrappedGoods>();
            goodsItemBeanList.Add(new WrappedGoods(style1, true));

            return goodsItemBeanList;
        }

        /// <summary>
        /// 购买商品
        /// </summary>
        /// <param name="goods">商品</param>
        /// <param name="callback">购买状态回调</param>
        public void BuyIt(GoodsItemBean goods, IBuyGoodsCallback callback)
        {
        }

        /// <summary>
        /// 购买商品状态回调
        /// </summary>
        public interface IBuyGoodsCallback
        {
            void OnBuyItSuccess();
            void OnBuyItFailure();
        }
    }
}
