/*
 * Response of the upgrade request, with snake_case JSON fields mapped onto camelCase properties;
 * UpgradeAdDialog sends orderId with the later ad-start request.
 */
using Newtonsoft.Json;
using UnityPackages.Business.CmModel;

namespace Business.Entity
{
    public class UpGradeAddCoins : BaseResultBean
    {
        public long coin { get; set; }

        [JsonProperty("bao_level")]
        public int baoLevel { get; set; }

        [JsonProperty("cool_time")]
        public int coolTime { get; set; }
        
        [JsonProperty("order_id")]
        public long orderId { get; set; }
    }
}
