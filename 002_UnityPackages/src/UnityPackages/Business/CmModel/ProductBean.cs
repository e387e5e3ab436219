/*
 * Describes one purchasable product for JSON deserialization; snake_case keys such as coin_num,
 * extra_give and rebate_price map onto camelCase properties, and every amount is an int.
 */
using Newtonsoft.Json;


namespace UnityPackages.Business.CmModel
{
    public class ProductBean
    {

        public int id { get; set; }

        public string name { get; set; }

        public string desc { get; set; }

        public string icon { get; set; }

        [JsonProperty("coin_num")]
        public int coinNum { get; set; }

        [JsonProperty("extra_give")]
        public int extraGive { get; set; }

        public int price { get; set; }

        [JsonProperty("rebate_price")]
        public int rebatePrice { get; set; }
    }
}
