/*
 * Reports a recharge outcome. The constructor sets only the success flag and the message. The
 * order id, integer product id, platform and error code start at their defaults and can be filled
 * through their public setters.
 */
namespace UnityPackages.Business.CmModel
{
    /// <summary>
    /// 充值结果
    /// </summary>
    public class RechargeResult
    {
        public RechargeResult(bool isRechargeSuccess, string message)
        {
            this.isRechargeSuccess = isRechargeSuccess;
            this.message = message;
        }

        /// <summary>
        /// 充值是否充值成功
        /// true充值成功，false充值失败
        /// </summary>
        public bool isRechargeSuccess { get; set; }

        /// <summary>
        /// 充值结果的message
        /// </summary>
        public string message { get; set; }

        public string orderId { get; set; }

        public int productIdWithInt { get; set; }

        public string platform { get; set; }

        public RECHARGE_ERROR_CODE RechargeErrorCode { get; set; }

    }
}
