using Newtonsoft.Json;


namespace UnityPackages.Business.CmModel
{
    /// <summary>
    /// 支付校验结果的bean
    /// </summary>
    public class VerifyOrderBean
    {

        /// <summary>
        /// 校验的状态
        /// </summary>
        public string status { get; set; }

        /// <summary>
        /// 订单的id
        /// </summary>
        [JsonProperty("transaction_id")]
        public string transactionId { get; set; }
    }
}
