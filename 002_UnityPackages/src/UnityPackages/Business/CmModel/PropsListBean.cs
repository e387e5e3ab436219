/*
 * Wraps the PropsBean items found under a server reply's list key.
 */
using System.Collections.Generic;
using Newtonsoft.Json;


namespace UnityPackages.Business.CmModel
{
  public class PropsListBean
    {
        public List<PropsBean> list { get; set; }

    }
}
