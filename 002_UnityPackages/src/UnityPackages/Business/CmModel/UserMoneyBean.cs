/*
 * Models a user balance reply. JsonProperty maps open_id, coin_list and assert_list onto camelCase
 * properties. Coins arrive as type and count pairs in CoinBean, and owned items arrive as
 * AssertBean records whose ids, images and end_time stay plain strings.
 */
using Newtonsoft.Json;
using System.Collections.Generic;


namespace UnityPackages.Business.CmModel
{
    /// <summary>
    /// 用户余额
    /// </summary>
    public class UserMoneyBean
    {

        [JsonProperty("open_id")]
        public string openId { get; set; }

        [JsonProperty("coin_list")]
        public List<CoinBean> coinList { get; set; }

        [JsonProperty("assert_list")]
        public List<AssertBean> assertList { get; set; }

        public string extra { get; set; }
    }

    public class CoinBean
    {

        public int type { get; set; }

        public int count { get; set; }
    }

    public class AssertBean
    {
        public string id { get; set; }

        public string name { get; set; }

        public string desc { get; set; }

        [JsonProperty("category_id")]
        public string categoryId { get; set; }

        public string images { get; set; }

        /// <summary>
        /// end_time is kept as text and is not parsed into a date.
        /// </summary>
        [JsonProperty("end_time")]
        public string endTime { get; set; }

        public string extra { get; set; }
    }
}
