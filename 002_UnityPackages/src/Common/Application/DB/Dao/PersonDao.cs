/*
 * DAO for Person beans built on BaseDao; it adds nothing beyond reporting Person through
 * GetBeanClass.
 */
using Common.Application.Beans;
using Common.System.Base.Data.DB;
using Common.System.Base.Data.DB.Wrapper;
using System;

namespace Common.Application.DB.Dao
{
    public class PersonDao : BaseDao<Person>
    {
        public PersonDao(Database database) : base(database)
        {
        }

        public override Type GetBeanClass()
        {
            return typeof(Person);
        }
    }
}
