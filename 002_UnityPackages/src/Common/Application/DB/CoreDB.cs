/*
 * The app's single local database: CoreDB passes its file name and version to SuperDatabase and
 * registers the Memory and Chip DAOs in its constructor. The one instance lives in the nested
 * Holder class, whose static field the runtime initializes once, and get() returns it.
 */
using Common.Application.DB.Dao;
using Common.Application.Net;
using Common.System.Base.Data.DB;
using Common.System.Base.Data.DB.Wrapper;

namespace Common.Application.DB
{
    public class CoreDB : SuperDatabase
    {
        private const string DB_NAME = "MyDatabase.db";
        private const int DB_VERSION = 1;

        private static class Holder
        {
            public static readonly CoreDB INSTANCE = new CoreDB();

        }
        public static CoreDB get()
        {
            return Holder.INSTANCE;
        }

        CoreDB() : base(DB_NAME, DB_VERSION)
        {
            registerDao<MemoryDao>(1);
            registerDao<ChipDao>(1);
        }
    }
}
