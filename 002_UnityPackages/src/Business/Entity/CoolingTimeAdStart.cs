/*
 * Response of the start-ad request; the JSON field view_id is mapped onto id.
 */
using Newtonsoft.Json;
using UnityPackages.Business.CmModel;

namespace Business.Entity
{
    public class CoolingTimeAdStart : BaseResultBean
    {
        [JsonProperty("view_id")]
        public long id { get; set; }
    }
}
