using Newtonsoft.Json;


namespace UnityPackages.Business.CmModel
{
    /// <summary>
    /// 道具支付结果
    /// </summary>
    public class PayProposResultBean
    {
        /// <summary>
        /// 道具的id
        /// </summary>
        [JsonProperty("product_id")]
        public string propsId { get; set; }

        /// <summary>
        /// 道具的数量
        /// </summary>
        public int amount { get; set; }

        /// <summary>
        /// 道具的消费结果
        /// </summary>
        public int code { get; set; }

        /// <summary>
        /// 消费结果的msg
        /// </summary>
        public string message { get; set; }
    }
}
