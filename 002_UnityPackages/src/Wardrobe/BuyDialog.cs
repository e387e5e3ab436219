/*
 * Opens a purchase prompt through the shared UI manager, fills it from a goods item, and forwards
 * its button clicks to delegates the caller registers afterwards. OnInitUi connects each button to
 * a lambda that reads the matching delegate field only when clicked, so listeners set after the
 * dialog opens still fire. OnDestroyUi calls the dismiss delegate and then clears all four fields.
 */
using Common.System.Base.UI.Core;
using UnityEngine;
using UnityEngine.UI;
using Wardrobe.entity;
using Common.Application.Loader;

namespace Wardrobe
{
    public class BuyDialog : BaseUi
    {
        [SerializeField] private Image goodsImageUi;
        [SerializeField] private Text goodsTitleUi;
        [SerializeField] private Text priceTextUi;
        [SerializeField] private Button buyButtonUi;
        [SerializeField] private Button cancelButtonUi;
        public delegate void OnDialogPositiveClick();

        public delegate void OnDialogNegativeClick();

        public delegate void OnDialogOutSideClick();

        public delegate void OnDismiss();

        private OnDialogPositiveClick _onDialogPositiveClick;
        private OnDialogNegativeClick _onDialogNegativeClick;
        private OnDialogOutSideClick _onDialogOutSideClick;
        private OnDismiss _dismissListener;
        
        /// <summary>
        /// Returns null when either argument is null or the manager opens nothing; a non-null
        /// result of another type makes the explicit cast throw.
        /// </summary>
        public static BuyDialog ShowBuyDialog(Transform parent, GoodsItemBean goods)
        {
            if (parent == null || goods == null)
            {
                KLog.Debug("BuyDialog#ShowBuyDialog: parent||goods is null.");
                return null;
            }

            var instance = (BuyDialog) UiManager.Instance.OpenUi("UiBuyDialog", null, parent);
            if (instance != null)
            {
                instance.SetGoodsBean(goods);
            }

            return instance;
        }

        public override void OnInitUi()
        {
            // Clearing first keeps a repeated OnInitUi from stacking a second forwarding handler
            // on the same button.
            buyButtonUi.onClick.RemoveAllListeners();
            buyButtonUi.onClick.AddListener(() =>
            {
                _onDialogPositiveClick?.Invoke();
            });
            cancelButtonUi.onClick.RemoveAllListeners();
            cancelButtonUi.onClick.AddListener(() =>
            {
                _onDialogNegativeClick?.Invoke();
            });
            // The Button on the dialog's own root reports taps that reach it as outside clicks;
            // GetComponent must find one there.
            var rootButton = transform.GetComponent<Button>();
            rootButton.onClick.AddListener(() =>
            {
                _onDialogOutSideClick?.Invoke();
            });
        }

        public override void OnDestroyUi()
        {
            base.OnDestroyUi();
            // Fires after the base teardown and before the fields are cleared, so the caller
            // learns of the close once.
            _dismissListener?.Invoke();
            _onDialogPositiveClick = null;
            _onDialogNegativeClick = null;
            _onDialogOutSideClick = null;
            _dismissListener = null;
        }

        private void SetGoodsBean(GoodsItemBean goods)
        {
            if (goods == null)
            {
                KLog.Debug("BuyDialog#SetGoodsBean: itemBean is null.");
                return;
            }

            // The sprite arrives in a callback, possibly after the name and price are shown.
            ImageLoader.LoadImage<Sprite>(goods.Image,(sprite)=> { goodsImageUi.sprite = sprite; });
            goodsTitleUi.text = goods.Name;
            priceTextUi.text = $"{goods.Price}";
        }

        /// <summary>
        /// Each call replaces all three delegates, so an omitted one becomes null and that click
        /// does nothing.
        /// </summary>
        public void SetOnDialogClickListener(OnDialogPositiveClick onDialogPositiveClick,
            OnDialogNegativeClick onDialogNegativeClick = null,
            OnDialogOutSideClick onDialogOutSideClick = null)
        {
            _onDialogPositiveClick = onDialogPositiveClick;
            _onDialogNegativeClick = onDialogNegativeClick;
            _onDialogOutSideClick = onDialogOutSideClick;
        }

        public void SetOnDismissListener(OnDismiss onDismiss)
        {
            _dismissListener = onDismiss;
        }
    }
}
