/*
 * DAO for Chip records; all behavior comes from BaseDao, and GetBeanClass reports Chip as the bean
 * type.
 */
using Common.System.Base.Data.DB;
using Common.System.Base.Data.DB.Wrapper;
using Memory.entity;
using System;

namespace Common.Application.DB.Dao
{
    public class ChipDao : BaseDao<Chip>
    {
        public ChipDao(Database database) : base(database)
        {
        }

        public override Type GetBeanClass()
        {
            return typeof(Chip);
        }
    }
}
