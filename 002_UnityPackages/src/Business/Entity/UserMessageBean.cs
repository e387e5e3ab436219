/*
 * User profile response holding the open id, nickname, avatar, user type and a list of coin
 * balances, mapped from snake_case JSON by Newtonsoft.Json.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityPackages.Business.CmModel;

namespace Business.Entity
{
    public class UserMessageBean : BaseResultBean
    {
        [JsonProperty("open_id")]
        public string openId { get; set; }

        public string nickname { get; set; }

        public string avatar { get; set; }

        [JsonProperty("user_type")]
        public int userType { get; set; }

        [JsonProperty("coin_list")]
        public List<Coins> coinsList { get; set; }
    }

    /// <summary>
    /// One balance entry: a coin type code and its count.
    /// </summary>
    public class Coins
    {
        [JsonProperty("type")]
        public int coinsType { get; set; }

        [JsonProperty("count")]
        public long count { get; set; }
    }
}
