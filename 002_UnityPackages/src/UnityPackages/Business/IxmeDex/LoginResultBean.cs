/*
 * Deserialization targets for the login reply. DataBean holds sid, sso_token, expires_in as an
 * int, login_type and an ExtraBean. ExtraBean carries user_info and a bind_info list of
 * BindInfoBean entries with name, openid, plat and unionid.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace UnityPackages.Business.IxmeDex
{
    public class DataBean
    {
        public string sid { get; set; }
        [JsonProperty("sso_token")] public string ssoToken { get; set; }
        [JsonProperty("expires_in")] public int expiresIn { get; set; }
        [JsonProperty("login_type")] public string loginType { get; set; }
        public ExtraBean extra { get; set; }

    }


    public class ExtraBean
    {
        [JsonProperty("user_info")] public UserInfoBean userInfo { get; set; }
        [JsonProperty("bind_info")] public List<BindInfoBean> bindInfo { get; set; }
    }

    public class BindInfoBean
    {
        public string name { get; set; }
        public string openid { get; set; }
        public string plat { get; set; }
        public string unionid { get; set; }
    }
}
