/*
 * Holds the common ret code and msg text of a server reply.
 */
namespace UnityPackages.Business.CmModel
{
    /// <summary>
    /// 通用的返回bean
    /// </summary>
public class BaseResultBean
    {
        public int ret { get; set; }

        public string msg { get; set; }

    }

}
