/*
 * Describes one item entry as deserialized from a server reply by Newtonsoft.Json. JsonProperty
 * maps the snake_case keys onto camelCase properties, while status and price keep their wire
 * names. Ids and category ids stay strings, product_duration is read into a long, and status,
 * pay_type and price are ints.
 */
using Newtonsoft.Json;


namespace UnityPackages.Business.CmModel
{
    /// <summary>
    /// props
    /// 喇叭，道具都可以用
    /// </summary>
   public class PropsBean
    {
        [JsonProperty("product_id")]
        public string productId { get; set; }

        [JsonProperty("product_name")]
        public string productName { get; set; }

        [JsonProperty("product_desc")]
        public string productDesc { get; set; }

        [JsonProperty("product_images")]
        public string productImages { get; set; }

        [JsonProperty("product_thumbnail")]
        public string productThumbnail { get; set; }

        [JsonProperty("category_name")]
        public string categoryName { get; set; }

        [JsonProperty("product_duration")]
        public long productDuration { get; set; }

        [JsonProperty("product_extra")]
        public string productExtra { get; set; }

        [JsonProperty("category_id")]
        public string categoryId { get; set; }

        public int status { get; set; }

        [JsonProperty("pay_type")]
        public int payType { get; set; }

        public int price { get; set; }

    }
}
