/*
 * Shows one coin product (price, coin count, icon) and runs a recharge for it when its button is
 * pressed, then passes the outcome to a callback as 101 for success, 102 for cancel or 103 for
 * failure. The recharge and verification callbacks do not raise that callback themselves; they set
 * flags that Update consumes on a later frame, and Update also issues the VerifyOrder call.
 * InitCoinData reads the product only once, from Start, so SetCoinData has to be called before the
 * item's first frame. Each press also sends a mate_coin_recharge report.
 */
using Common.Application.Widget;
using UnityEngine;
using UnityEngine.UI;
using UnityPackages.Business.CmModel;
using UnityPackages.Business.CmLogic;
using UnityPackages.Business.CmNetwork;
using Business.Report;

namespace Common.System.Base.UI.Widget
{
    public class ChargeCoinItem : MonoBehaviour
    {
        public Image imageIcon;
        public Text coinText;
        public Text priceText;
        public Button payButton;

        private ProductBean _productBean;

        /// <summary>
        /// VerifyOrder failure message that counts as a cancel (102) instead of a failure (103).
        /// </summary>
        private const string WeiXinRechargeCancel = "-2";

        /// <summary>
        /// Result flags are set by callbacks and cleared by Update. If several are set before the
        /// next frame, they are handled in the order fail, success, cancel, then order
        /// verification.
        /// </summary>
        private bool _isRechargeFail;
        private bool _isRechargeSuccess;
        private bool _isRechargeCancel;
        private bool _needVerifyOrder;

        /// <summary>
        /// These hold the order returned with NEED_VERIFY_ORDER until Update passes them to
        /// VerifyOrder.
        /// </summary>
        private string _currentOrderId;
        private int _currentProductIdWithInt;
        private string _currentOrderMessage;

        private global::System.Action<int, ProductBean> _chargeCallback;

        private int _sourceFrom;

        /// <summary>
        /// Blocks repeated presses. It is set before Recharge and cleared only inside its callback,
        /// so while a recharge is pending the button does nothing.
        /// </summary>
        private bool _isChargeLoading;

        private void Start()
        {
            payButton.onClick.AddListener(GoToPay);
            InitCoinData();
        }

        private void Update()
        {
            if (_isRechargeFail)
            {
                _isRechargeFail = false;
                _chargeCallback?.Invoke(103, _productBean);
            }

            if (_isRechargeSuccess)
            {
                _isRechargeSuccess = false;
                _chargeCallback?.Invoke(101, _productBean);
            }

            if (_isRechargeCancel)
            {
                _isRechargeCancel = false;
                _chargeCallback?.Invoke(102, _productBean);
            }

            if (_needVerifyOrder)
            {
                _needVerifyOrder = false;
                // The result arrives in OnAndroidVerifyOrderCallback, which only sets a flag, so
                // the 101/102/103 callback fires on a frame after this one.
                SingleTon<BusinessSDK>.Instance.RechargeHelper().VerifyOrder(_currentOrderId, _currentProductIdWithInt, _currentOrderMessage, OnAndroidVerifyOrderCallback);
            }
        }

        private void InitCoinData()
        {
            if (_productBean == null)
            {
                return;
            }

            // The price is stored in hundredths, so a price of 600 shows as ￥6 and 99 shows as
            // ￥0.99.
            priceText.text = $"￥{_productBean.price / 100.0f}";
            coinText.text = _productBean.coinNum.ToString();
            string imgUrl = _productBean.icon;
            if (!string.IsNullOrEmpty(imgUrl))
            {
                SingleTon<HttpImageLoader>.Instance.LoadImg<Sprite>(imgUrl, ImageLoaderType.png, null, imageIcon);
            }
        }

        private void GoToPay()
        {
            if (_productBean == null)
            {
                return;
            }

            if (_isChargeLoading)
            {
                return;
            }
            _isChargeLoading = true;
            SingleTon<BusinessSDK>.Instance.RechargeHelper().Recharge(_productBean.id, rechargeResult =>
            {
                _isChargeLoading = false;

                // A null result is treated as a failure (103).
                if (rechargeResult == null)
                {
                    _isRechargeFail = true;
                    return;
                }

                bool isRechargeSuccess = rechargeResult.isRechargeSuccess;
                string message = rechargeResult.message;
                string orderId = rechargeResult.orderId;
                int productIdWithInt = rechargeResult.productIdWithInt;
                RECHARGE_ERROR_CODE rechargeErrorCode = rechargeResult.RechargeErrorCode;
                if (isRechargeSuccess)
                {
                    // A successful recharge without NEED_VERIFY_ORDER sets no flag, so no result
                    // code is sent for it from here.
                    if (rechargeErrorCode == RECHARGE_ERROR_CODE.NEED_VERIFY_ORDER)
                    {
                        _currentOrderId = orderId;
                        _currentProductIdWithInt = productIdWithInt;
                        _currentOrderMessage = message;
                        _needVerifyOrder = true;
                    }
                }
                else
                {
                    if (rechargeErrorCode == RECHARGE_ERROR_CODE.CANCEL_RECHARGE)
                    {
                        _isRechargeCancel = true;
                    }
                    else
                    {
                        _isRechargeFail = true;
                    }
                }
            });
            // The click report is sent right after Recharge is called, before any result, and
            // always carries the pay way ActionPayWayWeiXin.
            new mate_coin_recharge().SetAction(mate_coin_recharge.ActionClickItem).SetItemId(_productBean.id.ToString()).SetPayWay(mate_coin_recharge.ActionPayWayWeiXin)
                .SetSource(_sourceFrom).report();
        }

        private void OnAndroidVerifyOrderCallback(bool success, string msg)
        {
            if (success)
            {
                _isRechargeSuccess = true;
            }
            else
            {
                if (string.Equals(msg, WeiXinRechargeCancel))
                {
                    _isRechargeCancel = true;
                }
                else
                {
                    _isRechargeFail = true;
                }
            }
        }

        public void SetCoinData(ProductBean productBean)
        {
            // A null product is ignored and the previously set product is kept.
            if (productBean == null)
            {
                return;
            }

            _productBean = productBean;
        }

        public void SetSourceFrom(int source)
        {
            _sourceFrom = source;
        }

        /// <summary>
        /// The callback receives the result code and the product of this item; ChargeDialog
        /// supplies it.
        /// </summary>
        public void SetChargeCallBack(global::System.Action<int, ProductBean> chargeCallback)
        {
            _chargeCallback = chargeCallback;
        }
    }
}
