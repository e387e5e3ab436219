/*
 * Carries the count returned after using a secondary-line prop.
 */
using Newtonsoft.Json;

namespace UnityPackages.Business.CmModel
{
    /// <summary>
    /// 执行二级道具的消费结果
    /// </summary>
   public class UseSecondaryLinePropsBean
    {
        public int count { get; set; }
    }
}
