/*
 * Response of the finish-ad request; Newtonsoft.Json maps the JSON field today_left onto
 * reduceTimes.
 */
using Newtonsoft.Json;
using UnityPackages.Business.CmModel;

namespace Business.Entity
{
    public class CoolingTimeAdEnd : BaseResultBean
    {
        [JsonProperty("today_left")]
        public int reduceTimes { get; set; }

        public int coin { get; set; }
    }
}
