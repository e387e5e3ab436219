/*
 * JSON shape of a user record: open_id and user_type map to renamed properties, and the rest map
 * by name.
 */
using Newtonsoft.Json;

namespace UnityPackages.Business.IxmeDex
{
    public class UserInfoBean
    {
        [JsonProperty("open_id")] public string openId { get; set; }
        public string nickname { get; set; }
        public string avatar { get; set; }
        [JsonProperty("user_type")] public int userType { get; set; }
    }
}
