/*
 * Renders GoodsList as children of this transform. Existing children are reused by position, and
 * the GoodsItem prefab is instantiated from Resources only when there are more goods than
 * children. Changing GoodsList does not redraw anything; NotifyDataChanged must be called
 * afterwards. A click reports the item's index and goods to the listener set through
 * SetOnItemClickListener.
 */
using System.Collections.Generic;
using Common.Application.Loader;
using UnityEngine;
using UnityEngine.UI;
using Wardrobe.entity;

namespace Wardrobe
{
    // 商品列表：每个商品一个条目（图标、名称、价格、已拥有/选中/即将上线）
    public class GoodsListAdapter : MonoBehaviour
    {
        private const string ItemPrefabPath = "Prefabs/Wardrobe/GoodsItem";

        public delegate void OnItemClick(int index, WrappedGoods goods);

        private OnItemClick _onItemClick;

        public List<WrappedGoods> GoodsList { get; set; }

        public void SetOnItemClickListener(OnItemClick listener)
        {
            _onItemClick = listener;
        }

        public WrappedGoods GetCheckedItem()
        {
            // Returns the first checked goods, or null when none is checked or the list is null.
            return GoodsList?.Find(goods => goods.IsChecked);
        }

        public void NotifyDataChanged()
        {
            int count = GoodsList == null ? 0 : GoodsList.Count;
            for (int i = 0; i < count; i++)
            {
                // Reuse is by position: child i always shows goods i, so every child of this
                // transform is treated as a goods item.
                Transform item = i < transform.childCount
                    ? transform.GetChild(i)
                    : Instantiate(Resources.Load<GameObject>(ItemPrefabPath), transform, false).transform;
                // Re-shows a child that an earlier call hid when the list was shorter.
                item.gameObject.SetActive(true);
                BindItem(item, i, GoodsList[i]);
            }

            // --- 多余的条目隐藏，留待复用 ---
            for (int i = count; i < transform.childCount; i++)
            {
                transform.GetChild(i).gameObject.SetActive(false);
            }
        }

        private void BindItem(Transform item, int index, WrappedGoods goods)
        {
            item.name = goods.Bean.ProductId;
            Image image = item.Find("Image").GetComponent<Image>();
            // The sprite is set in the loader's callback rather than at this point.
            ImageLoader.LoadImage<Sprite>(goods.Bean.Image, sprite => { image.sprite = sprite; });
            item.Find("Name").GetComponent<Text>().text = goods.Bean.Name;
            item.Find("Price").GetComponent<Text>().text = $"{goods.Bean.Price}";
            item.Find("OwnedFlag").gameObject.SetActive(goods.IsOwned);
            item.Find("CheckedFlag").gameObject.SetActive(goods.IsChecked);
            item.Find("ComingSoonFlag").gameObject.SetActive(goods.Bean.IsComingSoon);

            Button button = item.GetComponent<Button>();
            // Removes the previous binding's listener so that a reused item does not also fire
            // with its old index and goods.
            button.onClick.RemoveAllListeners();
            // index and goods are captured for each binding, while _onItemClick is read at click
            // time, so a listener set later still applies.
            button.onClick.AddListener(() => { _onItemClick?.Invoke(index, goods); });
        }
    }
}
