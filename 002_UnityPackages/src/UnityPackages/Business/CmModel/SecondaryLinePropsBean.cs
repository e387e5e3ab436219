using Newtonsoft.Json;

namespace UnityPackages.Business.CmModel
{
    /// <summary>
    /// 二级道具执行结果
    /// </summary>
   public class SecondaryLinePropsBean
    {

        public int id { get; set; }

        /// <summary>
        /// 道具的id
        /// </summary>
        public int item_id { get; set; }

        /// <summary>
        /// 这个道具的唯一码
        /// </summary>
        public string type { get; set; }

        /// <summary>
        /// 剩余的数量
        /// </summary>
        public int count { get; set; }

        /// <summary>
        /// 法器的价格
        /// </summary>
        public int price { get; set; }

        /// <summary>
        /// 时间
        /// </summary>
        public int times { get; set; }
    }
}
