/*
 * Deserializes a payment-order reply with Newtonsoft.Json into PayOrderBean, whose args property
 * holds a nested PayOrderArgsBean of string fields taken as sent, alongside a redirect URI.
 */
using Newtonsoft.Json;


namespace UnityPackages.Business.CmModel
{
    public class PayOrderBean
    {

        public PayOrderArgsBean args { get; set; }

        public string redirectUri { get; set; }

        /// <summary>
        /// The JSON key transaction_id fills orderId, so the C# name differs from the wire name.
        /// </summary>
        [JsonProperty("transaction_id")]
        public string orderId { get; set; }

    }

    public class PayOrderArgsBean
    {
        public string appid { get; set; }

        public string noncestr { get; set; }

        public string package { get; set; }

        public string partnerid { get; set; }

        public string prepayid { get; set; }

        [JsonProperty("product_id")]
        public string productId { get; set; }

        public string sign { get; set; }

        public string timestamp { get; set; }
    }
}
