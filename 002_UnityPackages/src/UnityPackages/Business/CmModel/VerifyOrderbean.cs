/*
 * Reads an integer verification status, and reads transaction_id into orderId.
 */
using Newtonsoft.Json;


namespace UnityPackages.Business.CmModel
{
    public class VerifyOrderbean
    {
        public int status { get; set; }

        [JsonProperty("transaction_id")]
        public string orderId { get; set; }
    }
}
