/*
 * Pairs a GoodsItemBean with two pieces of state kept by callers: whether the item is checked
 * (applied) and whether it is owned. Ownership is held in a private OwnStatus enum that starts at
 * No. IsOwned maps true and false to Owned and No, and reads as owned for Owned or any later
 * value.
 */
using JetBrains.Annotations;

namespace Wardrobe.entity
{
    public class WrappedGoods
    {
        private GoodsItemBean _bean;
        private bool _isChecked;//由外界维护，资产是否应用
        private OwnStatus _ownStatus;//只有在本地有记录时

        public WrappedGoods([NotNull]GoodsItemBean bean)
        {
            _bean = bean;
        }

        public WrappedGoods(GoodsItemBean bean, bool isChecked)
        {
            _bean = bean;
            _isChecked = isChecked;
        }
        
        public GoodsItemBean Bean => _bean;

        public bool IsChecked
        {
            get { return _isChecked; }
            set { _isChecked = value; }
        }

        public bool IsOwned
        {
            // A new wrapper reads as not owned, because the enum's default is No.
            get { return _ownStatus >= OwnStatus.Owned; }
            set { _ownStatus = value ? OwnStatus.Owned : OwnStatus.No; }
        }

        public override string ToString()
        {
            return $"{nameof(_bean)}: {_bean}, {nameof(_isChecked)}: {_isChecked}";
        }

        /// <summary>
        /// 校验是否合法商品
        /// </summary>
        /// <param name="wrappedGoods"></param>
        /// <returns></returns>
        public static bool IsValid(WrappedGoods wrappedGoods)
        {
            // Valid means both the wrapper and its bean are non-null.
            return null != wrappedGoods && null != wrappedGoods.Bean;
        }

        private enum OwnStatus
        {
            No, // 没有
            Owned, // 拥有
        }
    }
}
