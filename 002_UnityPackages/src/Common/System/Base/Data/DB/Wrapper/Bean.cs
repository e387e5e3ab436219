/*
 * Base class for rows mapped by BaseDao. _id has no setter and is filled by reflection on read and
 * on insert.
 */
namespace Common.System.Base.Data.DB.Wrapper
{
    // 表记录基类：_id 为自增主键
    public class Bean
    {
        private long _id;

        public long Id
        {
            get { return _id; }
        }
    }
}
