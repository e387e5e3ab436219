/*
 * DAO for Memory.entity.Memory records built on BaseDao; GetBeanClass returns that same type,
 * written out in full.
 */
using Common.System.Base.Data.DB;
using Common.System.Base.Data.DB.Wrapper;
using System;

namespace Common.Application.DB.Dao
{
    public class MemoryDao : BaseDao<Memory.entity.Memory>
    {
        public MemoryDao(Database database) : base(database)
        {
        }

        public override Type GetBeanClass()
        {
            return typeof(Memory.entity.Memory);
        }
    }
}
