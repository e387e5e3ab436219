/*
 * Runs the recharge flow. GetRechargeList fetches products for a coin type. Recharge asks the
 * server for an order, hands its id to BillingService.Pay, and maps the pay state into a
 * RechargeResult. The caller then passes that result's order id, product id and message (the pay
 * state code as text) to VerifyOrder, which asks the server to confirm payment. Every request goes
 * through RequestServerImp.PostForData with the common parameters plus its own fields.
 */
using System;
using System.Collections.Generic;
using Billing;
using Common.Application.Net;
using UnityPackages.Business.CmModel;
using UnityPackages.Business.CmNetwork;

namespace UnityPackages.Business.CmLogic
{
    // 充值：下单，支付，支付成功后由调用方校验订单
    public class BusinessRechargeImp : IBusinessRecharge
    {
        /// <summary>
        /// The order status string the verify response must carry for the order to count as paid.
        /// </summary>
        private const string ORDER_STATUS_PAID = "1";

        public void Init()
        {
        }

        public void GetRechargeList(string coinType, Action<List<ProductBean>> action)
        {
            Dictionary<string, object> paramaters = HttpCommonParams.CreateCustomParamaters();
            paramaters.Add("coin_type", coinType);
            RequestServerImp.PostForData(NetworkImp.TYPE_REQUEST_WALLET, HttpConst.GET_PAY_LIST_URL, paramaters, action);
        }

        public void Recharge(int productId, Action<RechargeResult> action)
        {
            Dictionary<string, object> paramaters = HttpCommonParams.CreateCustomParamaters();
            paramaters.Add("product_id", productId);
            RequestServerImp.PostForData<PayOrderBean>(NetworkImp.TYPE_REQUEST_WALLET, HttpConst.GET_PAY_ORDER_URL, paramaters, order =>
            {
                // With no order id, payment is never started and the result is ORDER_FAIL.
                if (order == null || string.IsNullOrEmpty(order.orderId))
                {
                    action(new RechargeResult(false, "order fail") {productIdWithInt = productId, RechargeErrorCode = RECHARGE_ERROR_CODE.ORDER_FAIL});
                    return;
                }

                // Pay returns an int that is cast to PayResultState. Its numeric value becomes the
                // result message.
                PayResultState payState = (PayResultState) BillingService.Pay(order.orderId);
                // ERR_OK gives success with NEED_VERIFY_ORDER, ERR_USER_CANCEL gives
                // CANCEL_RECHARGE, and any other state gives ORDER_FAIL.
                action(new RechargeResult(payState == PayResultState.ERR_OK, ((int) payState).ToString())
                {
                    orderId = order.orderId,
                    productIdWithInt = productId,
                    RechargeErrorCode = payState == PayResultState.ERR_OK ? RECHARGE_ERROR_CODE.NEED_VERIFY_ORDER
                        : payState == PayResultState.ERR_USER_CANCEL ? RECHARGE_ERROR_CODE.CANCEL_RECHARGE : RECHARGE_ERROR_CODE.ORDER_FAIL
                });
            });
        }

        // message为支付结果码，非成功（如"-2"用户取消）直接回调失败
        public void VerifyOrder(string orderId, int productIdWithInt, string message, Action<bool, string> action)
        {
            // The message must equal the text of ERR_OK's code exactly, as Recharge writes it.
            // Otherwise the server is not called.
            if (message != ((int) PayResultState.ERR_OK).ToString())
            {
                action(false, message);
                return;
            }

            Dictionary<string, object> paramaters = HttpCommonParams.CreateCustomParamaters();
            paramaters.Add("transaction_id", orderId);
            paramaters.Add("product_id", productIdWithInt);
            RequestServerImp.PostForData<VerifyOrderBean>(NetworkImp.TYPE_REQUEST_WALLET, HttpConst.GET_VERIFY_ORDER_URL, paramaters, verify =>
            {
                // Paid only when a response exists and its status is "1". On failure the second
                // argument is the VERIFY_ORDER_FAIL code as text.
                bool paid = verify != null && verify.status == ORDER_STATUS_PAID;
                action(paid, paid ? verify.status : ((int) RECHARGE_ERROR_CODE.VERIFY_ORDER_FAIL).ToString());
            });
        }
    }
}
